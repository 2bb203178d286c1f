/*
 * Carries out the active player's MoveCommand in combat. TryMove checks that the target is free
 * and takes path lengths from the combatant's tile. If the length fits the combatant's PM, it
 * moves the combatant there and sets its facing from the path's last step.
 */
namespace Quantum {
  /// <summary>
  /// Moves the active combatant along the shortest path over free tiles, if its PM cover it.
  /// </summary>
  public unsafe class MovementSystem : SystemMainThread {
    public override void Update(Frame f) {
      var state = f.Unsafe.GetPointerSingleton<CombatState>();
      if (state->CurrentPhase == CombatPhase.InCombat && f.GetPlayerCommand(state->ActivePlayerIndex) is MoveCommand move) {
        var c = CombatantSystem.Find(f, state->ActivePlayerIndex, out var entity);
        TryMove(f, entity, c, move.TargetX, move.TargetY);
      }
    }

    public static bool TryMove(Frame f, EntityRef entity, Combatant* c, int x, int y) {
      if (!GridHelpers.IsFree(f, x, y)) {
        return false;
      }
      var grid = f.Unsafe.GetPointerSingleton<GridSingleton>();
      var lengths = GridHelpers.PathLengths(f, c->GridX, c->GridY);
      var length = lengths[GridHelpers.Index(grid, x, y)];
      // Length 0 is the combatant's own tile. Example: with PM 3, a target two steps away is
      // accepted and leaves PM at 1.
      if (length < 1 || length > c->PM) {
        return false;
      }

      // the last step comes from a neighbour one step nearer
      foreach (var step in GridHelpers.Steps) {
        int px = x - step.X, py = y - step.Y;
        // Steps are tried in their order, so when several neighbours are one step nearer, the
        // first of them sets Facing.
        if (GridHelpers.InBounds(grid, px, py) && lengths[GridHelpers.Index(grid, px, py)] == length - 1) {
          c->Facing = step.Facing;
          break;
        }
      }
      grid->Tiles[GridHelpers.Index(grid, c->GridX, c->GridY)].Occupant = EntityRef.None;
      grid->Tiles[GridHelpers.Index(grid, x, y)].Occupant = entity;
      c->GridX = x;
      c->GridY = y;
      c->PM -= length;
      return true;
    }
  }
}
