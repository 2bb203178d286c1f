/*
 * Stores a grid's Width and Height and 100 fixed tiles in one singleton component, and its
 * prototype builds that component. Height sits at byte 0, Width at byte 4 and the 24-byte tiles
 * start at byte 8, for 8 + 100 × 24 = 2408 bytes. Serialize walks the fields in byte-offset order,
 * while GetHashCode mixes them in declaration order, so the two orders differ.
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
  [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Explicit,Size=2408)]
  public unsafe struct GridSingleton : Quantum.IComponentSingleton, Quantum.IComponent {
    public const Int32 SIZE = 2408;
    public const Int32 ALIGNMENT = 8;
    /// <summary>
    /// Width is declared first but sits after Height in memory.
    /// </summary>
    [FieldOffset(4)]
    public Int32 Width;
    [FieldOffset(0)]
    public Int32 Height;
    /// <summary>
    /// Holds 100 tiles × 24 bytes = 2400 bytes, filling offsets 8 to 2407.
    /// </summary>
    [FieldOffset(8)]
    [FramePrinter.FixedArray(typeof(Tile), 100)]
    private fixed Byte _Tiles_[100 * 24 /*2400*/];
    /// <summary>
    /// Pins the buffer and wraps it as 100 Tile entries with a 24-byte stride.
    /// </summary>
    public readonly unsafe FixedArray<Quantum.Tile> Tiles {
      get {
        fixed (byte* p = _Tiles_) { return new FixedArray<Quantum.Tile>(p, 24, 100); }
      }
    }
    /// <summary>
    /// With Width 10, the first step gives 19121 × 31 + 10 = 592761. Height and the tile hash are
    /// then folded in the same way, and overflow wraps.
    /// </summary>
    public override Int32 GetHashCode() {
      unchecked { 
        var hash = 19121;
        hash = hash * 31 + Width.GetHashCode();
        hash = hash * 31 + Height.GetHashCode();
        hash = hash * 31 + HashCodeUtils.GetArrayHashCode(Tiles);
        return hash;
      }
    }
    /// <summary>
    /// Handles Height, then Width, then the tiles; changing this sequence changes the stream
    /// layout.
    /// </summary>
    public static unsafe void Serialize(void* ptr, FrameSerializer serializer) {
      var p = (GridSingleton*)ptr;
      serializer.Stream.Serialize(&p->Height);
      serializer.Stream.Serialize(&p->Width);
      ((FixedArray<Quantum.Tile>)p->Tiles).Serialize(serializer, Quantum.Statics.SerializeTile);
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
  [PrototypeAttribute(typeof(Quantum.GridSingleton))]
  public unsafe partial class GridSingletonPrototype : Quantum.ComponentPrototype<Quantum.GridSingleton> {
    public Int32 Width;
    public Int32 Height;
    /// <summary>
    /// This length must stay 100 to match the fixed tile block.
    /// </summary>
    [Quantum.ArrayLengthAttribute(100)]
    public Prototypes.TilePrototype[] Tiles = new Prototypes.TilePrototype[100];
    // [NOTE] This component is a Singleton
    public override Boolean AddToEntity(Quantum.Core.FrameBase f, EntityRef entity, in PrototypeMaterializationContext context) {
      // The component starts zeroed, and the call returns true only when Set reports
      // ComponentAdded.
      var c = new Quantum.GridSingleton();
      this.Materialize((Frame)f, ref c, in context);
      return f.Set(entity, c) == SetResult.ComponentAdded;
    }
  }
}
