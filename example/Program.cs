/*
 * Runs a two-player match from the command line, or replays a recorded one. Main builds the start
 * parameters, which Replay reuses, and starts a local session with both players. It then reads
 * standard input one line at a time. Each line becomes a command through Parse and is sent as the
 * active player unless it names one, or it is a wait. The session then advances a number of ticks,
 * and Print shows the verified frame. When input ends, the recording is saved if --record was
 * given.
 */
namespace Quantum.Example {
  using System;
  using System.IO;
  using System.Linq;
  using System.Text;
  using Photon.Deterministic;

  /// <summary>
  /// A console host: starts a local match, reads one command a line for the player whose turn it is,
  /// runs the game on and prints its state.
  /// </summary>
  public static unsafe class Program {
    const String Usage = "usage: CLASS0 CLASS1 [--bot] [--passive] [--freeze] [--record FILE] | --replay FILE";

    public static int Main(String[] args) {
      var options = args.ToList();
      // Gives the word after the first occurrence of name, or null when name is absent or is the
      // last argument.
      String Option(String name) {
        var i = options.IndexOf(name);
        return i >= 0 && i + 1 < options.Count ? options[i + 1] : null;
      }
      var parameters = new QuantumGame.StartParameters { AssetSerializer = new QuantumJsonSerializer(), CallbackDispatcher = new CallbackDispatcher(), EventDispatcher = new EventDispatcher() };
      // --replay is checked before anything else, so the class names and other flags are ignored
      // in a replay.
      if (Option("--replay") is String replayPath) {
        return Replay(parameters, replayPath);
      }
      // Any argument naming a class counts, compared without case, and argument order decides the
      // slots. Parse cannot throw here, because the filter already checked each word.
      var classes = options.Where(o => System.Enum.TryParse<NymoraClass>(o, true, out var c) && c != NymoraClass.None).Select(Parse<NymoraClass>).ToArray();
      // Exit code 2 means the count of class names was not two. One name, or three, both stop
      // here.
      if (classes.Length != 2) {
        Console.Error.WriteLine(Usage);
        return 2;
      }

      // --passive also makes the match a bot match, so the passive flag never applies without a
      // bot.
      var config = new RuntimeConfig { IsBotMatch = options.Contains("--bot") || options.Contains("--passive"), TutorialPassiveBot = options.Contains("--passive"), TutorialFreezeTimer = options.Contains("--freeze") };
      var container = new SessionContainer(new DeterministicSessionConfig(), config);
      ((EventDispatcher)parameters.EventDispatcher).Subscribe<EventGameResult>(e => Console.WriteLine($"Game result at frame {e.GameResult.Frame}"));
      container.Start(parameters, new DeterministicSessionArgs { Mode = DeterministicGameMode.Local });
      var game = container.QuantumGame;
      game.StartRecordingInput();
      game.StartRecordingChecksums();
      for (var slot = 0; slot < 2; ++slot) {
        // Each player gets the ids of every SpellTable entry of its own class.
        game.AddPlayer(slot, new RuntimePlayer { ClassId = classes[slot], SpellIdValues = SpellTable.All.Where(s => s.Class == classes[slot]).Select(s => (int)s.Id).ToArray() });
      }
      // One tick runs before the first print, so the players added above reach the frame.
      container.Service();
      Print(game.Frames.Verified);

      String line;
      while ((line = Console.ReadLine()) != null) {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) {
          continue;
        }
        // The active player is read from the verified frame before the command is sent, and it is
        // the default sender.
        var state = game.Frames.Verified.Unsafe.GetPointerSingleton<CombatState>();
        // A command is followed by two ticks. 'wait N' runs N ticks and sends nothing, so 'wait 0'
        // only prints the board again.
        var ticks = 2;
        try {
          if (words[0] == "wait") {
            ticks = Int32.Parse(words[1]);
          } else {
            var command = Parse(words, out var player);
            // Only forfeit sets player. For example, 'forfeit 1' is sent as slot 1 whoever is
            // active.
            game.SendCommand(player ?? state->ActivePlayerIndex, command);
          }
        } catch (Exception e) when (e is FormatException || e is OverflowException || e is IndexOutOfRangeException || e is ArgumentException) {
          Console.WriteLine($"Cannot read '{line}': {e.Message}");
          continue;
        }
        for (var i = 0; i < ticks; ++i) {
          container.Service();
        }
        Print(game.Frames.Verified);
      }

