/*
 * Checks the SDK plumbing the game relies on: callback order, callbacks raised by server messages,
 * recording and replaying a match with checksum checks, frame dumps passed between games,
 * spectator start, equal results from both task runners, the runtime config dump and building an
 * entity from prototypes. Most tests use Match; the replay and spectator tests build
 * SessionContainers directly from saved data.
 */
namespace Quantum.Tests {
  using System;
  using System.Collections.Generic;
  using System.IO;
  using System.Threading;
  using Photon.Deterministic;
  using Quantum.Profiling;
  using Xunit;

  public unsafe class SdkTests {
    [Fact]
    public void CallbacksArriveInOrderForAShortLocalGame() {
      var callbacks = new CallbackDispatcher();
      var log = new List<String>();
      // Logs each callback by its type name with the Callback prefix cut off, so CallbackGameInit
      // is logged as GameInit.
      void On<T>() where T : QuantumGame.CallbackBase => callbacks.Subscribe<T>(c => log.Add(typeof(T).Name.Substring("Callback".Length)));
      On<CallbackGameInit>(); On<CallbackGameStarted>(); On<CallbackPollInput>(); On<CallbackInputConfirmed>();
      On<CallbackSimulateFinished>(); On<CallbackEventConfirmed>(); On<CallbackUpdateView>(); On<CallbackChecksumComputed>();
      On<CallbackLocalPlayerAddConfirmed>(); On<CallbackLocalPlayerAddFailed>(); On<CallbackLocalPlayerRemoveConfirmed>();
      On<CallbackLocalPlayerRemoveFailed>(); On<CallbackGameDestroyed>();
      var messages = new List<String>();
      callbacks.Subscribe<CallbackLocalPlayerAddFailed>(c => messages.Add(c.Message));
      var checksumFrames = new List<Int32>();
      callbacks.Subscribe<CallbackChecksumComputed>(c => checksumFrames.Add(c.Frame));

      // GameInit and GameStarted are both raised inside the constructor's Container.Start, before
      // any player is added.
      var match = new Match(callbacks: callbacks);
      Assert.Equal(new[] { "GameInit", "GameStarted" }, log);

      log.Clear();
      match.Add(0, NymoraClass.Ghostra);
      match.Add(0, NymoraClass.Ghostra);
      match.Add(2, NymoraClass.Ghostra);
      match.Add(1, NymoraClass.Necram);
      // Only slots 0 and 1 exist: adding slot 0 twice fails as taken and slot 2 fails as out of
      // range, and the failures do not stop slot 1 from being added.
      Assert.Equal(new[] { "LocalPlayerAddConfirmed", "LocalPlayerAddFailed", "LocalPlayerAddFailed", "LocalPlayerAddConfirmed" }, log);
      Assert.Contains("taken", messages[0]);
      Assert.Contains("out of range", messages[1]);

      log.Clear();
      match.Tick();
      // Each tick polls and confirms input once per player before simulating, then updates the
      // view.
      Assert.Equal(new[] { "PollInput", "PollInput", "InputConfirmed", "InputConfirmed", "SimulateFinished", "UpdateView" }, log);

      log.Clear();
      match.Send(1, new ForfeitCommand());
      // The forfeit raises a game result event, which adds EventConfirmed between the simulation
      // and the view update.
      Assert.Equal(new[] { "PollInput", "PollInput", "InputConfirmed", "InputConfirmed", "SimulateFinished", "EventConfirmed", "UpdateView" }, log);

      match.Tick(120);
      // Checksums come every 60 frames: 122 frames have run by now, giving frames 60 and 120.
      Assert.Equal(new[] { 60, 120 }, checksumFrames);

      log.Clear();
      match.Game.RemovePlayer(1);
      match.Game.RemovePlayer(1);
      match.Container.Destroy();
      Assert.Equal(new[] { "LocalPlayerRemoveConfirmed", "LocalPlayerRemoveFailed", "GameDestroyed" }, log);
    }

