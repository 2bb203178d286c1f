namespace Quantum {
  using System;
  using Photon.Deterministic;

  /// <summary>
  /// Callback sent when an input has been confirmed for a specific frame.
  /// </summary>
  public sealed class CallbackInputConfirmed : QuantumGame.CallbackBase {
    public DeterministicFrameInputTemp Input;

    internal CallbackInputConfirmed(QuantumGame game) : base((Int32)CallbackId.InputConfirmed, game) { }


    /// <summary>
    /// Id 11, distinct from every other callback id defined alongside it.
    /// </summary>
    public const Int32 ID = 11;
  }
}
