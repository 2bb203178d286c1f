/*
 * Describes one decoy as five fields at four-byte steps in a 20-byte explicit layout, with a hash
 * built by repeated × 31 mixing over the fields in declaration order.
 */
namespace Quantum {
  using System;
  using Photon.Deterministic;
  using System.Runtime.CompilerServices;
  using System.Runtime.InteropServices;
  using static Photon.Deterministic.FPMathUtils;
  [StructLayout(LayoutKind.Explicit)]
  public partial struct DecoySlot {
    public const Int32 SIZE = 20;
    public const Int32 ALIGNMENT = 4;
    [FieldOffset(0)]
    public DecoyKind Kind;
    [FieldOffset(8)]
    public Int32 PosX;
    [FieldOffset(12)]
    public Int32 PosY;
    [FieldOffset(16)]
    public Int32 SpawnedOnTurn;
    /// <summary>
    /// HP is declared last but placed at offset 4, right after Kind, so the byte order is Kind, HP,
    /// PosX, PosY, SpawnedOnTurn.
    /// </summary>
    [FieldOffset(4)]
    public Int32 HP;
    public override Int32 GetHashCode() {
      unchecked {
        var hash = 13933;
        hash = hash * 31 + (Int32) Kind;
        hash = hash * 31 + PosX.GetHashCode();
        hash = hash * 31 + PosY.GetHashCode();
        hash = hash * 31 + SpawnedOnTurn.GetHashCode();
        hash = hash * 31 + HP.GetHashCode();
        return hash;
      }
    }
  }
}
