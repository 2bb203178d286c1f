namespace Quantum
{
  /// <summary>
  /// Synced event carrying the result of a finished match.
  /// </summary>
  public sealed unsafe class EventGameResult : EventBase
  {
    public const int ID = 0;
    public GameResult GameResult;

    /// <summary>
    /// Event ID 0 is passed to the base, and the flags mark this event for server and client
    /// dispatch and as synced.
    /// </summary>
    public EventGameResult() : base(ID, EventFlags.Server | EventFlags.Client | EventFlags.Synced) {
    }

    /// <summary>
    /// The current `QuantumGame` instance.
    /// </summary>
    public new QuantumGame Game { get { return (QuantumGame)base.Game; } set { base.Game = value; } }
  }
}
