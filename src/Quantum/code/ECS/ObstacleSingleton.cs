/*
 * Keeps 100 obstacle tiles of 8 bytes each in an 800-byte singleton component, and its prototype
 * builds that component. The Tiles view, GetHashCode and Serialize all share the same raw buffer
 * with stride 8 and count 100. Each tile's Obstacle reference comes from a map-entity id that
 * ObstacleTilePrototype resolves.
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
  // [NOTE] declared as [Singleton]
  [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Explicit,Size=800)]
  public unsafe struct ObstacleSingleton : Quantum.IComponentSingleton, Quantum.IComponent {
    public const Int32 SIZE = 800;
    public const Int32 ALIGNMENT = 8;
    /// <summary>
    /// Holds 100 × 8 = 800 bytes, which is the whole struct.
    /// </summary>
    [FieldOffset(0)]
    [FramePrinter.FixedArray(typeof(ObstacleTile), 100)]
    private fixed Byte _Tiles_[100 * 8 /*800*/];
    /// <summary>
    /// Pins the buffer and wraps it as 100 ObstacleTile entries with an 8-byte stride.
    /// </summary>
    public readonly unsafe FixedArray<Quantum.ObstacleTile> Tiles {
      get {
        fixed (byte* p = _Tiles_) { return new FixedArray<Quantum.ObstacleTile>(p, 8, 100); }
      }
    }
    /// <summary>
    /// Starts from 14011, then folds in the array hash times 31, and overflow wraps.
    /// </summary>
    public override Int32 GetHashCode() {
      unchecked { 
        var hash = 14011;
        hash = hash * 31 + HashCodeUtils.GetArrayHashCode(Tiles);
        return hash;
      }
    }
    /// <summary>
    /// Handles the tiles in index order, each through SerializeObstacleTile.
    /// </summary>
    public static unsafe void Serialize(void* ptr, FrameSerializer serializer) {
      var p = (ObstacleSingleton*)ptr;
      ((FixedArray<Quantum.ObstacleTile>)p->Tiles).Serialize(serializer, Quantum.Statics.SerializeObstacleTile);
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
  [PrototypeAttribute(typeof(Quantum.ObstacleSingleton))]
  public unsafe partial class ObstacleSingletonPrototype : Quantum.ComponentPrototype<Quantum.ObstacleSingleton> {
    /// <summary>
    /// This length must stay 100 to match the fixed tile block.
    /// </summary>
    [Quantum.ArrayLengthAttribute(100)]
    public Prototypes.ObstacleTilePrototype[] Tiles = new Prototypes.ObstacleTilePrototype[100];
    // [NOTE] This component is a Singleton
    public override Boolean AddToEntity(Quantum.Core.FrameBase f, EntityRef entity, in PrototypeMaterializationContext context) {
      // The component starts zeroed, and the call returns true only when Set reports
      // ComponentAdded.
      var c = new Quantum.ObstacleSingleton();
      this.Materialize((Frame)f, ref c, in context);
      return f.Set(entity, c) == SetResult.ComponentAdded;
    }
  }
}
