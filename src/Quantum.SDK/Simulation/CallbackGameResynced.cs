namespace Quantum {
  using System;

  /// <summary>
  /// Callback sent when a game was resynchronized.
  /// </summary>
  public sealed class CallbackGameResynced : QuantumGame.CallbackBase {
    internal CallbackGameResynced(QuantumGame game) : base((Int32)CallbackId.GameResynced, game) { }

    /// <summary>
    /// Id 03, distinct from every other callback id defined alongside it.
    /// </summary>
    public const Int32 ID = 03;
  }
}
