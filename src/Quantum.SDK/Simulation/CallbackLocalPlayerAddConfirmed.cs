namespace Quantum {
    using System;

    /// <summary>
    /// Callback sent when the local player added has been confirmed.
    /// </summary>
    public sealed class CallbackLocalPlayerAddConfirmed : QuantumGame.CallbackBase
    {
      public Frame Frame;
      /// <summary>
      /// Local player slot that was added; Player holds the global PlayerRef it now maps to.
      /// </summary>
      public int PlayerSlot;
      public PlayerRef Player;

      internal CallbackLocalPlayerAddConfirmed(QuantumGame game) : base((Int32)CallbackId.LocalPlayerAddConfirmed, game)
      {
      }

      public const int ID = 14;
    }
}
