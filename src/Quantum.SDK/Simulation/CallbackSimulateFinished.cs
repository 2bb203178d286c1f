namespace Quantum { 
  using System;
  using Photon.Deterministic;

  /// <summary>
  /// Callback sent when a simulation frame has been simulated.
  /// </summary>
  public sealed class CallbackSimulateFinished : QuantumGame.CallbackBase {
    /// <summary>
    /// The frame that has just been simulated when this callback is raised.
    /// </summary>
    public Frame Frame;

    internal CallbackSimulateFinished(QuantumGame game) : base((Int32)CallbackId.SimulateFinished, game) { }


    public const Int32 ID = 06;
  }
}
