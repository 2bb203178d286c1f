/*
 * Holds one grid tile: a Walkable byte, the occupying entity, and a terrain kind with its
 * remaining turns and start turn, in a 24-byte layout with 8-byte alignment.
 */
namespace Quantum {
  using System;
  using Photon.Deterministic;
  using System.Runtime.CompilerServices;
  using System.Runtime.InteropServices;
  using static Photon.Deterministic.FPMathUtils;
  [StructLayout(LayoutKind.Explicit)]
  public partial struct Tile {
    public const Int32 SIZE = 24;
    public const Int32 ALIGNMENT = 8;
    [FieldOffset(0)]
    public Byte Walkable;
    /// <summary>
    /// Occupant sits at offset 16 so the 8-byte EntityRef stays on an 8-byte boundary. Nothing is
    /// placed at bytes 12 to 15.
    /// </summary>
    [FieldOffset(16)]
    public EntityRef Occupant;
    [FieldOffset(1)]
    public TerrainKind Terrain;
    [FieldOffset(8)]
    public Int32 TerrainTurnsLeft;
    [FieldOffset(4)]
    public Int32 TerrainAppliedOnTurn;
    public override Int32 GetHashCode() {
      unchecked {
        var hash = 20327;
        hash = hash * 31 + Walkable.GetHashCode();
        hash = hash * 31 + Occupant.GetHashCode();
        hash = hash * 31 + (Int32) Terrain;
        hash = hash * 31 + TerrainTurnsLeft.GetHashCode();
        hash = hash * 31 + TerrainAppliedOnTurn.GetHashCode();
        return hash;
      }
    }
  }
}
