namespace Quantum { 
  using System;
  using Photon.Deterministic;

  /// <summary>
  /// Callback sent when a game event has been confirmed.
  /// </summary>
  public sealed class CallbackEventConfirmed : QuantumGame.CallbackBase {
    public EventKey EventKey;

    /// <summary>
    /// Internal constructor: instances are created only within this assembly.
    /// </summary>
    internal CallbackEventConfirmed(QuantumGame game) : base((Int32)CallbackId.EventConfirmed, game) { }


    public const Int32 ID = 08;
  }
}
