namespace Quantum {
  using System;
  using Photon.Deterministic;

  /// <summary>
  /// Wraps a <see cref="BitStream"/> as <see cref="IDeterministicStreamReplayInputProvider"/>.
  /// </summary>
  public class BitStreamReplayInputProvider : IDeterministicStreamReplayInputProvider {
    private Int32               _maxFrame;
    private Int32               _localActorNumber;
    private BitStream _inputStream;

    public Int32 MaxFrame => _maxFrame;
    public Int32 LocalActorNumber => _localActorNumber;

    /// <summary>
    /// Initializes a new instance of the <see cref="BitStreamReplayInputProvider"/> class.
    /// </summary>
    /// <param name="inputStream">The serialized inputs.</param>
    /// <param name="maxFrame">Max simulation frame.</param>
    /// <param name="localActorNumber"></param>
    public BitStreamReplayInputProvider(BitStream inputStream, Int32 maxFrame, Int32 localActorNumber = 0) {
      _inputStream = inputStream;
      _maxFrame = maxFrame;
      _localActorNumber = localActorNumber;
    }

    /// <summary>
    /// Rewinds the stream so the replay reads its inputs from the start again.
    /// </summary>
    public void Reset() {
      _inputStream.Position = 0;
    }

    public Boolean CanSimulate(Int32 frame) {
      // Inclusive bound: with _maxFrame 100, frame 100 can still be simulated.
      return frame <= _maxFrame;
    }

    /// <summary>
    /// The frame argument is ignored; the next Int32 is read from the current position, so calls
    /// must follow the stream's order.
    /// </summary>
    public Int32 BeginReadFrame(Int32 frame) {
      return _inputStream.ReadInt();
    }

    public void CompleteReadFrame(Int32 frame, Int32 length, ref Byte[] data) {
      // data must already hold at least length bytes; the array is filled in place and not
      // replaced.
      _inputStream.ReadByteArray(data, length);
    }

    /// <summary>
    /// Returns an empty input temp.
    /// </summary>
    /// <param name="frame"></param>
    /// <param name="player"></param>
    /// <returns></returns>
    public DeterministicFrameInputTemp GetInput(Int32 frame, Int32 player) => default(DeterministicFrameInputTemp);

    /// <summary>
    /// Does nothing.
    /// </summary>
    /// <param name="player"></param>
    /// <param name="data"></param>
    /// <param name="command"></param>
    public void AddRpc(Int32 player, Byte[] data, Boolean command) { }

    /// <summary>
    /// Returns empty tuple.
    /// </summary>
    /// <param name="frame"></param>
    /// <param name="player"></param>
    /// <returns></returns>
    public QTuple<Byte[], Boolean> GetRpc(Int32 frame, Int32 player) => default(QTuple<Byte[], Boolean>);
  }
}
