/*
 * Drives the match's phases and turn order through CombatState. While waiting, it starts the match
 * once combatants 0 and 1 both exist, with player 0 active on turn 1. In combat, it first ends the
 * match on a forfeit or on 0 HP. Otherwise it counts down the timer and calls EndTurn, which flips
 * the active player and runs StartTurn to refill the new active combatant and tick down per-turn
 * counters.
 */
namespace Quantum {
  /// <summary>
  /// The match: it starts once both combatants exist, passes the turn on EndTurnCommand or when the
  /// timer runs out, and ends on a forfeit or a combatant at 0 HP.
  /// </summary>
  public unsafe class TurnSystem : SystemMainThread {
    public const int TurnTimerTicks = 1800;

    public override void OnInit(Frame f) {
      f.Set(f.Create(), new CombatState {
        CurrentPhase = CombatPhase.WaitingForPlayers,
        WinnerPlayerIndex = -1,
        IsBotMatch = f.RuntimeConfig.IsBotMatch ? 1 : 0,
      });
    }

    public override void Update(Frame f) {
      var state = f.Unsafe.GetPointerSingleton<CombatState>();
      if (state->CurrentPhase == CombatPhase.WaitingForPlayers) {
        if (CombatantSystem.Find(f, 0, out _) != null && CombatantSystem.Find(f, 1, out _) != null) {
          state->CurrentPhase = CombatPhase.InCombat;
          state->TurnNumber = 1;
          state->ActivePlayerIndex = 0;
          state->SubTurnInRound = 0;
          StartTurn(f);
        }
        return;
      }
      if (state->CurrentPhase != CombatPhase.InCombat) {
        return;
      }

      for (var player = 0; player < 2; ++player) {
        // Player 0 is checked first, so if both combatants are at 0 HP on the same tick, player 1
        // wins.
        if (f.GetPlayerCommand(player) is ForfeitCommand || CombatantSystem.Find(f, player, out _)->HP <= 0) {
          EndMatch(f, 1 - player);
          return;
        }
      }

      // The timer is decremented only when no EndTurnCommand came and the timer is not frozen;
      // after 1800 such ticks the turn ends.
      if (f.GetPlayerCommand(state->ActivePlayerIndex) is EndTurnCommand || (!f.RuntimeConfig.TutorialFreezeTimer && --state->TurnTimerTicks <= 0)) {
        EndTurn(f);
      }
    }

    /// <summary>The other player becomes active and its turn starts.</summary>
    public static void EndTurn(Frame f) {
      var state = f.Unsafe.GetPointerSingleton<CombatState>();
      state->ActivePlayerIndex = 1 - state->ActivePlayerIndex;
      state->SubTurnInRound ^= 1;
      state->TurnNumber++;
      StartTurn(f);
    }

    static void StartTurn(Frame f) {
      var state = f.Unsafe.GetPointerSingleton<CombatState>();
      state->TurnTimerTicks = TurnTimerTicks;

      var c = CombatantSystem.Find(f, state->ActivePlayerIndex, out _);
      // Bonus PA lasts one turn: it is added here and then cleared.
      c->PA = c->MaxPA + c->BonusPANextTurn;
      c->BonusPANextTurn = 0;
      c->PM = c->MaxPM;
      for (var i = 0; i < c->Statuses.Length; ++i) {
        var status = c->Statuses.GetPointer(i);
        // Only the active combatant's statuses count down; a status with TurnsLeft 1 is removed at
        // this start.
        if (status->Kind != StatusKind.None && --status->TurnsLeft <= 0) {
          *status = default;
        }
      }
      if (c->MarkTurnsLeft > 0 && --c->MarkTurnsLeft == 0) {
        c->CurrentMark = MarkKind.None;
      }

      var grid = f.Unsafe.GetPointerSingleton<GridSingleton>();
      var fog = f.Unsafe.GetPointerSingleton<FogSingleton>();
      // Terrain and veils count down at every turn start of either player, so a value of 2 ends at
      // the second turn start after it is set.
      for (var i = 0; i < grid->Tiles.Length; ++i) {
        var tile = grid->Tiles.GetPointer(i);
        if (tile->TerrainTurnsLeft > 0 && --tile->TerrainTurnsLeft == 0) {
          tile->Terrain = TerrainKind.None;
        }
        var fogTile = fog->Tiles.GetPointer(i);
        if (fogTile->VeiledTurnsLeft > 0 && --fogTile->VeiledTurnsLeft == 0) {
          fogTile->VeiledByPlayer = 0;
        }
      }
    }

    static void EndMatch(Frame f, int winner) {
      var state = f.Unsafe.GetPointerSingleton<CombatState>();
      state->WinnerPlayerIndex = winner;
      state->CurrentPhase = CombatPhase.Ended;
      f.Events.GameResult(new GameResult { Frame = f.Number });
    }
  }
}
