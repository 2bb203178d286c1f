/*
 * Builds Tile values for GridSingleton's 100 tiles of 24 bytes each. TilePrototype copies
 * Walkable, Terrain and the two Terrain turn fields directly, and it resolves Occupant from a
 * map-entity id.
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
  [PrototypeAttribute(typeof(Quantum.Tile))]
  public unsafe class TilePrototype : Quantum.StructPrototype {
    /// <summary>
    /// This is a Byte copied as it is; Materialize does not limit it to 0 or 1.
    /// </summary>
    public Byte Walkable;
    /// <summary>
    /// This map-scoped id becomes the tile's Occupant EntityRef.
    /// </summary>
    public Quantum.MapEntityId Occupant;
    public Quantum.QEnum8<Quantum.TerrainKind> Terrain;
    public Int32 TerrainTurnsLeft;
    public Int32 TerrainAppliedOnTurn;
    /// <summary>
    /// Occupant goes through FindMapEntity with the context, and the other fields are copied one
    /// for one.
    /// </summary>
    public void Materialize(Frame frame, ref Quantum.Tile result, in PrototypeMaterializationContext context = default(PrototypeMaterializationContext)) {
      result.Walkable = this.Walkable;
      PrototypeValidator.FindMapEntity(this.Occupant, in context, out result.Occupant);
      result.Terrain = (Quantum.TerrainKind)this.Terrain;
      result.TerrainTurnsLeft = this.TerrainTurnsLeft;
      result.TerrainAppliedOnTurn = this.TerrainAppliedOnTurn;
    }
  }
}
