namespace Quantum {
  using System;
  using Photon.Deterministic;
  
  /// <summary>
  /// Callback sent when inputs should be polled.
  /// </summary>
  public sealed class CallbackPollInput : QuantumGame.CallbackBase {
    public Int32 Frame;
    [Obsolete("Renamed to PlayerSlot because it's the local player slot instead of a global player.")]
    public Int32 Player { get => PlayerSlot; set => PlayerSlot = value; }
    public Int32 PlayerSlot;
    public Input Input { get; private set; }
    public DeterministicInputFlags Flags { get; private set; }
    public Boolean IsFirstInThisUpdate { get; internal set; }
    /// <summary>
    /// During the poll input phase inputs are polled per frame until all players' inputs are confirmed 
    /// for this frame. The current design expects every player's input applied once per frame, but it 
    /// could also happen that all players have inputs confirmed on the first frame the callback is raised, 
    /// in that case inputs will not be applied a second time.
    /// </summary>
    public Boolean IsInputSet { get; internal set; }
    /// <summary>
    /// Called by users to set the input for this player for the current and all following frames.
    /// </summary>
    public void SetInput(Input input, DeterministicInputFlags flags) {
      // IsInputSet is set on every call, so handlers can tell that this callback supplied input.
      IsInputSet = true;
      Input = input;
      Flags = flags;
    }
    /// <summary>
    /// Convenience overload: Item0 is the input and Item1 is the flags.
    /// </summary>
    public void SetInput(QTuple<Input,DeterministicInputFlags> input) {
      SetInput(input.Item0, input.Item1);
    }

    internal CallbackPollInput(QuantumGame game) : base((Int32)CallbackId.PollInput, game) { }

    public const Int32 ID = 00;
  }
}
