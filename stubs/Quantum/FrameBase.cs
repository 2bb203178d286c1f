// Stand-in for the Photon Quantum engine: the frame's entities and components. Each component lives in
// native memory from the platform allocator, so pointers to it stay valid until it is removed.
namespace Quantum {
  public interface FrameThreadSafe { }
}

namespace Quantum.Core {
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Runtime.InteropServices;
  using Photon.Deterministic;

  public class FrameContext : IDisposable {
    public class Args {
      public Native.Allocator Allocator;
      public IAssetSerializer AssetSerializer;
      public IResourceManager ResourceManager;
    }

    public FrameContext(Args args) {
      Allocator = args.Allocator;
      AssetSerializer = args.AssetSerializer;
      ResourceManager = args.ResourceManager;
    }

    public Native.Allocator Allocator { get; }
    public IAssetSerializer AssetSerializer { get; }
    public IResourceManager ResourceManager { get; }
    public CullingContext Culling { get; } = new CullingContext();

    public virtual void Dispose() { }
  }

  /// <summary>No culling: every entity is simulated.</summary>
  public class CullingContext {
    public Quantum.Task.TaskHandle Schedule2D(FrameBase f, Quantum.Task.TaskHandle taskHandle) => taskHandle;
    public Quantum.Task.TaskHandle Schedule3D(FrameBase f, Quantum.Task.TaskHandle taskHandle) => taskHandle;
  }

  public abstract unsafe class FrameBase : DeterministicFrame, FrameThreadSafe {
    sealed class EntitySlot {
      public Int32 Version;
      public Boolean Alive;
      public readonly IntPtr[] Components = new IntPtr[ComponentTypeId.Count];
    }

    readonly List<EntitySlot> _entities = new List<EntitySlot>();

    protected FrameBase(FrameContext context) {
      Context = context;
    }

    public FrameContext Context { get; }
    public FrameBaseUnsafe Unsafe => new FrameBaseUnsafe(this);

    public EntityRef Create() {
      var index = _entities.FindIndex(e => !e.Alive);
      if (index < 0) {
        index = _entities.Count;
        _entities.Add(new EntitySlot());
      }
      var slot = _entities[index];
      slot.Alive = true;
      slot.Version++;
      return new EntityRef { Index = index, Version = slot.Version };
    }

    /// <summary>Creates an entity and adds the prototype's components to it.</summary>
    public EntityRef Create(EntityPrototype prototype) {
      var entity = Create();
      foreach (var component in prototype.Components) {
        component.AddToEntity(this, entity, default);
      }
      return entity;
    }

    public Boolean Exists(EntityRef entity) {
      return entity.Index >= 0 && entity.Index < _entities.Count && _entities[entity.Index].Alive && _entities[entity.Index].Version == entity.Version;
    }

    public void Destroy(EntityRef entity) {
      if (Exists(entity)) {
        var slot = _entities[entity.Index];
        FreeComponents(slot);
        slot.Alive = false;
        slot.Version++;
      }
    }

    public SetResult Set<T>(EntityRef entity, T component) where T : unmanaged, IComponent {
      if (!Exists(entity)) {
        throw new InvalidOperationException($"{entity} does not exist");
      }
      var components = _entities[entity.Index].Components;
      var id = ComponentTypeId<T>.Id;
      var added = components[id] == IntPtr.Zero;
      if (added) {
        components[id] = (IntPtr)Context.Allocator.AllocAndClear(sizeof(T));
      }
      *(T*)components[id] = component;
      return added ? SetResult.ComponentAdded : SetResult.ComponentUpdated;
    }

    public Byte[] Serialize() {
      var serializer = new FrameSerializer(new BitStream());
      Serialize(serializer);
      return serializer.Stream.ToArray();
    }

    public void Deserialize(Byte[] data) {
      Serialize(new FrameSerializer(new BitStream(data)));
    }

    public UInt64 CalculateChecksum() {
      var data = Serialize();
      fixed (Byte* p = data) {
        return CRC64.Calculate(0, p, data.Length);
      }
    }

