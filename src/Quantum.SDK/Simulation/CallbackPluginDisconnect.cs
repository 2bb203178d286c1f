namespace Quantum { 
  using System;
  using Photon.Deterministic;

  /// <summary>
  /// Callback sent when the plugin requests a disconnect.
  /// </summary>
  public sealed class CallbackPluginDisconnect : QuantumGame.CallbackBase {
    /// <summary>
    /// Reason text given with the plugin's disconnect request.
    /// </summary>
    public String Reason;

    internal CallbackPluginDisconnect(QuantumGame game) : base((Int32)CallbackId.PluginDisconnect, game) { }


    public const Int32 ID = 13;
  }
}
