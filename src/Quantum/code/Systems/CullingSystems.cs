/*
 * Two Preserve-marked systems each pass the frame and task handle to the frame context's culling
 * helper, one through Schedule2D and one through Schedule3D, and return the handle it gives back.
 */
namespace Quantum.Core {
  using UnityEngine.Scripting;

  [Preserve]
  public unsafe class CullingSystem2D : SystemBase {
    protected override Quantum.Task.TaskHandle Schedule(Frame f, Quantum.Task.TaskHandle taskHandle) {
      return f.Context.Culling.Schedule2D(f, taskHandle);
    }
  }

  [Preserve]
  public unsafe class CullingSystem3D : SystemBase {
    protected override Quantum.Task.TaskHandle Schedule(Frame f, Quantum.Task.TaskHandle taskHandle) {
      return f.Context.Culling.Schedule3D(f, taskHandle);
    }
  }
}
