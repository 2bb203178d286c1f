namespace Quantum
{
  using Quantum.Core;

  /// <summary>
  /// Frame context used by the Quantum `Frame` class.
  /// </summary>
  public class FrameContextUser : FrameContext
  {
    /// <summary>
    /// This is called by the Quantum engine to initialize a `FrameContext` instance
    /// before the context is provided in quantum callbacks (inside the `Frame` class).
    /// </summary>
    public FrameContextUser(Args args) : base(args) { }

    /// <summary>
    /// Called by the engine to cleanup resources in the `Frame` that was passed to simulation callbacks.
    /// </summary>
    public sealed override void Dispose() {
      // Because this override is sealed, subclasses cannot replace it and so cannot skip the base
      // cleanup.
      base.Dispose();
    }
  }
}
