namespace Quantum {
  using System;

  /// <summary>
  /// Venin hurts its holder once at the start of each of its turns.
  /// </summary>
  public unsafe class NecramSystem : SystemMainThread {
    public const int VeninDamagePerStack = 10;

    public override void Update(Frame f) {
      var state = f.Unsafe.GetPointerSingleton<CombatState>();
      if (state->CurrentPhase != CombatPhase.InCombat) {
        return;
      }
      // the first tick of a turn is its start: venin given later waits for the holder's next turn
      var c = CombatantSystem.Find(f, state->ActivePlayerIndex, out _);
      if (c->LastVeninTickOnTurn != state->TurnNumber) {
        if (c->VeninStacks > 0) {
          c->HP = Math.Max(0, c->HP - VeninDamagePerStack * c->VeninStacks);
        }
        c->LastVeninTickOnTurn = state->TurnNumber;
      }
    }
  }
}
