/*
 * Holds one obstacle's owner, Kind, HP, MaxHP, grid cell and ExpiresOnTurn as a 40-byte component,
 * and its prototype fills that component from editor data. Kind sits at offset 0, six Int32 fields
 * occupy bytes 4 to 27, and the 8-byte Owner EntityRef sits at 32. Serialize follows byte-offset
 * order, while GetHashCode follows declaration order. The prototype resolves its Owner map-entity
 * id to an EntityRef through PrototypeValidator.FindMapEntity and copies every other field
 * unchanged.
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
  /// Bytes 28 to 31 are unused, so that Owner starts on an 8-byte boundary and the total is 40.
  /// </summary>
  [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Explicit,Size=40)]
  public unsafe struct Obstacle : Quantum.IComponent {
    public const Int32 SIZE = 40;
    /// <summary>
    /// An ALIGNMENT of 8 matches the widest field, the 8-byte EntityRef at offset 32.
    /// </summary>
    public const Int32 ALIGNMENT = 8;
    [FieldOffset(32)]
    public EntityRef Owner;
    [FieldOffset(24)]
    public Int32 OwnerPlayerIndex;
    /// <summary>
    /// Serialize writes Kind as a single byte, so its values must fit in 0 to 255.
    /// </summary>
    [FieldOffset(0)]
    public ObstacleKind Kind;
    [FieldOffset(16)]
    public Int32 HP;
    [FieldOffset(20)]
    public Int32 MaxHP;
    [FieldOffset(8)]
    public Int32 GridX;
    [FieldOffset(12)]
    public Int32 GridY;
    [FieldOffset(4)]
    public Int32 ExpiresOnTurn;
    /// <summary>
    /// Starts from 16787 and adds each field times 31 in declaration order; Kind enters as its
    /// integer value.
    /// </summary>
    public override Int32 GetHashCode() {
      unchecked { 
        var hash = 16787;
        hash = hash * 31 + Owner.GetHashCode();
        hash = hash * 31 + OwnerPlayerIndex.GetHashCode();
        hash = hash * 31 + (Int32) Kind;
        hash = hash * 31 + HP.GetHashCode();
        hash = hash * 31 + MaxHP.GetHashCode();
        hash = hash * 31 + GridX.GetHashCode();
        hash = hash * 31 + GridY.GetHashCode();
        hash = hash * 31 + ExpiresOnTurn.GetHashCode();
        return hash;
      }
    }
    /// <summary>
    /// Handles Kind as one byte, then the Int32 fields in offset order, then Owner through
    /// EntityRef.Serialize; the stream layout depends on this exact sequence.
    /// </summary>
    public static unsafe void Serialize(void* ptr, FrameSerializer serializer) {
      var p = (Obstacle*)ptr;
      serializer.Stream.Serialize((Byte*)&p->Kind);
      serializer.Stream.Serialize(&p->ExpiresOnTurn);
      serializer.Stream.Serialize(&p->GridX);
      serializer.Stream.Serialize(&p->GridY);
      serializer.Stream.Serialize(&p->HP);
      serializer.Stream.Serialize(&p->MaxHP);
      serializer.Stream.Serialize(&p->OwnerPlayerIndex);
      EntityRef.Serialize(&p->Owner, serializer);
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
  [PrototypeAttribute(typeof(Quantum.Obstacle))]
  public unsafe class ObstaclePrototype : Quantum.ComponentPrototype<Quantum.Obstacle> {
    /// <summary>
    /// This id only has meaning inside a map; Materialize turns it into an EntityRef.
    /// </summary>
    public Quantum.MapEntityId Owner;
    public Int32 OwnerPlayerIndex;
    /// <summary>
    /// QEnum8 keeps the kind in one byte, and Materialize casts it back to ObstacleKind.
    /// </summary>
    public Quantum.QEnum8<Quantum.ObstacleKind> Kind;
    public Int32 HP;
    public Int32 MaxHP;
    public Int32 GridX;
    public Int32 GridY;
    public Int32 ExpiresOnTurn;
    /// <summary>
    /// The component starts zeroed, and the call returns true only when Set reports ComponentAdded.
    /// </summary>
    public override Boolean AddToEntity(Quantum.Core.FrameBase f, EntityRef entity, in PrototypeMaterializationContext context) {
      var c = new Quantum.Obstacle();
      this.Materialize((Frame)f, ref c, in context);
      return f.Set(entity, c) == SetResult.ComponentAdded;
    }
    /// <summary>
    /// Owner is looked up through the materialization context, and all other fields are copied one
    /// for one.
    /// </summary>
    public void Materialize(Frame frame, ref Quantum.Obstacle result, in PrototypeMaterializationContext context = default(PrototypeMaterializationContext)) {
      PrototypeValidator.FindMapEntity(this.Owner, in context, out result.Owner);
      result.OwnerPlayerIndex = this.OwnerPlayerIndex;
      result.Kind = (Quantum.ObstacleKind)this.Kind;
      result.HP = this.HP;
      result.MaxHP = this.MaxHP;
      result.GridX = this.GridX;
      result.GridY = this.GridY;
      result.ExpiresOnTurn = this.ExpiresOnTurn;
    }
  }
}
