/*
 * Keeps 100 fog tiles as raw bytes in one singleton component, and its prototype builds that
 * component from editor data. The Tiles view, GetHashCode and Serialize all read the same buffer,
 * so they must agree on the 20-byte tile stride and the count of 100.
 * FogSingletonPrototype.AddToEntity creates an empty component, fills it through Materialize and
 * attaches it to an entity.
 */
namespace Quantum
{
  using Quantum;
  using Photon.Analyzer;
  using Quantum.Core;
  using Quantum.Collections;
  using static Quantum.Statics;
  using Photon.Deterministic;
  using UnityEngine.Scripting;
  using Byte = System.Byte;
  using SByte = System.SByte;
  using Int16 = System.Int16;
  using UInt16 = System.UInt16;
  using Int32 = System.Int32;
  using UInt32 = System.UInt32;
  using Int64 = System.Int64;
  using UInt64 = System.UInt64;
  using Boolean = System.Boolean;
  using String = System.String;
  using Object = System.Object;
  using FlagsAttribute = System.FlagsAttribute;
  using Math = System.Math;
  using System.Runtime.InteropServices;
  /// <summary>
  /// The size is fixed at 2000 bytes, which is exactly 100 tiles of 20 bytes with nothing else
  /// stored.
  /// </summary>
  [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Explicit,Size=2000)]
  public unsafe struct FogSingleton : Quantum.IComponentSingleton, Quantum.IComponent {
    public const Int32 SIZE = 2000;
    public const Int32 ALIGNMENT = 4;
    /// <summary>
    /// Holds the raw tile storage, which is reached only through Tiles.
    /// </summary>
    [FieldOffset(0)]
    [FramePrinter.FixedArray(typeof(FogTile), 100)]
    private fixed Byte _Tiles_[100 * 20 /*2000*/];
    /// <summary>
    /// Pins the buffer and wraps its address as 100 FogTile entries with a 20-byte stride, over the
    /// instance the getter is called on.
    /// </summary>
    public readonly unsafe FixedArray<Quantum.FogTile> Tiles {
      get {
        fixed (byte* p = _Tiles_) { return new FixedArray<Quantum.FogTile>(p, 20, 100); }
      }
    }
    /// <summary>
    /// Starts from 8059, multiplies by 31 and adds the array hash; unchecked lets overflow wrap.
    /// </summary>
    public override Int32 GetHashCode() {
      unchecked { 
        var hash = 8059;
        hash = hash * 31 + HashCodeUtils.GetArrayHashCode(Tiles);
        return hash;
      }
    }
    /// <summary>
    /// Handles the 100 tiles in index order, each through SerializeFogTile.
    /// </summary>
    public static unsafe void Serialize(void* ptr, FrameSerializer serializer) {
      var p = (FogSingleton*)ptr;
      ((FixedArray<Quantum.FogTile>)p->Tiles).Serialize(serializer, Quantum.Statics.SerializeFogTile);
    }
  }
}
namespace Quantum.Prototypes {
  using Quantum;
  using Photon.Analyzer;
  using Quantum.Core;
  using Quantum.Collections;
  using static Quantum.Statics;
  using Photon.Deterministic;
  using UnityEngine.Scripting;
  using Byte = System.Byte;
  using SByte = System.SByte;
  using Int16 = System.Int16;
  using UInt16 = System.UInt16;
  using Int32 = System.Int32;
  using UInt32 = System.UInt32;
  using Int64 = System.Int64;
  using UInt64 = System.UInt64;
  using Boolean = System.Boolean;
  using String = System.String;
  using Object = System.Object;
  using FlagsAttribute = System.FlagsAttribute;
  using Math = System.Math;
  [System.Serializable()]
  [PrototypeAttribute(typeof(Quantum.FogSingleton))]
  public unsafe partial class FogSingletonPrototype : Quantum.ComponentPrototype<Quantum.FogSingleton> {
    /// <summary>
    /// This length must stay 100 to match the component's tile count.
    /// </summary>
    [Quantum.ArrayLengthAttribute(100)]
    public Prototypes.FogTilePrototype[] Tiles = new Prototypes.FogTilePrototype[100];
    /// <summary>
    /// Returns true only when Set reports ComponentAdded; any other SetResult gives false.
    /// </summary>
    public override Boolean AddToEntity(Quantum.Core.FrameBase f, EntityRef entity, in PrototypeMaterializationContext context) {
      var c = new Quantum.FogSingleton();
      this.Materialize((Frame)f, ref c, in context);
      return f.Set(entity, c) == SetResult.ComponentAdded;
    }
  }
}
