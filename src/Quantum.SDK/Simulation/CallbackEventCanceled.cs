namespace Quantum { 
  using System;
  using Photon.Deterministic;

  /// <summary>
  /// Callback sent when a game event has been canceled.
  /// </summary>
  public sealed class CallbackEventCanceled : QuantumGame.CallbackBase {
    public EventKey EventKey;

    /// <summary>
    /// Internal constructor: only code in this assembly creates these callbacks.
    /// </summary>
    internal CallbackEventCanceled(QuantumGame game) : base((Int32)CallbackId.EventCanceled, game) { }


    public const Int32 ID = 07;
  }
}
