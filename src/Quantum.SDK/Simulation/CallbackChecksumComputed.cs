namespace Quantum { 
  using System;
  using Photon.Deterministic;

  /// <summary>
  /// Callback sent when a checksum has been computed for a specific frame.
  /// </summary>
  public sealed class CallbackChecksumComputed : QuantumGame.CallbackBase {
    public Int32 Frame;
    public UInt64 Checksum;

    internal CallbackChecksumComputed(QuantumGame game) : base((Int32)CallbackId.ChecksumComputed, game) { }


    /// <summary>
    /// Numeric callback id 12; every callback class in this namespace uses a different id.
    /// </summary>
    public const Int32 ID = 12;
  }
}
