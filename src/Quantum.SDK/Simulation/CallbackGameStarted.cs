namespace Quantum {
  using System;

  /// <summary>
  /// Callback sent when a game is started, on game start and on resync.
  /// </summary>
  public sealed class CallbackGameStarted : QuantumGame.CallbackBase {
    /// <summary>
    /// True on starts caused by a resync, false on the initial game start.
    /// </summary>
    public Boolean IsResync;
    internal CallbackGameStarted(QuantumGame game) : base((Int32)CallbackId.GameStarted, game) { }

    public const Int32 ID = 02;
  }
}
