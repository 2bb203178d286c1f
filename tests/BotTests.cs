/*
 * Checks the bot that plays slot 1 in a bot match: it plays its whole turn and hands it back
 * within one tick of player 0 ending a turn, while outside a bot match slot 1 keeps the turn until
 * it ends it.
 */
namespace Quantum.Tests {
  using Xunit;

  public unsafe class BotTests {
    [Fact]
    public void TheBotClosesInHitsWhenInRangeAndHandsTheTurnBack() {
      var match = Match.Started(NymoraClass.Soulrender, NymoraClass.Ghostra, new RuntimeConfig { IsBotMatch = true });
      match.Send(0, new EndTurnCommand());
      match.Tick();
      var bot = match.Combatant(1);
      Assert.Equal((0, 3, 6, 0), (match.State->ActivePlayerIndex, match.State->TurnNumber, GridHelpers.Distance(bot->GridX, bot->GridY, 2, 2), bot->PM));
      Assert.Equal(500, match.Combatant(0)->HP);

      match.Send(0, new EndTurnCommand());
      match.Tick();
      Assert.Equal((0, 5, 2), (match.State->ActivePlayerIndex, match.State->TurnNumber, GridHelpers.Distance(bot->GridX, bot->GridY, 2, 2)));
      Assert.Equal(500 - 50, match.Combatant(0)->HP);
      Assert.Equal((SpellId.DagueLancee, 3), (bot->LastCastSpellId, bot->PA));
    }

    [Fact]
    public void ThePassiveBotOnlyHandsTheTurnBack() {
      var match = Match.Started(NymoraClass.Soulrender, NymoraClass.Ghostra, new RuntimeConfig { IsBotMatch = true, TutorialPassiveBot = true });
      match.Send(0, new EndTurnCommand());
      match.Tick();
      Assert.Equal((0, 3), (match.State->ActivePlayerIndex, match.State->TurnNumber));
      Assert.Equal((7, 7, 4, 0), (match.Combatant(1)->GridX, match.Combatant(1)->GridY, match.Combatant(1)->PM, match.Combatant(1)->LastCastSequence));
    }

    [Fact]
    public void OutsideABotMatchSlotOneWaitsForItsCommands() {
      var match = Match.Started(NymoraClass.Soulrender, NymoraClass.Ghostra);
      match.Send(0, new EndTurnCommand());
      match.Tick(5);
      Assert.Equal((1, 2), (match.State->ActivePlayerIndex, match.State->TurnNumber));
      Assert.Equal((7, 7), (match.Combatant(1)->GridX, match.Combatant(1)->GridY));
    }
  }
}