      // The files are written only after standard input ends. The checksums go to FILE.checksums,
      // which is the path Replay reads.
      if (Option("--record") is String recordPath) {
        File.WriteAllBytes(recordPath, game.AssetSerializer.SerializeReplay(game.GetRecordedReplay()));
        File.WriteAllBytes(recordPath + ".checksums", game.AssetSerializer.SerializeChecksum(game.RecordedChecksums.Clone()));
        Console.WriteLine($"Saved {recordPath} and {recordPath}.checksums");
      }
      container.Destroy();
      return 0;
    }

    /// <summary>
    /// Needs both FILE and FILE.checksums. It steps until the verified frame reaches the replay's
    /// last tick, prints that frame once, and returns 0.
    /// </summary>
    static int Replay(QuantumGame.StartParameters parameters, String path) {
      var replay = parameters.AssetSerializer.DeserializeReplay(File.ReadAllBytes(path));
      var container = new SessionContainer(replay);
      container.StartReplay(parameters, new BitStreamReplayInputProvider(new BitStream(replay.InputHistory), replay.LastTick));
      container.QuantumGame.StartVerifyingChecksums(parameters.AssetSerializer.DeserializeChecksum(File.ReadAllBytes(path + ".checksums")));
      while (container.QuantumGame.Frames.Verified.Number < replay.LastTick) {
        container.Service();
      }
      Print(container.QuantumGame.Frames.Verified);
      return 0;
    }

    /// <summary>
    /// Enum.TryParse also accepts a number, even one that names no member, so 'cast 99 0 0' passes
    /// SpellId 99 on.
    /// </summary>
    static T Parse<T>(String word) where T : struct, System.Enum {
      return System.Enum.TryParse<T>(word, true, out var value) ? value : throw new FormatException($"no {typeof(T).Name} '{word}'");
    }

    /// <summary>A command from its words; the forfeit names its player.</summary>
    static DeterministicCommand Parse(String[] w, out int? player) {
      // A missing word throws IndexOutOfRangeException, and a non-number throws FormatException.
      // Main catches both.
      int I(int index) => Int32.Parse(w[index]);
      player = null;
      switch (w[0]) {
        case "move": return new MoveCommand { TargetX = I(1), TargetY = I(2) };
        case "cast": return new CastSpellCommand { Spell = Parse<SpellId>(w[1]), TargetX = I(2), TargetY = I(3) };
        case "end": return new EndTurnCommand();
        case "forfeit": player = I(1); return new ForfeitCommand();
        case "permute": return new PermutationCommand { DecoyIndex = I(1) };
        case "veil": return new DebugApplyVeilCommand { X = I(1), Y = I(2), Turns = I(3) };
        // The words are x, y, kind, HP and the expiry turn, as in 'obstacle 3 4 Kind 50 7'.
        case "obstacle": return new DebugSpawnObstacleCommand { X = I(1), Y = I(2), Kind = Parse<ObstacleKind>(w[3]), HP = I(4), ExpiresOnTurn = I(5) };
        case "damage": return new DebugDamageObstacleCommand { X = I(1), Y = I(2), Amount = I(3) };
        case "venin": return new DebugApplyVeninCommand { PlayerIndex = I(1), Stacks = I(2) };
        case "decoy": return new DebugSpawnDecoyCommand { X = I(1), Y = I(2), HP = I(3) };
        case "status": return new DebugApplyStatusCommand { PlayerIndex = I(1), Kind = Parse<StatusKind>(w[2]), Magnitude = I(3), Turns = I(4) };
        case "terrain": return new DebugSpawnTerrainCommand { X = I(1), Y = I(2), Kind = Parse<TerrainKind>(w[3]), Turns = I(4) };
        case "trap": return new DebugSpawnTrapCommand { X = I(1), Y = I(2), Kind = Parse<TrapKind>(w[3]) };
        case "mark": return new DebugApplyMarkCommand { PlayerIndex = I(1), Kind = Parse<MarkKind>(w[2]), Turns = I(3) };
        default: throw new FormatException("unknown command");
      }
    }

