/*
 * Checks board state in a started Ghostra-versus-Necram match: veils, terrain, traps, obstacles,
 * venin, statuses, marks and lure swaps. Debug commands set up each case through Match.Send, and
 * results are read from frame singletons and combatants through raw pointers. TurnNumber grows by
 * one at each end of turn, so player 0 holds the odd turns and player 1 the even ones.
 */
namespace Quantum.Tests {
  using Xunit;

  public unsafe class BoardTests {
    /// <summary>
    /// Tiles are stored row by row, 10 to a row, so (4, 5) is entry 54; each call reads from the
    /// frame that is verified at that moment.
    /// </summary>
    static FogTile* Fog(Match match, int x, int y) => match.Frame.Unsafe.GetPointerSingleton<FogSingleton>()->Tiles.GetPointer(y * 10 + x);
    static Tile* Tile(Match match, int x, int y) => match.Frame.Unsafe.GetPointerSingleton<GridSingleton>()->Tiles.GetPointer(y * 10 + x);
    static EntityRef ObstacleAt(Match match, int x, int y) => match.Frame.Unsafe.GetPointerSingleton<ObstacleSingleton>()->Tiles[y * 10 + x].Obstacle;

    /// <summary>
    /// Sends from whichever slot is active, so every step is a real end of turn rather than one the
    /// inactive slot would have ignored.
    /// </summary>
    static void EndTurns(Match match, int count) {
      for (var i = 0; i < count; ++i) {
        match.Send(match.State->ActivePlayerIndex, new EndTurnCommand());
      }
    }

    /// <summary>
    /// Both effects last 2 turns from turn 1 and lose one at each end of turn: 1 left on turn 2,
    /// then on turn 3 both reach 0, the veil's owner resets to 0 and the terrain to None.
    /// </summary>
    [Fact]
    public void VeilAndTerrainCountDownAndClear() {
      var match = Match.Started(NymoraClass.Ghostra, NymoraClass.Necram);
      // Slot 1 sends this on player 0's turn, so debug commands are expected to apply from either
      // slot.
      match.Send(1, new DebugApplyVeilCommand { X = 5, Y = 5, Turns = 2 });
      match.Send(0, new DebugSpawnTerrainCommand { X = 4, Y = 5, Kind = TerrainKind.Faille, Turns = 2 });
      Assert.Equal((1, 2, 1), (Fog(match, 5, 5)->VeiledByPlayer, Fog(match, 5, 5)->VeiledTurnsLeft, Fog(match, 5, 5)->VeiledAppliedOnTurn));
      Assert.Equal((TerrainKind.Faille, 2, 1), (Tile(match, 4, 5)->Terrain, Tile(match, 4, 5)->TerrainTurnsLeft, Tile(match, 4, 5)->TerrainAppliedOnTurn));

      EndTurns(match, 1);
      Assert.Equal((1, 1), (Fog(match, 5, 5)->VeiledTurnsLeft, Tile(match, 4, 5)->TerrainTurnsLeft));
      EndTurns(match, 1);
      Assert.Equal((0, 0), (Fog(match, 5, 5)->VeiledTurnsLeft, Fog(match, 5, 5)->VeiledByPlayer));
      Assert.Equal((TerrainKind.None, 0), (Tile(match, 4, 5)->Terrain, Tile(match, 4, 5)->TerrainTurnsLeft));
    }

