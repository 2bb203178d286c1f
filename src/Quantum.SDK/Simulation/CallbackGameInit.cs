namespace Quantum {
  using System;

  /// <summary>
  /// Callback sent when the game is initialized.
  /// This is separate from <see cref="CallbackGameStarted"/> 
  /// because a resync causes a new <see cref="CallbackGameStarted"/> but no new <see cref="CallbackGameInit"/>.
  /// </summary>
  public sealed class CallbackGameInit : QuantumGame.CallbackBase {
    public Boolean IsResync;
    /// <summary>
    /// Internal constructor keeps creation inside this assembly; subscribers receive instances and
    /// do not construct them.
    /// </summary>
    internal CallbackGameInit(QuantumGame game) : base((Int32)CallbackId.GameInit, game) { }

    public const Int32 ID = 01;
  }
}
