/*
 * Records fog state for one tile: a veil with its owner, remaining turns and start turn, and a
 * trap with its kind, owner, start turn and direction. The fields are packed by explicit offsets
 * into 20 bytes, and GetHashCode mixes all seven in declaration order.
 */
namespace Quantum {
  using System;
  using Photon.Deterministic;
  using System.Runtime.CompilerServices;
  using System.Runtime.InteropServices;
  using static Photon.Deterministic.FPMathUtils;
  [StructLayout(LayoutKind.Explicit)]
  public partial struct FogTile {
    public const Int32 SIZE = 20;
    public const Int32 ALIGNMENT = 4;
    [FieldOffset(1)]
    public Byte VeiledByPlayer;
    [FieldOffset(16)]
    public Int32 VeiledTurnsLeft;
    [FieldOffset(12)]
    public Int32 VeiledAppliedOnTurn;
    [FieldOffset(2)]
    public TrapKind Trap;
    [FieldOffset(8)]
    public Int32 TrapOwner;
    [FieldOffset(4)]
    public Int32 TrapAppliedOnTurn;
    /// <summary>
    /// TrapDir and VeiledByPlayer are single bytes at offsets 0 and 1. That leaves offsets 2 and 3
    /// for Trap before the Int32 fields begin at 4.
    /// </summary>
    [FieldOffset(0)]
    public Byte TrapDir;
    public override Int32 GetHashCode() {
      unchecked {
        var hash = 10613;
        hash = hash * 31 + VeiledByPlayer.GetHashCode();
        hash = hash * 31 + VeiledTurnsLeft.GetHashCode();
        hash = hash * 31 + VeiledAppliedOnTurn.GetHashCode();
        hash = hash * 31 + (Int32) Trap;
        hash = hash * 31 + TrapOwner.GetHashCode();
        hash = hash * 31 + TrapAppliedOnTurn.GetHashCode();
        hash = hash * 31 + TrapDir.GetHashCode();
        return hash;
      }
    }
  }
}
