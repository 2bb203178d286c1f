// Stand-in for the Photon Quantum engine: systems, and the built-in systems and commands that have
// nothing to do here (no physics, navigation, culling or debug drawing).
namespace Quantum.Task {
  public struct TaskHandle { }
}

namespace Quantum {
  using System.Collections.Generic;
  using Photon.Deterministic;
  using Quantum.Task;

  public abstract class SystemBase {
    public virtual void OnInit(Frame f) { }

    protected virtual TaskHandle Schedule(Frame f, TaskHandle taskHandle) {
      return taskHandle;
    }

    internal TaskHandle ScheduleSystem(Frame f, TaskHandle taskHandle) {
      return Schedule(f, taskHandle);
    }
  }

  /// <summary>A system that updates inside the tick's task.</summary>
  public abstract class SystemMainThread : SystemBase {
    public abstract void Update(Frame f);

    protected override TaskHandle Schedule(Frame f, TaskHandle taskHandle) {
      Update(f);
      return taskHandle;
    }
  }

  public class DebugCommand : DeterministicCommand {
    public override void Serialize(BitStream stream) { }

    public static IDeterministicCommandFactory CreateCommand() {
      return new DeterministicCommandPool<DebugCommand>();
    }

    /// <summary>Debug drawing is off: no system.</summary>
    public static SystemBase CreateSystem() {
      return null;
    }
  }

  public class CompoundCommand : DeterministicCommand {
    public override void Serialize(BitStream stream) { }
  }
}

namespace Quantum.Core {
  public class PhysicsSystem2D : SystemBase { }
  public class PhysicsSystem3D : SystemBase { }
  public class NavigationSystem : SystemBase { }
  public class EntityPrototypeSystem : SystemBase { }
  public class PlayerConnectedSystem : SystemBase { }
}
