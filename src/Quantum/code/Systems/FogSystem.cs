namespace Quantum {
  using System;

  /// <summary>
  /// The fog tiles: a combatant that stands on the other player's trap sets it off. Veils only
  /// hide tiles in the view; they run out at turn start.
  /// </summary>
  public unsafe class FogSystem : SystemMainThread {
    public const int TrapDamage = 60;

    public override void OnInit(Frame f) {
      f.Set(f.Create(), new FogSingleton());
    }

    public override void Update(Frame f) {
      var state = f.Unsafe.GetPointerSingleton<CombatState>();
      if (state->CurrentPhase != CombatPhase.InCombat) {
        return;
      }
      var grid = f.Unsafe.GetPointerSingleton<GridSingleton>();
      var fog = f.Unsafe.GetPointerSingleton<FogSingleton>();
      foreach (var pair in f.Unsafe.GetComponentBlockIterator<Combatant>()) {
        var c = pair.Component;
        var tile = fog->Tiles.GetPointer(GridHelpers.Index(grid, c->GridX, c->GridY));
        if (tile->Trap != TrapKind.None && tile->TrapOwner != c->PlayerIndex) {
          c->HP = Math.Max(0, c->HP - TrapDamage);
          c->LastTrapTriggeredOnTurn = state->TurnNumber;
          tile->Trap = TrapKind.None;
          tile->TrapOwner = 0;
          tile->TrapAppliedOnTurn = 0;
        }
      }
    }
  }
}
