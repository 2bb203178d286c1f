/*
 * Drives spell casting by sending commands as each player, then reading combatant, decoy and
 * fog-tile fields. Started and Near build the opening positions, and Cast wraps a single
 * CastSpellCommand. AssertRefused snapshots the caster's PA and cast sequence plus the opponent's
 * HP and venin stacks, casts, and requires all four to be unchanged. The worked costs assume a
 * fresh turn gives 6 PA, as the Leurre and PiegeTuile numbers below bear out.
 */
namespace Quantum.Tests {
  using Xunit;

  public unsafe class SpellTests {
    /// <summary>Turn 3, player 0 at (5, 4) and player 1 at (6, 5): 2 tiles apart.</summary>
    static Match Near(NymoraClass class0, NymoraClass class1) {
      var match = Match.Started(class0, class1);
      // Each EndTurnCommand moves play to the next turn, so this third move happens on turn 3, the
      // turn the cast tests read back.
      match.Send(0, new MoveCommand { TargetX = 4, TargetY = 3 });
      match.Send(0, new EndTurnCommand());
      match.Send(1, new MoveCommand { TargetX = 6, TargetY = 5 });
      match.Send(1, new EndTurnCommand());
      match.Send(0, new MoveCommand { TargetX = 5, TargetY = 4 });
      return match;
    }

    static void Cast(Match match, int player, SpellId spell, int x, int y) {
      match.Send(player, new CastSpellCommand { Spell = spell, TargetX = x, TargetY = y });
    }

    [Fact]
    public void DamageHitsTheEnemyAndIsLoggedOnTheCaster() {
      var match = Near(NymoraClass.Soulrender, NymoraClass.Ghostra);
      Cast(match, 0, SpellId.AmeLacee, 6, 5);
      var caster = match.Combatant(0);
      // 420 starting HP minus 90 damage. The caster keeps 2 of 6 PA, so AmeLacee costs 4.
      Assert.Equal(420 - 90, match.Combatant(1)->HP);
      Assert.Equal(2, caster->PA);
      // The cooldown slot stores the turn of the cast, 3, not a count of turns remaining.
      Assert.Equal(3, caster->SpellCooldownLastTurn[(int)SpellId.AmeLacee]);
      // The per-turn log is stamped with turn 3 and holds AmeLacee in slot 0, so the turn's total
      // is 1.
      Assert.Equal((1, 3, SpellId.AmeLacee), (SpellLimitsHelper.TotalCastsThisTurn(caster, 3), caster->CastsThisTurnLoggedTurn, caster->CastsThisTurnLog[0]));
      Assert.Equal((3, SpellId.AmeLacee, 6, 5, 1), (caster->LastCastOnTurn, caster->LastCastSpellId, caster->LastCastTargetX, caster->LastCastTargetY, caster->LastCastSequence));
    }

    [Fact]
    public void DamageOnAnEnemyLureRemovesItAtZeroHP() {
      var match = Match.Started(NymoraClass.Soulrender, NymoraClass.Ghostra);
      match.Send(0, new EndTurnCommand());
      match.Send(1, new MoveCommand { TargetX = 5, TargetY = 5 });
      Cast(match, 1, SpellId.Leurre, 4, 4);
      Assert.Equal((DecoyKind.Lure, 40, 2), (match.Combatant(1)->Decoys[0].Kind, match.Combatant(1)->Decoys[0].HP, match.Combatant(1)->Decoys[0].SpawnedOnTurn));
      match.Send(1, new EndTurnCommand());
      match.Send(0, new MoveCommand { TargetX = 3, TargetY = 3 });
      // The 90 damage lands on the 40-HP lure rather than its owner, so the decoy slot is cleared
      // and player 1 keeps 420 HP.
      Cast(match, 0, SpellId.AmeLacee, 4, 4);
      Assert.Equal(DecoyKind.None, match.Combatant(1)->Decoys[0].Kind);
      Assert.Equal(420, match.Combatant(1)->HP);
    }

    [Fact]
    public void PiegeTuilePlacesATrapOnTheCastersLure() {
      var match = Match.Started(NymoraClass.Ghostra, NymoraClass.Necram);
      Cast(match, 0, SpellId.Leurre, 3, 3);
      // Leurre costs 2: 6 minus 2 leaves 4.
      Assert.Equal((3, 3, 4), (match.Combatant(0)->Decoys[0].PosX, match.Combatant(0)->Decoys[0].PosY, match.Combatant(0)->PA));
      Cast(match, 0, SpellId.PiegeTuile, 3, 3);
      // The fog grid is flattened with a stride of 10, so (3, 3) is entry 33.
      var tile = match.Frame.Unsafe.GetPointerSingleton<FogSingleton>()->Tiles[3 * 10 + 3];
      Assert.Equal((TrapKind.Snare, 0, 1), (tile.Trap, tile.TrapOwner, tile.TrapAppliedOnTurn));
      // PiegeTuile costs 3 here: 4 minus 3 leaves 1.
      Assert.Equal(1, match.Combatant(0)->PA);
    }

