namespace Quantum {
  using System;

  /// <summary>
  /// Callback sent when a game is destroyed.
  /// </summary>
  public sealed class CallbackGameDestroyed : QuantumGame.CallbackBase {
    /// <summary>
    /// Internal, so instances are created only within this assembly.
    /// </summary>
    internal CallbackGameDestroyed(QuantumGame game) : base((Int32)CallbackId.GameDestroyed, game) { }

    public const Int32 ID = 04;
  }
}
