namespace Quantum {
  using System;

  /// <summary>
  /// Callback sent when a game's views should be updated.
  /// </summary>
  public sealed class CallbackUpdateView : QuantumGame.CallbackBase {
    internal CallbackUpdateView(QuantumGame game) : base((Int32)CallbackId.UpdateView, game) { }

    /// <summary>
    /// Callback id 05, unique among the callback classes in this namespace.
    /// </summary>
    public const Int32 ID = 05;
  }
}
