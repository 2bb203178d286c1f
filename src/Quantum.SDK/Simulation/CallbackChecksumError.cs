/*
 * Reports a detected checksum error, carrying the error details and the frames involved. Those
 * frames are exposed as Frame objects, converted from the raw deterministic frames the first time
 * they are read.
 */
namespace Quantum { 
  using System;
  using Photon.Deterministic;

  /// <summary>
  /// Callback sent when a checksum error was detected in the simulation.
  /// </summary>
  public sealed class CallbackChecksumError : QuantumGame.CallbackBase {
    public DeterministicTickChecksumError Error;
    public Int32 FrameCount => Frames.Length;
    public Frame GetFrame(Int32 index) => Frames[index];
    public Frame[] Frames {
      get {
        // Conversion runs only once and the result is cached, so later changes to _rawFrames are
        // not seen unless _convertedFrame is reset to null.
        if (_convertedFrame == null) {
          _convertedFrame = new Frame[_rawFrames.Length];

          for (Int32 i = 0; i < _rawFrames.Length; ++i) {
            _convertedFrame[i] = (Frame)_rawFrames[i];
          }
        }

        return _convertedFrame;
      }
    }
    internal DeterministicFrame[] _rawFrames;
    internal Frame[] _convertedFrame;

    internal CallbackChecksumError(QuantumGame game) : base((Int32)CallbackId.ChecksumError, game) { }


    public const Int32 ID = 09;
  }
}