    [Fact]
    public void ServerMessagesArePublishedAsCallbacks() {
      var match = new Match();
      var log = new List<String>();
      match.Callbacks.Subscribe<CallbackChecksumError>(c => log.Add($"ChecksumError {c.FrameCount} {c.GetFrame(0).Number}"));
      match.Callbacks.Subscribe<CallbackPluginDisconnect>(c => log.Add($"PluginDisconnect {c.Reason}"));
      match.Callbacks.Subscribe<CallbackGameResynced>(c => log.Add("GameResynced"));
      match.Callbacks.Subscribe<CallbackGameStarted>(c => log.Add($"GameStarted {c.IsResync}"));
      match.Callbacks.Subscribe<CallbackEventCanceled>(c => log.Add($"EventCanceled {c.EventKey.Tick}"));
      match.Callbacks.Subscribe<CallbackTaskProfilerReportGenerated>(c => log.Add($"Report {c.Report != null}"));
      match.Tick(4);

      // These handlers are called as the network layer would call them; each publishes a matching
      // callback with the frame passed in (number 4 after four ticks) or the reason or key passed
      // through.
      match.Game.OnChecksumError(new DeterministicTickChecksumError(), new DeterministicFrame[] { match.Frame });
      match.Game.OnPluginDisconnect("bye");
      // A resync is published twice, as GameResynced and then as GameStarted with IsResync set.
      match.Game.OnGameResync();
      match.Game.OnEventCanceled(new EventKey { Tick = 3 });
      match.Game.OnTaskProfilerReport(new ProfilerContextData());
      Assert.Equal(new[] { "ChecksumError 1 4", "PluginDisconnect bye", "GameResynced", "GameStarted True", "EventCanceled 3", "Report True" }, log);
    }

    /// <summary>
    /// Rebuilds a game from the replay alone, feeds it the recorded input up to LastTick and checks
    /// each recorded checksum. Mismatches are reported on standard error, which is captured here
    /// and restored in finally; the loop runs five ticks past LastTick so every recorded frame is
    /// simulated.
    /// </summary>
    static String ReplayErrors(QuantumReplayFile replay, ChecksumFile checksums, out Frame frame) {
      var container = new SessionContainer(replay);
      container.StartReplay(new QuantumGame.StartParameters { AssetSerializer = new QuantumJsonSerializer() }, new BitStreamReplayInputProvider(new BitStream(replay.InputHistory), replay.LastTick));
      container.QuantumGame.StartVerifyingChecksums(checksums);
      var errors = new StringWriter();
      var previous = Console.Error;
      Console.SetError(errors);
      try {
        container.Service();
        for (var i = 0; i < replay.LastTick + 5; ++i) {
          container.Service();
        }
      } finally {
        Console.SetError(previous);
      }
      frame = container.QuantumGame.Frames.Verified;
      return errors.ToString();
    }

    /// <summary>
    /// LastTick 133 is the 10 + 3 + 120 ticks run, since Add itself runs none. The replay must end
    /// on the same frame with the same checksum, and flipping the lowest bit of frame 120's
    /// checksum must be reported for that frame.
    /// </summary>
    [Fact]
    public void ARecordedMatchReplaysFromItsSavedFilesWithTheChecksumsVerified() {
      var match = new Match(new RuntimeConfig { Seed = 3, TutorialFreezeTimer = true });
      match.Game.StartRecordingInput();
      match.Game.StartRecordingChecksums();
      match.Add(0, NymoraClass.Ghostra);
      match.Add(1, NymoraClass.Soulrender);
      match.Tick(10);
      match.Send(0, new MoveCommand { TargetX = 5, TargetY = 3 });
      match.Send(0, new CastSpellCommand { Spell = SpellId.Leurre, TargetX = 6, TargetY = 4 });
      match.Send(0, new EndTurnCommand());
      match.Tick(120);

      var serializer = new QuantumJsonSerializer();
      var replayBytes = serializer.SerializeReplay(match.Game.GetRecordedReplay());
      var checksumBytes = serializer.SerializeChecksum(match.Game.RecordedChecksums.Clone());
      var replay = serializer.DeserializeReplay(replayBytes);
      var checksums = serializer.DeserializeChecksum(checksumBytes);
      Assert.Equal((133, 3, true), (replay.LastTick, replay.RuntimeConfig.Seed, replay.RuntimeConfig.TutorialFreezeTimer));
      Assert.Equal(new[] { 60, 120 }, Array.ConvertAll(checksums.Checksums, c => c.Frame));

      Assert.DoesNotContain("mismatch", ReplayErrors(replay, checksums, out var frame));
      Assert.Equal(match.Frame.Number, frame.Number);
      Assert.Equal(match.Frame.CalculateChecksum(), frame.CalculateChecksum());

      checksums.Checksums[1].ChecksumAsLong ^= 1;
      Assert.Contains("Checksum mismatch in frame 120", ReplayErrors(replay, checksums, out _));
    }