    /// <summary>
    /// Ghostra steps on her own snare at (2, 3) and keeps both her 420 HP and the trap. On turn 2
    /// Necram steps on (7, 6) and goes from 460 to 400, a 60 HP hit; the trap is then removed, and
    /// two more ticks bring no second hit.
    /// </summary>
    [Fact]
    public void ATrapHurtsTheOtherPlayerOnceAndNotItsOwner() {
      var match = Match.Started(NymoraClass.Ghostra, NymoraClass.Necram);
      match.Send(0, new DebugSpawnTrapCommand { X = 7, Y = 6, Kind = TrapKind.Snare });
      match.Send(0, new DebugSpawnTrapCommand { X = 2, Y = 3, Kind = TrapKind.Snare });
      match.Send(0, new MoveCommand { TargetX = 2, TargetY = 3 });
      Assert.Equal(420, match.Combatant(0)->HP);
      Assert.Equal(TrapKind.Snare, Fog(match, 2, 3)->Trap);

      EndTurns(match, 1);
      match.Send(1, new MoveCommand { TargetX = 7, TargetY = 6 });
      match.Tick(2);
      Assert.Equal((400, 2), (match.Combatant(1)->HP, match.Combatant(1)->LastTrapTriggeredOnTurn));
      Assert.Equal(TrapKind.None, Fog(match, 7, 6)->Trap);
    }

    /// <summary>
    /// The pillar at (4, 4) loses 20 of its 30 HP, a second 20 takes it below zero, and after one
    /// more tick both the entity and its tile entry are gone. The one at (5, 5) with ExpiresOnTurn
    /// 3 lasts through turn 2 and is gone on turn 3.
    /// </summary>
    [Fact]
    public void AnObstacleDiesAtZeroHPOrExpiresOnItsTurn() {
      var match = Match.Started(NymoraClass.Ghostra, NymoraClass.Necram);
      match.Send(0, new DebugSpawnObstacleCommand { X = 4, Y = 4, Kind = ObstacleKind.Pillar, HP = 30 });
      match.Send(1, new DebugSpawnObstacleCommand { X = 5, Y = 5, Kind = ObstacleKind.Pillar, HP = 30, ExpiresOnTurn = 3 });
      // Necram stands on (7, 7), so no obstacle is expected there.
      match.Send(1, new DebugSpawnObstacleCommand { X = 7, Y = 7, Kind = ObstacleKind.Pillar, HP = 30 });
      var pillar = ObstacleAt(match, 4, 4);
      var obstacle = match.Frame.Unsafe.GetPointer<Obstacle>(pillar);
      Assert.Equal((ObstacleKind.Pillar, 30, 0), (obstacle->Kind, obstacle->MaxHP, obstacle->OwnerPlayerIndex));
      Assert.Equal(EntityRef.None, ObstacleAt(match, 7, 7));

      match.Send(1, new DebugDamageObstacleCommand { X = 4, Y = 4, Amount = 20 });
      Assert.Equal(10, obstacle->HP);
      match.Send(1, new DebugDamageObstacleCommand { X = 4, Y = 4, Amount = 20 });
      match.Tick();
      Assert.False(match.Frame.Exists(pillar));
      Assert.Equal(EntityRef.None, ObstacleAt(match, 4, 4));

      var expiring = ObstacleAt(match, 5, 5);
      EndTurns(match, 1);
      Assert.True(match.Frame.Exists(expiring));
      EndTurns(match, 1);
      Assert.False(match.Frame.Exists(expiring));
    }

    /// <summary>
    /// Applying venin costs no HP; each holder loses 10 HP a stack once, at the start of its own
    /// turn: Necram's 3 stacks take 460 to 430 on turn 2 and it stays there over five more ticks,
    /// and Ghostra's 1 stack takes 420 to 410 on turn 3.
    /// </summary>
    [Fact]
    public void VeninHurtsOnceAtTheStartOfItsHoldersTurn() {
      var match = Match.Started(NymoraClass.Ghostra, NymoraClass.Necram);
      match.Send(0, new DebugApplyVeninCommand { PlayerIndex = 1, Stacks = 3 });
      match.Send(0, new DebugApplyVeninCommand { PlayerIndex = 0, Stacks = 1 });
      Assert.Equal((460, 420), (match.Combatant(1)->HP, match.Combatant(0)->HP));

      EndTurns(match, 1);
      match.Tick(5);
      Assert.Equal((430, 2), (match.Combatant(1)->HP, match.Combatant(1)->LastVeninTickOnTurn));
      EndTurns(match, 1);
      Assert.Equal(410, match.Combatant(0)->HP);
    }

