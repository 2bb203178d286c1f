/*
 * Applies the debug commands of players 0 and 1, but only while the combat phase is InCombat. Each
 * command is matched by type, and a false when-guard means no case runs, so an out-of-bounds or
 * blocked target is silently ignored. Every effect is stamped with the current turn number.
 * Commands are cleared after the systems run, so each one acts on a single tick.
 */
namespace Quantum {
  using System;

  /// <summary>
  /// The debug commands, from either player during combat: each writes its state for the sender.
  /// </summary>
  public unsafe class DebugSystem : SystemMainThread {
    public override void Update(Frame f) {
      var state = f.Unsafe.GetPointerSingleton<CombatState>();
      if (state->CurrentPhase != CombatPhase.InCombat) {
        return;
      }
      var grid = f.Unsafe.GetPointerSingleton<GridSingleton>();
      var fog = f.Unsafe.GetPointerSingleton<FogSingleton>();
      var obstacles = f.Unsafe.GetPointerSingleton<ObstacleSingleton>();
      // The turn number is read once, so every effect written in this tick gets the same
      // applied-on turn.
      var turn = state->TurnNumber;

      for (var player = 0; player < 2; ++player) {
        var sender = CombatantSystem.Find(f, player, out var senderEntity);
        switch (f.GetPlayerCommand(player)) {
          case DebugApplyVeilCommand veil when GridHelpers.InBounds(grid, veil.X, veil.Y): {
            var tile = fog->Tiles.GetPointer(GridHelpers.Index(grid, veil.X, veil.Y));
            // The sending player's index is stored as a byte.
            tile->VeiledByPlayer = (byte)player;
            tile->VeiledTurnsLeft = veil.Turns;
            tile->VeiledAppliedOnTurn = turn;
            break;
          }
          // IsFree also checks the bounds, walkability, occupant and any existing obstacle.
          case DebugSpawnObstacleCommand spawn when GridHelpers.IsFree(f, spawn.X, spawn.Y): {
            var entity = f.Create();
            f.Set(entity, new Obstacle {
              Owner = senderEntity,
              OwnerPlayerIndex = player,
              Kind = spawn.Kind,
              HP = spawn.HP,
              MaxHP = spawn.HP,
              GridX = spawn.X,
              GridY = spawn.Y,
              ExpiresOnTurn = spawn.ExpiresOnTurn,
            });
            // Registering the entity in the obstacle tiles is what lets HasObstacle and IsFree see
            // the new obstacle.
            obstacles->Tiles[GridHelpers.Index(grid, spawn.X, spawn.Y)].Obstacle = entity;
            break;
          }
          case DebugDamageObstacleCommand damage when GridHelpers.InBounds(grid, damage.X, damage.Y): {
            // TryGetPointer fails when the tile has no obstacle, and then nothing happens.
            if (f.Unsafe.TryGetPointer(obstacles->Tiles[GridHelpers.Index(grid, damage.X, damage.Y)].Obstacle, out Obstacle* obstacle)) {
              // The obstacle stays in place at 0 HP; it is not removed here.
              obstacle->HP = Math.Max(0, obstacle->HP - damage.Amount);
            }
            break;
          }
          case DebugApplyVeninCommand venin: {
            var target = CombatantSystem.Find(f, venin.PlayerIndex, out _);
            if (target != null) {
              target->VeninStacks += venin.Stacks;
            }
            break;
          }
          // FirstFree runs in the guard and again in the body. Nothing changes in between, so both
          // calls return the same slot.
          case DebugSpawnDecoyCommand decoy when GridHelpers.InBounds(grid, decoy.X, decoy.Y) && DecoyHelpers.FirstFree(sender) >= 0: {
            var lure = sender->Decoys.GetPointer(DecoyHelpers.FirstFree(sender));
            lure->Kind = DecoyKind.Lure;
            lure->PosX = decoy.X;
            lure->PosY = decoy.Y;
            lure->HP = decoy.HP;
            lure->SpawnedOnTurn = turn;
            break;
          }
          case DebugApplyStatusCommand status: {
            var target = CombatantSystem.Find(f, status.PlayerIndex, out _);
            if (target != null) {
              // The result of Apply is ignored, so a status that finds no slot is dropped without
              // notice.
              StatusHelper.Apply(target, status.Kind, status.Magnitude, status.Turns, turn);
            }
            break;
          }
          case DebugSpawnTerrainCommand terrain when GridHelpers.InBounds(grid, terrain.X, terrain.Y): {
            var tile = grid->Tiles.GetPointer(GridHelpers.Index(grid, terrain.X, terrain.Y));
            tile->Terrain = terrain.Kind;
            tile->TerrainTurnsLeft = terrain.Turns;
            tile->TerrainAppliedOnTurn = turn;
            break;
          }
          case DebugSpawnTrapCommand trap when GridHelpers.InBounds(grid, trap.X, trap.Y): {
            // Traps live on the fog tile, next to the veil data, not on the grid tile.
            var tile = fog->Tiles.GetPointer(GridHelpers.Index(grid, trap.X, trap.Y));
            tile->Trap = trap.Kind;
            tile->TrapOwner = player;
            tile->TrapAppliedOnTurn = turn;
            break;
          }
          case DebugApplyMarkCommand mark: {
            var target = CombatantSystem.Find(f, mark.PlayerIndex, out _);
            if (target != null) {
              // The new mark replaces any current one, along with its owner and duration.
              target->CurrentMark = mark.Kind;
              target->MarkTurnsLeft = mark.Turns;
              target->MarkAppliedOnTurn = turn;
              target->MarkOwnerPlayer = player;
            }
            break;
          }
        }
      }
    }
  }
}