    /// <summary>Writes or reads the frame number, the entities and their components.</summary>
    protected virtual void Serialize(FrameSerializer serializer) {
      var stream = serializer.Stream;
      var number = Number;
      var count = _entities.Count;
      stream.Serialize(ref number);
      stream.Serialize(ref count);
      Number = number;
      if (!stream.Writing) {
        _entities.ForEach(FreeComponents);
        _entities.Clear();
        for (var i = 0; i < count; ++i) {
          _entities.Add(new EntitySlot());
        }
      }
      foreach (var slot in _entities) {
        stream.Serialize(ref slot.Version);
        stream.Serialize(ref slot.Alive);
        for (var id = 1; id < ComponentTypeId.Count; ++id) {
          var present = slot.Components[id] != IntPtr.Zero;
          stream.Serialize(ref present);
          if (present) {
            if (slot.Components[id] == IntPtr.Zero) {
              slot.Components[id] = (IntPtr)Context.Allocator.AllocAndClear(ComponentTypeId.Sizes[id]);
            }
            ComponentTypeId.Serializers[id]((void*)slot.Components[id], serializer);
          }
        }
      }
    }

    /// <summary>A readable dump: each entity with its components' public fields.</summary>
    public String DumpFrame(Int32 options) {
      // options is ignored in this stub, and every live entity with every component is printed,
      // unlike Quantum, where the dump flags shape the output.
      var printer = new FramePrinter();
      printer.AddLine($"#### FRAME {Number} ####");
      for (var i = 0; i < _entities.Count; ++i) {
        if (!_entities[i].Alive) {
          continue;
        }
        printer.AddLine($"Entity[{i}:{_entities[i].Version}]");
        printer.ScopeBegin();
        for (var id = 1; id < ComponentTypeId.Count; ++id) {
          if (_entities[i].Components[id] != IntPtr.Zero) {
            var type = ComponentTypeId.Types[id];
            var value = Marshal.PtrToStructure(_entities[i].Components[id], type);
            var fields = type.GetFields().Where(f => !f.IsLiteral).Select(f => $"{f.Name}={f.GetValue(value)}");
            printer.AddLine($"{type.Name}: {String.Join(", ", fields)}");
          }
        }
        printer.ScopeEnd();
      }
      return printer.ToString();
    }

    void FreeComponents(EntitySlot slot) {
      for (var id = 0; id < slot.Components.Length; ++id) {
        if (slot.Components[id] != IntPtr.Zero) {
          Context.Allocator.Free((void*)slot.Components[id]);
          slot.Components[id] = IntPtr.Zero;
        }
      }
    }

    public readonly struct FrameBaseUnsafe {
      readonly FrameBase _f;

      public FrameBaseUnsafe(FrameBase f) {
        _f = f;
      }

      public T* GetPointer<T>(EntityRef entity) where T : unmanaged, IComponent {
        if (TryGetPointer(entity, out T* component)) {
          return component;
        }
        throw new InvalidOperationException($"{entity} has no {typeof(T).Name}");
      }

      public Boolean TryGetPointer<T>(EntityRef entity, out T* component) where T : unmanaged, IComponent {
        component = _f.Exists(entity) ? (T*)_f._entities[entity.Index].Components[ComponentTypeId<T>.Id] : null;
        return component != null;
      }

      public T* GetPointerSingleton<T>() where T : unmanaged, IComponentSingleton {
        foreach (var slot in _f._entities) {
          if (slot.Alive && slot.Components[ComponentTypeId<T>.Id] != IntPtr.Zero) {
            return (T*)slot.Components[ComponentTypeId<T>.Id];
          }
        }
        throw new InvalidOperationException($"No {typeof(T).Name} singleton");
      }

      /// <summary>Every entity that has a T, in entity order.</summary>
      public List<EntityComponentPointerPair<T>> GetComponentBlockIterator<T>() where T : unmanaged, IComponent {
        // Each call builds a new List snapshot, unlike Quantum's non-allocating block iterator;
        // entities created during the loop are not visited.
        var result = new List<EntityComponentPointerPair<T>>();
        for (var i = 0; i < _f._entities.Count; ++i) {
          var slot = _f._entities[i];
          var component = slot.Components[ComponentTypeId<T>.Id];
          if (slot.Alive && component != IntPtr.Zero) {
            result.Add(new EntityComponentPointerPair<T> { Entity = new EntityRef { Index = i, Version = slot.Version }, Component = (T*)component });
          }
        }
        return result;
      }
    }
  }
}
