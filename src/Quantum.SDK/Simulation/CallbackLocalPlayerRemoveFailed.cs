namespace Quantum {
  using System;

  /// <summary>
  /// Callback sent when the local player remove has failed.
  /// </summary>
  public sealed class CallbackLocalPlayerRemoveFailed : QuantumGame.CallbackBase
  {
    public int PlayerSlot;
    /// <summary>
    /// Reason for the failure, in the same form as CallbackLocalPlayerAddFailed.Message.
    /// </summary>
    public string Message;

    internal CallbackLocalPlayerRemoveFailed(QuantumGame game) : base((Int32)CallbackId.LocalPlayerRemoveFailed, game)
    {
    }

    public const int ID = 15;
  }
}
