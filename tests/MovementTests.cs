/*
 * Checks that a move charges PM by path length, turns the combatant to face the way it went and
 * updates the occupant index, and that moves out of reach, off the board, onto a combatant or by
 * the inactive player are dropped.
 */
namespace Quantum.Tests {
  using Xunit;

  public unsafe class MovementTests {
    /// <summary>
    /// From (2, 2) to (2, 5) costs 3 of 4 PM and ends facing SW; one step to (1, 5) costs the last
    /// PM and ends facing NW.
    /// </summary>
    [Fact]
    public void AMoveWithinPMLandsOnTheTile() {
      var match = Match.Started(NymoraClass.Ghostra, NymoraClass.Necram);
      CombatantSystem.Find(match.Frame, 0, out var entity);
      match.Send(0, new MoveCommand { TargetX = 2, TargetY = 5 });

      var ghostra = match.Combatant(0);
      Assert.Equal((2, 5, 1, IsoFacing.SW), (ghostra->GridX, ghostra->GridY, ghostra->PM, ghostra->Facing));
      Assert.Equal(entity, GridHelpers.GetOccupant(match.Frame, 2, 5));
      Assert.Equal(EntityRef.None, GridHelpers.GetOccupant(match.Frame, 2, 2));

      match.Send(0, new MoveCommand { TargetX = 1, TargetY = 5 });
      Assert.Equal((1, IsoFacing.NW), (ghostra->GridX, ghostra->Facing));
    }

    /// <summary>
    /// The pillar blocks the straight two-tile line, so the path goes around it and costs all 4 PM.
    /// </summary>
    [Fact]
    public void AMoveAroundAnObstacleCountsTheDetour() {
      var match = Match.Started(NymoraClass.Ghostra, NymoraClass.Necram);
      match.Send(0, new DebugSpawnObstacleCommand { X = 3, Y = 2, Kind = ObstacleKind.Pillar, HP = 10 });
      match.Send(0, new MoveCommand { TargetX = 4, TargetY = 2 });
      Assert.Equal((4, 2, 0), (match.Combatant(0)->GridX, match.Combatant(0)->GridY, match.Combatant(0)->PM));
    }

    /// <summary>
    /// (2, 7) is 5 tiles away, beyond Ghostra's 4 PM, and (-1, 2) is off the board. Later, with PM
    /// refilled to 4, Ghostra still cannot step onto (5, 6), where Necram stands.
    /// </summary>
    [Fact]
    public void AMoveTooFarOntoAnOccupiedTileOrByTheInactivePlayerChangesNothing() {
      var match = Match.Started(NymoraClass.Ghostra, NymoraClass.Necram);
      match.Send(0, new MoveCommand { TargetX = 2, TargetY = 7 });
      match.Send(0, new MoveCommand { TargetX = -1, TargetY = 2 });
      match.Send(1, new MoveCommand { TargetX = 7, TargetY = 6 });
      Assert.Equal((2, 2, 4), (match.Combatant(0)->GridX, match.Combatant(0)->GridY, match.Combatant(0)->PM));
      Assert.Equal((7, 7, 3), (match.Combatant(1)->GridX, match.Combatant(1)->GridY, match.Combatant(1)->PM));

      match.Send(0, new MoveCommand { TargetX = 4, TargetY = 4 });
      match.Send(0, new EndTurnCommand());
      match.Send(1, new MoveCommand { TargetX = 5, TargetY = 6 });
      match.Send(1, new EndTurnCommand());
      match.Send(0, new MoveCommand { TargetX = 5, TargetY = 6 });
      Assert.Equal((4, 4, 4), (match.Combatant(0)->GridX, match.Combatant(0)->GridY, match.Combatant(0)->PM));
    }
  }
}