    /// <summary>
    /// The receiver gets the sender's serialized frame and extra dump data as if actor 1 had
    /// reported a checksum error. Because SendAssetDBChecksums is set, the dump carries one
    /// checksum per asset, guids 1 then 2 from Match.Parameters, with different values. The
    /// receiver's own frame must stay untouched.
    /// </summary>
    [Fact]
    public void AFrameDumpFromOneGameReadsBackInAnother() {
      var sender = Match.Started(NymoraClass.Ghostra, NymoraClass.Necram, new RuntimeConfig { Seed = 7 });
      sender.Send(0, new MoveCommand { TargetX = 2, TargetY = 5 });
      var receiver = Match.Started(NymoraClass.Soulrender, NymoraClass.Ghostra);
      var receiverChecksum = receiver.Frame.CalculateChecksum();

      String seen = null;
      receiver.Callbacks.Subscribe<CallbackChecksumErrorFrameDump>(c => {
        var ghostra = CombatantSystem.Find(c.Frame, 0, out _);
        var assets = c.Context.AssetDBChecksums;
        seen = $"{c.ActorId} {c.Frame.Number} {ghostra->Class} {ghostra->GridY} {c.RuntimeConfig.Seed} {c.Context.SimulationConfig != null} {c.FrameDump.Contains("GridY=5")} {assets[0].Item0},{assets[1].Item0} {assets[0].Item1 != assets[1].Item1}";
      });
      sender.Game.Configurations.Simulation.ChecksumErrorDumpOptions = SimulationConfigChecksumErrorDumpOptions.SendAssetDBChecksums;
      var frame = sender.Frame;
      receiver.Game.OnChecksumErrorFrameDump(1, frame.Number, sender.Game.Session.SessionConfig, sender.Game.Session.RuntimeConfig, frame.Serialize(), sender.Game.GetExtraErrorFrameDumpData(frame));

      Assert.Equal($"1 {frame.Number} Ghostra 5 7 True True 1,2 True", seen);
      Assert.Equal(receiverChecksum, receiver.Frame.CalculateChecksum());
      Assert.Equal(NymoraClass.Soulrender, receiver.Combatant(0)->Class);
    }

    /// <summary>
    /// After one Service the spectator holds a frame with the source's checksum; with no server it
    /// reports itself paused, and HasGameStartTimedOut turns true only once the 1000 ms timeout has
    /// passed, hence the 1100 ms sleep.
    /// </summary>
    [Fact]
    public void ASpectatorStartsFromTheFrameDataAndTimesOutWithNoServer() {
      var source = Match.Started(NymoraClass.Ghostra, NymoraClass.Necram);
      source.Send(0, new MoveCommand { TargetX = 3, TargetY = 2 });
      var container = new SessionContainer(new DeterministicSessionConfig(), new RuntimeConfig());
      container.GameStartTimeoutInMiliseconds = 1000;
      container.StartSpectator(source.Parameters(), null, source.Frame.Serialize(), source.Frame.Number);
      container.Service();

      var frame = container.QuantumGame.Frames.Verified;
      Assert.Equal(source.Frame.CalculateChecksum(), frame.CalculateChecksum());
      Assert.True(container.Session.IsPaused);
      Assert.False(container.HasGameStartTimedOut);
      Thread.Sleep(1100);
      Assert.True(container.HasGameStartTimedOut);
    }

