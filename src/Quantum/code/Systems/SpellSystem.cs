/*
 * Handles the active player's CastSpellCommand in combat. TryCast runs its checks in order: the
 * spell is defined and listed in the caster's player data; the target is on the board, within
 * range and passes the filter; the cooldown has run; a lure slot is free for SpawnLure; and the PA
 * cost is covered. Only then does it pay, record the cast on the caster and call Apply. Apply
 * spawns a lure, lays a trap in the FogSingleton, or damages or poisons the enemy on a Single or
 * Cross shape.
 */
namespace Quantum {
  using System;

  /// <summary>
  /// Casts the active player's spells: a valid cast pays its cost, is logged on the caster and
  /// applies its effect on its shape.
  /// </summary>
  public unsafe class SpellSystem : SystemMainThread {
    public override void Update(Frame f) {
      var state = f.Unsafe.GetPointerSingleton<CombatState>();
      if (state->CurrentPhase == CombatPhase.InCombat && f.GetPlayerCommand(state->ActivePlayerIndex) is CastSpellCommand cast) {
        TryCast(f, CombatantSystem.Find(f, state->ActivePlayerIndex, out _), cast.Spell, cast.TargetX, cast.TargetY);
      }
    }

    public static bool TryCast(Frame f, Combatant* caster, SpellId spell, int x, int y) {
      var state = f.Unsafe.GetPointerSingleton<CombatState>();
      var grid = f.Unsafe.GetPointerSingleton<GridSingleton>();
      // A spell missing from SpellIdValues is refused even when SpellTable defines it.
      if (!SpellTable.TryGet(spell, out var def) || Array.IndexOf(f.GetPlayerData(caster->PlayerIndex).SpellIdValues, (int)spell) < 0) {
        return false;
      }
      var distance = GridHelpers.Distance(caster->GridX, caster->GridY, x, y);
      if (!GridHelpers.InBounds(grid, x, y) || distance < def.RangeMin || distance > def.RangeMax || !FilterHolds(f, caster, def.Filter, x, y)) {
        return false;
      }
      var lastCast = caster->SpellCooldownLastTurn[(int)spell];
      // A value of 0 means never cast, which stays distinct because turn numbers start at 1.
      // Example: a spell last cast on turn 3 with cooldown 2 is refused on turn 4 (4 - 3 < 2) and
      // allowed on turn 5.
      if (lastCast != 0 && state->TurnNumber - lastCast < def.Cooldown) {
        return false;
      }
      if (def.Effect == SpellEffectKind.SpawnLure && DecoyHelpers.FirstFree(caster) < 0) {
        return false;
      }
      // The cost depends on the target's HP ratio and on the turn, so it is worked out only after
      // the target has passed every other check.
      var cost = EffectiveStats.GetPACost(def, caster, EffectiveStats.ResolveTargetHPRatio(f, x, y, caster->PlayerIndex), state->TurnNumber);
      if (cost > caster->PA) {
        return false;
      }

      caster->PA -= cost;
      caster->SpellCooldownLastTurn[(int)spell] = state->TurnNumber;
      SpellLimitsHelper.LogCast(caster, spell, state->TurnNumber);
      caster->LastCastOnTurn = state->TurnNumber;
      caster->LastCastSpellId = spell;
      caster->LastCastTargetX = x;
      caster->LastCastTargetY = y;
      caster->LastCastSequence++;
      Apply(f, caster, def, x, y, state->TurnNumber);
      return true;
    }

    static bool FilterHolds(Frame f, Combatant* caster, TargetingFilter filter, int x, int y) {
      // The enemy index is 1 minus the caster's index, which pairs the two player slots 0 and 1.
      var enemy = CombatantSystem.Find(f, 1 - caster->PlayerIndex, out _);
      switch (filter) {
        case TargetingFilter.Enemy:
          return (enemy->GridX == x && enemy->GridY == y) || DecoyHelpers.LureAt(enemy, x, y) >= 0;
        case TargetingFilter.EmptyTile:
          return GridHelpers.IsFree(f, x, y) && DecoyHelpers.LureAt(caster, x, y) < 0 && DecoyHelpers.LureAt(enemy, x, y) < 0;
        case TargetingFilter.TileWithLure:
          return DecoyHelpers.LureAt(caster, x, y) >= 0;
        default:
          return true;
      }
    }

    static void Apply(Frame f, Combatant* caster, in SpellDef def, int x, int y, int turn) {
      if (def.Effect == SpellEffectKind.SpawnLure) {
        var lure = caster->Decoys.GetPointer(DecoyHelpers.FirstFree(caster));
        lure->Kind = DecoyKind.Lure;
        lure->PosX = x;
        lure->PosY = y;
        lure->HP = def.Power;
        lure->SpawnedOnTurn = turn;
        return;
      }
      if (def.Effect == SpellEffectKind.PlaceTrap) {
        var grid = f.Unsafe.GetPointerSingleton<GridSingleton>();
        var tile = f.Unsafe.GetPointerSingleton<FogSingleton>()->Tiles.GetPointer(GridHelpers.Index(grid, x, y));
        tile->Trap = TrapKind.Snare;
        tile->TrapOwner = caster->PlayerIndex;
        tile->TrapAppliedOnTurn = turn;
        return;
      }

      // Single: the target tile; Cross: it and its four neighbours
      var enemy = CombatantSystem.Find(f, 1 - caster->PlayerIndex, out _);
      var tiles = def.Shape == TargetingShape.Cross ? 5 : 1;
      for (var t = 0; t < tiles; ++t) {
        // For t = 0 this is the target tile itself; t = 1 to 4 add Steps[0] to Steps[3].
        // Neighbours off the board are only compared with positions, never indexed.
        int tx = x + (t == 0 ? 0 : GridHelpers.Steps[t - 1].X), ty = y + (t == 0 ? 0 : GridHelpers.Steps[t - 1].Y);
        if (enemy->GridX == tx && enemy->GridY == ty) {
          if (def.Effect == SpellEffectKind.Damage) {
            enemy->HP = Math.Max(0, enemy->HP - def.Power);
          } else if (def.Effect == SpellEffectKind.ApplyVenin) {
            enemy->VeninStacks += def.Power;
          }
        }
        var lure = DecoyHelpers.LureAt(enemy, tx, ty);
        // Only Damage reaches lures; ApplyVenin affects the enemy combatant alone.
        if (def.Effect == SpellEffectKind.Damage && lure >= 0) {
          enemy->Decoys.GetPointer(lure)->HP = Math.Max(0, enemy->Decoys[lure].HP - def.Power);
        }
      }
    }
  }
}
