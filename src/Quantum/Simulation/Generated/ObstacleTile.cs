/*
 * Wraps a single EntityRef at offset 0 in an 8-byte, 8-aligned layout. Its hash is the seed × 31
 * plus the reference's own hash, so two tiles hash equal exactly when their references hash equal.
 */
namespace Quantum {
  using System;
  using Photon.Deterministic;
  using System.Runtime.CompilerServices;
  using System.Runtime.InteropServices;
  using static Photon.Deterministic.FPMathUtils;
  [StructLayout(LayoutKind.Explicit)]
  public partial struct ObstacleTile {
    public const Int32 SIZE = 8;
    public const Int32 ALIGNMENT = 8;
    [FieldOffset(0)]
    public EntityRef Obstacle;
    public override Int32 GetHashCode() {
      unchecked {
        var hash = 12641;
        hash = hash * 31 + Obstacle.GetHashCode();
        return hash;
      }
    }
  }
}
