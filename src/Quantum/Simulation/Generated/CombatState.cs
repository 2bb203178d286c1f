/*
 * Holds the match-wide combat state as one singleton component of seven fields at explicit byte
 * offsets, 28 bytes in all. GetHashCode folds every field into a running hash that is multiplied
 * by 31 at each step, in declaration order rather than offset order.
 */
namespace Quantum {
  using System;
  using Photon.Deterministic;
  using System.Runtime.CompilerServices;
  using System.Runtime.InteropServices;
  using static Photon.Deterministic.FPMathUtils;
  [StructLayout(LayoutKind.Explicit)]
  public partial struct CombatState : IComponentSingleton {
    public const Int32 SIZE = 28;
    public const Int32 ALIGNMENT = 4;
    /// <summary>
    /// The offsets differ from the declaration order: IsBotMatch sits at 8 and SubTurnInRound at
    /// 12, both between ActivePlayerIndex and TurnNumber.
    /// </summary>
    [FieldOffset(0)]
    public CombatPhase CurrentPhase;
    [FieldOffset(4)]
    public Int32 ActivePlayerIndex;
    [FieldOffset(16)]
    public Int32 TurnNumber;
    [FieldOffset(20)]
    public Int32 TurnTimerTicks;
    [FieldOffset(12)]
    public Int32 SubTurnInRound;
    [FieldOffset(24)]
    public Int32 WinnerPlayerIndex;
    [FieldOffset(8)]
    public Int32 IsBotMatch;
    public override Int32 GetHashCode() {
      unchecked {
        var hash = 6577;
        // CurrentPhase is cast to Int32 so its underlying value enters the hash. Reordering these
        // lines changes every resulting hash.
        hash = hash * 31 + (Int32) CurrentPhase;
        hash = hash * 31 + ActivePlayerIndex.GetHashCode();
        hash = hash * 31 + TurnNumber.GetHashCode();
        hash = hash * 31 + TurnTimerTicks.GetHashCode();
        hash = hash * 31 + SubTurnInRound.GetHashCode();
        hash = hash * 31 + WinnerPlayerIndex.GetHashCode();
        hash = hash * 31 + IsBotMatch.GetHashCode();
        return hash;
      }
    }
  }
}
