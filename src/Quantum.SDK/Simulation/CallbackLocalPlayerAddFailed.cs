namespace Quantum {
  using System;

  /// <summary>
  /// Callback sent when the local player add failed.
  /// </summary>
  public sealed class CallbackLocalPlayerAddFailed : QuantumGame.CallbackBase
  {
    /// <summary>
    /// The local player slot that failed.
    /// </summary>
    public int PlayerSlot;
    /// <summary>
    /// The error message stating the reason for the failure.
    /// </summary>
    public string Message;

    internal CallbackLocalPlayerAddFailed(QuantumGame game) : base((Int32)CallbackId.LocalPlayerAddFailed, game)
    {
    }

    /// <summary>
    /// Id 17. The matching remove failure uses 15, and add confirmation uses 14.
    /// </summary>
    public const int ID = 17;
  }
}
