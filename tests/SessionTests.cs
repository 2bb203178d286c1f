/*
 * Checks the Match harness at session level. Ticking advances the frame number once per tick and
 * leaves a two-player game waiting with full HP. A serialized frame, deserialized after a later
 * command, restores the checksum and every component the test reads.
 */
namespace Quantum.Tests {
  using Xunit;

  public unsafe class SessionTests {
    [Fact]
    public void LocalGameAdvancesOneFramePerTickAndRunsTheSystems() {
      var match = new Match();
      Assert.Equal(0, match.Frame.Number);
      match.Add(0, NymoraClass.Ghostra);
      match.Tick(3);
      Assert.Equal(3, match.Frame.Number);
      Assert.Equal(CombatPhase.WaitingForPlayers, match.State->CurrentPhase);
      Assert.Equal(420, match.Combatant(0)->HP);
    }

    [Fact]
    public void FrameSerializeThenDeserializeGivesBackTheSameComponents() {
      var match = Match.Started(NymoraClass.Ghostra, NymoraClass.Necram);
      match.Send(0, new MoveCommand { TargetX = 3, TargetY = 4 });
      var data = match.Frame.Serialize();
      var checksum = match.Frame.CalculateChecksum();

      // Ending the turn must change the checksum, or the restore check below would pass without
      // proving anything.
      match.Send(0, new EndTurnCommand());
      Assert.NotEqual(checksum, match.Frame.CalculateChecksum());

      match.Frame.Deserialize(data);
      Assert.Equal(checksum, match.Frame.CalculateChecksum());
      Assert.Equal(3, match.Combatant(0)->GridX);
      Assert.Equal(4, match.Combatant(0)->GridY);
      // An active index of 0 shows the end of turn was rolled back along with the grid position.
      Assert.Equal(0, match.State->ActivePlayerIndex);
      Assert.Equal(NymoraClass.Necram, match.Frame.GetPlayerData(1).ClassId);
    }
  }
}