    /// <summary>The turn, both combatants and the board (0/1 combatants, l lure, # obstacle, ^ trap, % terrain, ~ veil).</summary>
    static void Print(Frame f) {
      var state = f.Unsafe.GetPointerSingleton<CombatState>();
      var grid = f.Unsafe.GetPointerSingleton<GridSingleton>();
      var fog = f.Unsafe.GetPointerSingleton<FogSingleton>();
      var obstacles = f.Unsafe.GetPointerSingleton<ObstacleSingleton>();
      var text = new StringBuilder();
      text.AppendLine($"Frame {f.Number}: {state->CurrentPhase}, turn {state->TurnNumber}, player {state->ActivePlayerIndex} to play, timer {state->TurnTimerTicks}");
      // The rows are indexed by y and the columns by x, so board[y][x] is the tile at (x, y).
      var board = Enumerable.Range(0, grid->Height).Select(y => Enumerable.Range(0, grid->Width).Select(x => {
        var i = GridHelpers.Index(grid, x, y);
        // Earlier tests win on a shared tile: an obstacle hides a trap, a trap hides terrain, and
        // terrain hides a veil.
        return f.Exists(obstacles->Tiles[i].Obstacle) ? '#' : fog->Tiles[i].Trap != TrapKind.None ? '^' : grid->Tiles[i].Terrain != TerrainKind.None ? '%' : fog->Tiles[i].VeiledTurnsLeft > 0 ? '~' : '.';
      }).ToArray()).ToArray();

      for (var player = 0; player < 2; ++player) {
        var c = CombatantSystem.Find(f, player, out _);
        // A player with no combatant is left out of both the text and the board.
        if (c == null) {
          continue;
        }
        var statuses = String.Join(" ", Enumerable.Range(0, c->Statuses.Length).Where(i => c->Statuses[i].Kind != StatusKind.None).Select(i => $"{c->Statuses[i].Kind}({c->Statuses[i].TurnsLeft})"));
        var lures = String.Join(" ", Enumerable.Range(0, c->Decoys.Length).Where(i => c->Decoys[i].Kind != DecoyKind.None).Select(i => $"{i}:({c->Decoys[i].PosX},{c->Decoys[i].PosY}) {c->Decoys[i].HP} HP"));
        text.AppendLine($"P{player} {c->Class} HP {c->HP}/{c->MaxHP} PA {c->PA} PM {c->PM} at ({c->GridX},{c->GridY}) facing {c->Facing}; statuses [{statuses}] mark {c->CurrentMark}({c->MarkTurnsLeft}) venin {c->VeninStacks} lures [{lures}]");
        for (var i = 0; i < c->Decoys.Length; ++i) {
          if (c->Decoys[i].Kind != DecoyKind.None) {
            // Lures are drawn before their owner, so a combatant on the same tile shows its digit.
            board[c->Decoys[i].PosY][c->Decoys[i].PosX] = 'l';
          }
        }
        // Player 1 is drawn after player 0 and wins a shared tile.
        board[c->GridY][c->GridX] = (char)('0' + player);
      }
      // The header labels columns 0 to 9.
      text.AppendLine("   0123456789");
      for (var y = 0; y < board.Length; ++y) {
        // The row number is right-aligned in two characters, so the rows line up under the header.
        text.AppendLine($"{y,2} {new String(board[y])}");
      }
      // The winner line appears only once the phase is Ended.
      if (state->CurrentPhase == CombatPhase.Ended) {
        text.AppendLine($"Player {state->WinnerPlayerIndex} wins");
      }
      Console.Write(text);
    }
  }
}
