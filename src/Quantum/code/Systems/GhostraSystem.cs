/*
 * Removes spent lures and carries out permutations. Every tick, in any phase, each combatant's
 * lure slot with a set kind and HP at or below 0 is reset to default, which frees it for a later
 * SpawnLure. In combat, the active player's PermutationCommand goes to TryPermute, which swaps the
 * combatant's tile with one of its own lures.
 */
namespace Quantum {
  /// <summary>
  /// Lures: one at 0 HP is removed; PermutationCommand swaps the active combatant with its lure,
  /// once per turn.
  /// </summary>
  public unsafe class GhostraSystem : SystemMainThread {
    public override void Update(Frame f) {
      foreach (var pair in f.Unsafe.GetComponentBlockIterator<Combatant>()) {
        for (var i = 0; i < pair.Component->Decoys.Length; ++i) {
          var lure = pair.Component->Decoys.GetPointer(i);
          if (lure->Kind != DecoyKind.None && lure->HP <= 0) {
            *lure = default;
          }
        }
      }

      var state = f.Unsafe.GetPointerSingleton<CombatState>();
      if (state->CurrentPhase == CombatPhase.InCombat && f.GetPlayerCommand(state->ActivePlayerIndex) is PermutationCommand permutation) {
        var c = CombatantSystem.Find(f, state->ActivePlayerIndex, out var entity);
        TryPermute(f, entity, c, permutation.DecoyIndex, state->TurnNumber);
      }
    }

    static bool TryPermute(Frame f, EntityRef entity, Combatant* c, int decoyIndex, int turn) {
      // LastPermutationOnTurn starts at 0 and turns start at 1, so this check lets the first
      // permutation of a turn through and refuses a second one.
      if (decoyIndex < 0 || decoyIndex >= c->Decoys.Length || c->Decoys[decoyIndex].Kind == DecoyKind.None || c->LastPermutationOnTurn == turn) {
        return false;
      }
      var grid = f.Unsafe.GetPointerSingleton<GridSingleton>();
      var lure = c->Decoys.GetPointer(decoyIndex);
      var target = GridHelpers.Index(grid, lure->PosX, lure->PosY);
      if (grid->Tiles[target].Occupant != EntityRef.None || GridHelpers.HasObstacle(f, target)) {
        return false;
      }
      // Only the combatant's tile occupancy moves; the lure just takes the combatant's old
      // coordinates.
      grid->Tiles[GridHelpers.Index(grid, c->GridX, c->GridY)].Occupant = EntityRef.None;
      grid->Tiles[target].Occupant = entity;
      (c->GridX, lure->PosX) = (lure->PosX, c->GridX);
      (c->GridY, lure->PosY) = (lure->PosY, c->GridY);
      c->LastPermutationOnTurn = turn;
      return true;
    }
  }
}
