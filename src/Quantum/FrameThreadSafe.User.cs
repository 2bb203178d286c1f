namespace Quantum
{
  using System.Runtime.CompilerServices;

  /// <summary>
  /// Extensions giving thread-safe frames access to the globals.
  /// </summary>
  public static unsafe class FrameThreadSafeExtensions {
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static _globals_* GetGlobal(this FrameThreadSafe frame) {
      // The cast assumes this FrameThreadSafe instance is a Frame, and throws InvalidCastException
      // otherwise.
      return ((Frame)frame).Global;
    }
  }
}