    [Fact]
    public void VeninAddsStacksToTheEnemy() {
      var match = Near(NymoraClass.Necram, NymoraClass.Ghostra);
      Cast(match, 0, SpellId.Venin, 6, 5);
      Assert.Equal(2, match.Combatant(1)->VeninStacks);
      // Venin costs 3 of the 6 PA.
      Assert.Equal(3, match.Combatant(0)->PA);
    }

    static void AssertRefused(Match match, int player, SpellId spell, int x, int y) {
      var caster = match.Combatant(player);
      // The opponent is taken as 1 - player, which fits a two-player match only.
      var before = (caster->PA, caster->LastCastSequence, match.Combatant(1 - player)->HP, match.Combatant(1 - player)->VeninStacks);
      Cast(match, player, spell, x, y);
      Assert.Equal(before, (caster->PA, caster->LastCastSequence, match.Combatant(1 - player)->HP, match.Combatant(1 - player)->VeninStacks));
    }

    [Fact]
    public void AnInvalidCastChangesNothing() {
      var soulrender = Near(NymoraClass.Soulrender, NymoraClass.Necram);
      AssertRefused(soulrender, 0, SpellId.AmeLacee, 9, 9);      // out of range
      AssertRefused(soulrender, 0, SpellId.AmeLacee, 5, 5);      // no enemy there
      AssertRefused(soulrender, 0, SpellId.DagueLancee, 6, 5);   // not in the loadout
      AssertRefused(soulrender, 1, SpellId.Venin, 5, 4);         // not the player's turn
      // This successful cast is what brings PA down to 2 for the next refusal.
      Cast(soulrender, 0, SpellId.AmeLacee, 6, 5);
      AssertRefused(soulrender, 0, SpellId.AmeLacee, 6, 5);      // 2 PA left for 4

      var necram = Near(NymoraClass.Necram, NymoraClass.Ghostra);
      Cast(necram, 0, SpellId.Venin, 6, 5);
      // With 3 PA left and Venin costing 3, the refusal comes from the cooldown, not from PA.
      AssertRefused(necram, 0, SpellId.Venin, 6, 5);             // on cooldown
    }

    [Fact]
    public void SoulrendersFirstCastOnAWoundedTargetCostsOneLess() {
      var match = Near(NymoraClass.Soulrender, NymoraClass.Ghostra);
      match.Send(0, new DebugApplyVeninCommand { PlayerIndex = 1, Stacks = 15 });
      match.Send(0, new EndTurnCommand());
      match.Send(1, new EndTurnCommand());
      // After the round, the 15 debug stacks have taken player 1 from 420 to 270.
      Assert.Equal(270, match.Combatant(1)->HP);
      Cast(match, 0, SpellId.AmeLacee, 6, 5);
      // 6 minus 3 leaves 3: the first cast costs 3 instead of 4.
      Assert.Equal(3, match.Combatant(0)->PA);
      AssertRefused(match, 0, SpellId.AmeLacee, 6, 5);
    }

    [Fact]
    public void EffondrementActiveMakesSpellsCostOneLess() {
      var match = Match.Started(NymoraClass.Ghostra, NymoraClass.Necram);
      match.Send(0, new DebugApplyStatusCommand { PlayerIndex = 0, Kind = StatusKind.EffondrementActive, Magnitude = 1, Turns = 2 });
      Cast(match, 0, SpellId.Leurre, 3, 3);
      // Leurre drops from 2 to 1 PA: 6 minus 1 leaves 5.
      Assert.Equal(5, match.Combatant(0)->PA);
    }

    [Fact]
    public void PiegeTuileIsFreeForAGhostraWithThreeLures() {
      var match = Match.Started(NymoraClass.Ghostra, NymoraClass.Necram);
      Cast(match, 0, SpellId.Leurre, 3, 3);
      Cast(match, 0, SpellId.Leurre, 2, 3);
      Cast(match, 0, SpellId.Leurre, 3, 2);
      AssertRefused(match, 0, SpellId.Leurre, 1, 2);            // no free decoy slot
      // Three lures at 2 PA each spend all 6 PA.
      Assert.Equal(0, match.Combatant(0)->PA);
      Cast(match, 0, SpellId.PiegeTuile, 3, 3);
      // The trap goes through at 0 PA, and the sequence reaches 4: three lures plus the trap.
      Assert.Equal((SpellId.PiegeTuile, 4, 0), (match.Combatant(0)->LastCastSpellId, match.Combatant(0)->LastCastSequence, match.Combatant(0)->PA));
    }
  }
}
