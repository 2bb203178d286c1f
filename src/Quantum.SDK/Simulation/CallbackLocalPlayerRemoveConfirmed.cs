namespace Quantum {
    using System;

    /// <summary>
    /// Callback sent when the local player removal has been confirmed.
    /// </summary>
    public sealed class CallbackLocalPlayerRemoveConfirmed : QuantumGame.CallbackBase
    {
        public Frame Frame;
        /// <summary>
        /// Local slot that was removed; Player is the global reference that slot held.
        /// </summary>
        public int PlayerSlot;
        public PlayerRef Player;

        internal CallbackLocalPlayerRemoveConfirmed(QuantumGame game) : base((Int32)CallbackId.LocalPlayerRemoveConfirmed, game)
        {
        }

        public const int ID = 16;
    }
}
