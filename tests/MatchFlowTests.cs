/*
 * Checks the match lifecycle: the combat starting once both slots are filled, turn order and the
 * PM refill, the turn timer, and the end of a match by forfeit or by HP reaching zero, each with
 * exactly one EventGameResult.
 */
namespace Quantum.Tests {
  using System.Collections.Generic;
  using Xunit;

  public unsafe class MatchFlowTests {
    /// <summary>
    /// With one player, two ticks leave the phase at WaitingForPlayers with no winner (-1), and
    /// IsBotMatch is stored in the state as 1. The tick after the second add starts turn 1 with a
    /// full timer and Necram placed at (7, 7) and entered in the occupant index.
    /// </summary>
    [Fact]
    public void CombatStartsOnlyOnceBothPlayersAreAdded() {
      var match = new Match(new RuntimeConfig { IsBotMatch = true });
      match.Add(0, NymoraClass.Soulrender);
      match.Tick(2);
      Assert.Equal(CombatPhase.WaitingForPlayers, match.State->CurrentPhase);
      Assert.Equal(-1, match.State->WinnerPlayerIndex);
      Assert.Equal(1, match.State->IsBotMatch);

      match.Add(1, NymoraClass.Necram);
      match.Tick();
      Assert.Equal(CombatPhase.InCombat, match.State->CurrentPhase);
      Assert.Equal(1, match.State->TurnNumber);
      Assert.Equal(0, match.State->ActivePlayerIndex);
      Assert.Equal(TurnSystem.TurnTimerTicks, match.State->TurnTimerTicks);

      var necram = match.Combatant(1);
      Assert.Equal((460, 460, 6, 3), (necram->HP, necram->MaxHP, necram->PA, necram->PM));
      Assert.Equal((7, 7, IsoFacing.NW), (necram->GridX, necram->GridY, necram->Facing));
      CombatantSystem.Find(match.Frame, 1, out var entity);
      Assert.Equal(entity, GridHelpers.GetOccupant(match.Frame, 7, 7));
    }

    /// <summary>
    /// TurnNumber counts each player's turn, while SubTurnInRound is the active player's place in
    /// the round. Ghostra's move from (2, 2) to (2, 4) spends 2 of her 4 PM, and on turn 3 she has
    /// all 4 again.
    /// </summary>
    [Fact]
    public void EndTurnPassesTheTurnAndRefillsTheNextPlayer() {
      var match = Match.Started(NymoraClass.Ghostra, NymoraClass.Necram);
      match.Send(0, new MoveCommand { TargetX = 2, TargetY = 4 });
      match.Send(0, new EndTurnCommand());
      Assert.Equal((1, 1, 2), (match.State->ActivePlayerIndex, match.State->SubTurnInRound, match.State->TurnNumber));

      match.Send(1, new EndTurnCommand());
      Assert.Equal((0, 0, 3), (match.State->ActivePlayerIndex, match.State->SubTurnInRound, match.State->TurnNumber));
      Assert.Equal(4, match.Combatant(0)->PM);
    }

    [Fact]
    public void EndTurnFromTheInactivePlayerIsIgnored() {
      var match = Match.Started(NymoraClass.Ghostra, NymoraClass.Necram);
      match.Send(1, new EndTurnCommand());
      Assert.Equal((0, 1), (match.State->ActivePlayerIndex, match.State->TurnNumber));
    }

    /// <summary>
    /// The timer starts at TurnTimerTicks and drops by one a tick: after TurnTimerTicks - 1 ticks
    /// it reads 1, and the next tick passes the turn to player 1 and refills it. With
    /// TutorialFreezeTimer nothing changes even 10 ticks past that point.
    /// </summary>
    [Fact]
    public void TheTimerPassesTheTurnUnlessItIsFrozen() {
      var match = Match.Started(NymoraClass.Ghostra, NymoraClass.Necram);
      match.Tick(TurnSystem.TurnTimerTicks - 1);
      Assert.Equal((0, 1), (match.State->ActivePlayerIndex, match.State->TurnTimerTicks));
      match.Tick();
      Assert.Equal((1, TurnSystem.TurnTimerTicks), (match.State->ActivePlayerIndex, match.State->TurnTimerTicks));

      var frozen = Match.Started(NymoraClass.Ghostra, NymoraClass.Necram, new RuntimeConfig { TutorialFreezeTimer = true });
      frozen.Tick(TurnSystem.TurnTimerTicks + 10);
      Assert.Equal((0, TurnSystem.TurnTimerTicks), (frozen.State->ActivePlayerIndex, frozen.State->TurnTimerTicks));
    }

    /// <summary>
    /// Slot 1 forfeits on player 0's turn, and player 0 wins at once. After the end, a move, an end
    /// of turn and a second forfeit change nothing, and the single result carries this game and the
    /// frame number of the forfeit tick.
    /// </summary>
    [Fact]
    public void ForfeitEndsTheMatchWithOneGameResultAndFreezesIt() {
      var match = Match.Started(NymoraClass.Ghostra, NymoraClass.Necram);
      var results = new List<EventGameResult>();
      match.Events.Subscribe<EventGameResult>(results.Add);

      match.Send(1, new ForfeitCommand());
      Assert.Equal((CombatPhase.Ended, 0), (match.State->CurrentPhase, match.State->WinnerPlayerIndex));
      var frame = match.Frame.Number;

      match.Send(0, new MoveCommand { TargetX = 3, TargetY = 2 });
      match.Send(0, new EndTurnCommand());
      match.Send(0, new ForfeitCommand());
      Assert.Equal((2, 2, 0), (match.Combatant(0)->GridX, match.Combatant(0)->GridY, match.State->ActivePlayerIndex));
      Assert.Equal(0, match.State->WinnerPlayerIndex);
      Assert.Equal(frame, Assert.Single(results).GameResult.Frame);
      Assert.Same(match.Game, results[0].Game);
    }

    /// <summary>
    /// 50 venin stacks are far more than Necram's 460 HP, yet its HP stops at 0 rather than going
    /// negative; the phase is checked three ticks later, and a single result is raised.
    /// </summary>
    [Fact]
    public void ACombatantAtZeroHPLosesTheMatch() {
      var match = Match.Started(NymoraClass.Ghostra, NymoraClass.Necram);
      var results = new List<EventGameResult>();
      match.Events.Subscribe<EventGameResult>(results.Add);

      match.Send(0, new DebugApplyVeninCommand { PlayerIndex = 1, Stacks = 50 });
      match.Send(0, new EndTurnCommand());
      Assert.Equal(0, match.Combatant(1)->HP);
      match.Tick(3);
      Assert.Equal((CombatPhase.Ended, 0), (match.State->CurrentPhase, match.State->WinnerPlayerIndex));
      Assert.Single(results);
    }
  }
}
