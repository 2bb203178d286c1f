namespace Quantum
{
  using System;
  using Photon.Deterministic;

  /// <summary>
  /// Result of a finished match.
  /// </summary>
  [Serializable]
  public class GameResult : IGameResult
  {
    /// <summary>
    /// As the class is Serializable, this public field is the data carried with the result.
    /// </summary>
    public Int32 Frame;

  }
}