    /// <summary>
    /// Plays a fixed sequence of joins, commands and 30 idle ticks on the given task runner and
    /// returns the final checksum, so two runs can be compared.
    /// </summary>
    static UInt64 Play(IDeterministicPlatformTaskRunner taskRunner) {
      var match = new Match(taskRunner: taskRunner);
      match.Add(0, NymoraClass.Necram);
      match.Add(1, NymoraClass.Ghostra);
      match.Tick();
      match.Send(0, new MoveCommand { TargetX = 4, TargetY = 3 });
      match.Send(0, new EndTurnCommand());
      match.Tick(30);
      return match.Frame.CalculateChecksum();
    }

    /// <summary>
    /// Equal checksums mean the simulation reaches the same state whichever task runner schedules
    /// it.
    /// </summary>
    [Fact]
    public void BothTaskRunnersRunAGameToTheSameState() {
      Assert.Equal(Play(new DotNetTaskRunner()), Play(new InactiveTaskRunner()));
    }

    /// <summary>
    /// Map is printed through AssetRef's ToString, giving AssetRef&lt;Map&gt;(9), and
    /// SimulationConfig.Guid is listed even though it was never set.
    /// </summary>
    [Fact]
    public void RuntimeConfigDumpListsSeedMapAndSimulationConfig() {
      var dump = new RuntimeConfig { Seed = 42, Map = new AssetRef<Map> { Id = new AssetGuid(9) } }.Dump();
      Assert.Contains("Seed: 42", dump);
      Assert.Contains("Map.Guid: AssetRef<Map>(9)", dump);
      Assert.Contains("SimulationConfig.Guid:", dump);
    }

    /// <summary>
    /// Frame.Create puts every component prototype in the list on one new entity, so the
    /// GridSingleton is read back from the combatant's entity. Fixed-size arrays are copied entry
    /// by entry, and only the entries set here are checked.
    /// </summary>
    [Fact]
    public void AnEntityFromAPrototypeGetsItsComponents() {
      var match = new Match();
      match.Tick();
      var combatant = new Prototypes.CombatantPrototype { PlayerIndex = 1, Class = NymoraClass.Necram, HP = 12, VeninStacks = 3 };
      combatant.Statuses[1] = new Prototypes.StatusPrototype { Kind = StatusKind.EffondrementActive, TurnsLeft = 2 };
      combatant.Decoys[2] = new Prototypes.DecoySlotPrototype { Kind = DecoyKind.Lure, PosX = 4 };
      combatant.CastsThisTurnLog[0] = SpellId.Venin;
      combatant.SpellCooldownLastTurn[5] = 6;
      var grid = new Prototypes.GridSingletonPrototype { Width = 3 };
      grid.Tiles[4] = new Prototypes.TilePrototype { Walkable = 1, Terrain = TerrainKind.Faille };

      var entity = match.Frame.Create(new EntityPrototype { Components = new ComponentPrototype[] { combatant, grid } });
      var c = match.Frame.Unsafe.GetPointer<Combatant>(entity);
      Assert.Equal((1, NymoraClass.Necram, 12, 3), (c->PlayerIndex, c->Class, c->HP, c->VeninStacks));
      Assert.Equal((StatusKind.EffondrementActive, 2, DecoyKind.Lure, 4), (c->Statuses[1].Kind, c->Statuses[1].TurnsLeft, c->Decoys[2].Kind, c->Decoys[2].PosX));
      Assert.Equal((SpellId.Venin, 6), (c->CastsThisTurnLog[0], c->SpellCooldownLastTurn[5]));
      var tiles = match.Frame.Unsafe.GetPointer<GridSingleton>(entity);
      Assert.Equal((3, TerrainKind.Faille), (tiles->Width, tiles->Tiles[4].Terrain));
    }
  }
}
