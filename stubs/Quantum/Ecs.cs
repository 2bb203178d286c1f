// Stand-in for the Photon Quantum engine: entities, component type ids, fixed arrays and serialization.
namespace Quantum {
  using System;
  using System.Collections.Generic;
  using System.Numerics;
  using System.Runtime.InteropServices;
  using Photon.Deterministic;

  public interface IComponent { }

  public interface IComponentSingleton : IComponent { }

  public enum ComponentFlags {
    None = 0,
    Singleton = 1 << 0,
  }

  public enum SetResult {
    ComponentUpdated,
    ComponentAdded,
  }

  [StructLayout(LayoutKind.Explicit)]
  public unsafe struct EntityRef : IEquatable<EntityRef> {
    [FieldOffset(0)]
    public Int32 Index;
    [FieldOffset(4)]
    public Int32 Version;

    /// <summary>Version 0 is never alive.</summary>
    public static EntityRef None => default;

    public static void Serialize(void* ptr, FrameSerializer serializer) {
      var p = (EntityRef*)ptr;
      serializer.Stream.Serialize(&p->Index);
      serializer.Stream.Serialize(&p->Version);
    }

    public Boolean Equals(EntityRef other) => Index == other.Index && Version == other.Version;
    public override Boolean Equals(Object obj) => obj is EntityRef other && Equals(other);
    public override Int32 GetHashCode() => Index * 31 + Version;
    public override String ToString() => $"Entity[{Index}:{Version}]";
    public static Boolean operator ==(EntityRef a, EntityRef b) => a.Equals(b);
    public static Boolean operator !=(EntityRef a, EntityRef b) => !a.Equals(b);
  }

  /// <summary>A player slot.</summary>
  public struct PlayerRef {
    public Int32 Index;

    public static implicit operator PlayerRef(Int32 index) => new PlayerRef { Index = index };
    public static implicit operator Int32(PlayerRef player) => player.Index;
  }

  public unsafe struct EntityComponentPointerPair<T> where T : unmanaged {
    public EntityRef Entity;
    public T* Component;
  }

  public static class ComponentTypeId<T> where T : unmanaged, IComponent {
    public static Int32 Id;
  }

  /// <summary>Component type ids start at 1; each type has its size and serializer.</summary>
  public static unsafe class ComponentTypeId {
    internal static Int32 Count;
    internal static Type[] Types;
    internal static Int32[] Sizes;
    internal static FrameSerializer.Delegate[] Serializers;

    public static Builder Reset(Int32 capacity) {
      Count = 1;
      Types = new Type[capacity + 1];
      Sizes = new Int32[capacity + 1];
      Serializers = new FrameSerializer.Delegate[capacity + 1];
      return new Builder();
    }

    public struct Builder {
      /// <summary>The stand-in has no built-in components.</summary>
      public Builder AddBuiltInComponents() {
        return this;
      }

      /// <summary>
      /// onAdded, onRemoved and flags are dropped, so this stub never runs the component-added or
      /// component-removed callbacks that Quantum calls when a component is added to or removed
      /// from an entity.
      /// </summary>
      public Builder Add<T>(FrameSerializer.Delegate serialize, Delegate onAdded, Delegate onRemoved, ComponentFlags flags) where T : unmanaged, IComponent {
        var id = Count++;
        ComponentTypeId<T>.Id = id;
        Types[id] = typeof(T);
        Sizes[id] = sizeof(T);
        Serializers[id] = serialize;
        return this;
      }

      public void Finish() { }
    }
  }

  public class TypeRegistry {
    readonly Dictionary<Type, Int32> _sizes = new Dictionary<Type, Int32>();

    public void Register(Type type, Int32 size) {
      _sizes[type] = size;
    }
  }

  public unsafe class FrameSerializer {
    public delegate void Delegate(void* data, FrameSerializer serializer);

    public FrameSerializer(BitStream stream) {
      Stream = stream;
    }

    public BitStream Stream { get; }
  }

  public unsafe readonly struct FixedArray<T> where T : unmanaged {
    readonly Byte* _buffer;
    readonly Int32 _stride;
    public readonly Int32 Length;

    public FixedArray(Byte* buffer, Int32 stride, Int32 length) {
      _buffer = buffer;
      _stride = stride;
      Length = length;
    }

    public ref T this[Int32 index] => ref *GetPointer(index);

    public T* GetPointer(Int32 index) {
      if ((UInt32)index >= (UInt32)Length) {
        throw new IndexOutOfRangeException($"{index} is outside 0..{Length - 1}");
      }
      return (T*)(_buffer + index * _stride);
    }

    public void Serialize(FrameSerializer serializer, FrameSerializer.Delegate serialize) {
      for (var i = 0; i < Length; ++i) {
        serialize(GetPointer(i), serializer);
      }
    }
  }

  public static unsafe class HashCodeUtils {
    public static Int32 GetArrayHashCode<T>(FixedArray<T> array) where T : unmanaged {
      return GetArrayHashCode(ref array, 0);
    }

    public static Int32 GetArrayHashCode<T>(ref FixedArray<T> array, Int32 seed) where T : unmanaged {
      unchecked {
        var hash = seed;
        for (var i = 0; i < array.Length; ++i) {
          hash = hash * 31 + array[i].GetHashCode();
        }
        return hash;
      }
    }

    public static Int32 GetArrayHashCode<T>(T* ptr, Int32 length, Int32 seed = 0) where T : unmanaged {
      unchecked {
        var hash = seed;
        for (var i = 0; i < length; ++i) {
          hash = hash * 31 + ptr[i].GetHashCode();
        }
        return hash;
      }
    }
  }

  public static class Maths {
    public static Int32 CountSetBits(UInt64 value) {
      return BitOperations.PopCount(value);
    }
  }
}
