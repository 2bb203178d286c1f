/*
 * Describes one status effect by kind, magnitude, remaining turns and the turn it was applied, in
 * a 16-byte explicit layout hashed field by field with × 31 mixing.
 */
namespace Quantum {
  using System;
  using Photon.Deterministic;
  using System.Runtime.CompilerServices;
  using System.Runtime.InteropServices;
  using static Photon.Deterministic.FPMathUtils;
  [StructLayout(LayoutKind.Explicit)]
  public partial struct Status {
    public const Int32 SIZE = 16;
    public const Int32 ALIGNMENT = 4;
    [FieldOffset(0)]
    public StatusKind Kind;
    [FieldOffset(8)]
    public Int32 Magnitude;
    [FieldOffset(12)]
    public Int32 TurnsLeft;
    /// <summary>
    /// AppliedOnTurn is declared last but sits at offset 4, so the byte order is Kind,
    /// AppliedOnTurn, Magnitude, TurnsLeft. The hash still follows declaration order.
    /// </summary>
    [FieldOffset(4)]
    public Int32 AppliedOnTurn;
    public override Int32 GetHashCode() {
      unchecked {
        var hash = 7673;
        hash = hash * 31 + (Int32) Kind;
        hash = hash * 31 + Magnitude.GetHashCode();
        hash = hash * 31 + TurnsLeft.GetHashCode();
        hash = hash * 31 + AppliedOnTurn.GetHashCode();
        return hash;
      }
    }
  }
}
