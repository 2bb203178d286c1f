namespace Quantum {
  /// <summary>
  /// The bot plays slot 1 in a bot match: it closes in on its enemy, casts what it can on the
  /// enemy's tile and ends its turn, through the code of the commands. The passive tutorial bot
  /// only ends its turn.
  /// </summary>
  public unsafe class AISystem : SystemMainThread {
    public const int BotPlayerIndex = 1;

    public override void Update(Frame f) {
      var state = f.Unsafe.GetPointerSingleton<CombatState>();
      if (state->IsBotMatch == 0 || state->CurrentPhase != CombatPhase.InCombat || state->ActivePlayerIndex != BotPlayerIndex) {
        return;
      }

      if (!f.RuntimeConfig.TutorialPassiveBot) {
        var bot = CombatantSystem.Find(f, BotPlayerIndex, out var entity);
        var enemy = CombatantSystem.Find(f, 1 - BotPlayerIndex, out _);
        var grid = f.Unsafe.GetPointerSingleton<GridSingleton>();

        // the reachable tile nearest to the enemy; the current one wins a tie
        var lengths = GridHelpers.PathLengths(f, bot->GridX, bot->GridY);
        int bestX = bot->GridX, bestY = bot->GridY;
        var best = GridHelpers.Distance(bestX, bestY, enemy->GridX, enemy->GridY);
        for (var i = 0; i < lengths.Length; ++i) {
          int x = i % grid->Width, y = i / grid->Width;
          if (lengths[i] > 0 && lengths[i] <= bot->PM && GridHelpers.Distance(x, y, enemy->GridX, enemy->GridY) < best) {
            best = GridHelpers.Distance(x, y, enemy->GridX, enemy->GridY);
            bestX = x;
            bestY = y;
          }
        }
        MovementSystem.TryMove(f, entity, bot, bestX, bestY);

        foreach (var spell in f.GetPlayerData(BotPlayerIndex).SpellIdValues) {
          SpellSystem.TryCast(f, bot, (SpellId)spell, enemy->GridX, enemy->GridY);
        }
      }
      TurnSystem.EndTurn(f);
    }
  }
}