    /// <summary>
    /// The second EffondrementActive overwrites slot 0 instead of filling slot 1. Status and mark
    /// lose a turn only on Ghostra's turns: two ends of turn (to turn 3) leave 1 each, and two more
    /// (to turn 5) clear both.
    /// </summary>
    [Fact]
    public void AStatusAndAMarkCountDownOnTheHoldersTurns() {
      var match = Match.Started(NymoraClass.Ghostra, NymoraClass.Necram);
      match.Send(1, new DebugApplyStatusCommand { PlayerIndex = 0, Kind = StatusKind.EffondrementActive, Magnitude = 1, Turns = 1 });
      match.Send(1, new DebugApplyStatusCommand { PlayerIndex = 0, Kind = StatusKind.EffondrementActive, Magnitude = 2, Turns = 2 });
      match.Send(1, new DebugApplyMarkCommand { PlayerIndex = 0, Kind = MarkKind.Putrefaction, Turns = 2 });
      var ghostra = match.Combatant(0);
      Assert.True(StatusHelper.Has(ghostra, StatusKind.EffondrementActive));
      Assert.Equal((2, 2, StatusKind.None), (ghostra->Statuses[0].Magnitude, ghostra->Statuses[0].TurnsLeft, ghostra->Statuses[1].Kind));
      Assert.Equal((MarkKind.Putrefaction, 1, 1), (ghostra->CurrentMark, ghostra->MarkOwnerPlayer, ghostra->MarkAppliedOnTurn));

      EndTurns(match, 2);
      Assert.Equal((1, 1), (ghostra->Statuses[0].TurnsLeft, ghostra->MarkTurnsLeft));
      EndTurns(match, 2);
      Assert.False(StatusHelper.Has(ghostra, StatusKind.EffondrementActive));
      Assert.Equal((MarkKind.None, 0), (ghostra->CurrentMark, ghostra->MarkTurnsLeft));
    }

    /// <summary>
    /// The lure for index 1 was asked for on Necram's tile, and swapping with it does nothing.
    /// Swapping with lure 0 trades places, moves the occupant entry to (4, 2) and leaves (2, 2)
    /// empty because a lure occupies no tile; a second swap on turn 1 is refused.
    /// </summary>
    [Fact]
    public void PermutationSwapsWithALureOncePerTurnAndNotOntoAnOccupant() {
      var match = Match.Started(NymoraClass.Ghostra, NymoraClass.Necram);
      match.Send(0, new DebugSpawnDecoyCommand { X = 4, Y = 2, HP = 40 });
      match.Send(0, new DebugSpawnDecoyCommand { X = 7, Y = 7, HP = 40 });
      var ghostra = match.Combatant(0);
      Assert.Equal((DecoyKind.Lure, 4, 40), (ghostra->Decoys[0].Kind, ghostra->Decoys[0].PosX, ghostra->Decoys[0].HP));

      match.Send(0, new PermutationCommand { DecoyIndex = 1 });
      Assert.Equal((2, 2, 0), (ghostra->GridX, ghostra->GridY, ghostra->LastPermutationOnTurn));

      CombatantSystem.Find(match.Frame, 0, out var entity);
      match.Send(0, new PermutationCommand { DecoyIndex = 0 });
      Assert.Equal((4, 2, 2, 2, 1), (ghostra->GridX, ghostra->GridY, ghostra->Decoys[0].PosX, ghostra->Decoys[0].PosY, ghostra->LastPermutationOnTurn));
      Assert.Equal((entity, EntityRef.None), (GridHelpers.GetOccupant(match.Frame, 4, 2), GridHelpers.GetOccupant(match.Frame, 2, 2)));

      match.Send(0, new PermutationCommand { DecoyIndex = 0 });
      Assert.Equal(4, ghostra->GridX);
    }
  }
}
