/*
 * Runs the deterministic session's callbacks for one game. OnGameStart decodes the runtime config,
 * builds the verified frame, the systems and the command factories, then either loads a snapshot
 * or runs each system's OnInit. On each tick, OnSimulate advances the frame number, writes every
 * slot's input, decodes commands by factory index, schedules the systems in order and then
 * disposes of the commands. OnSimulateFinished records the input, publishes the confirmation
 * callbacks and the drained events, and computes checksums at the configured interval. SendCommand
 * and OnSimulate share one wire format: the factory index first, then the command's own fields.
 */
namespace Quantum {
  using System;
  using System.IO;
  using System.Linq;
  using Photon.Deterministic;
  using Quantum.Profiling;

  public enum CallbackId {
    PollInput = 0,
    GameInit = 1,
    GameStarted = 2,
    GameResynced = 3,
    GameDestroyed = 4,
    UpdateView = 5,
    SimulateFinished = 6,
    EventCanceled = 7,
    EventConfirmed = 8,
    ChecksumError = 9,
    ChecksumErrorFrameDump = 10,
    InputConfirmed = 11,
    ChecksumComputed = 12,
    PluginDisconnect = 13,
    LocalPlayerAddConfirmed = 14,
    LocalPlayerRemoveFailed = 15,
    LocalPlayerRemoveConfirmed = 16,
    LocalPlayerAddFailed = 17,
    TaskProfilerReportGenerated = 18,
  }

  /// <summary>
  /// The game that the session runs: it creates the frame, the systems and the command factories,
  /// applies each tick's input, runs the systems and publishes the callbacks and events.
  /// </summary>
  public unsafe class QuantumGame : IDeterministicGame {
    /// <summary>
    /// Narrows the base callback's Game to this type with a cast, so that handlers can reach the
    /// frames and configurations directly.
    /// </summary>
    public abstract class CallbackBase : Quantum.CallbackBase {
      protected CallbackBase(Int32 id, QuantumGame game) : base(id, game) { }

      public new QuantumGame Game => (QuantumGame)base.Game;
    }

    /// <summary>
    /// Every member may be left null. A null dispatcher silently drops callbacks or events, and a
    /// null ResourceManager is replaced by ResourceManagerStatic in OnGameStart.
    /// </summary>
    public class StartParameters {
      public IResourceManager ResourceManager;
      public IAssetSerializer AssetSerializer;
      public ICallbackDispatcher CallbackDispatcher;
      public IEventDispatcher EventDispatcher;
      public Int32 GameFlags;
    }

    public class ConfigurationsContainer {
      public RuntimeConfig Runtime;
      public SimulationConfig Simulation = new SimulationConfig();
    }

    public class FramesContainer {
      public Frame Verified;
    }

    readonly StartParameters _parameters;
    SystemBase[] _systems;
    IDeterministicCommandFactory[] _commandFactories;
    /// <summary>
    /// Stays null until StartVerifyingChecksums is called; OnSimulateFinished skips verification
    /// while it is null.
    /// </summary>
    ChecksumFile _checksumsToVerify;

    public QuantumGame(StartParameters parameters) {
      _parameters = parameters;
    }

    public DeterministicSession Session { get; private set; }
    public IAssetSerializer AssetSerializer => _parameters.AssetSerializer;
    public ConfigurationsContainer Configurations { get; } = new ConfigurationsContainer();
    public FramesContainer Frames { get; } = new FramesContainer();
    /// <summary>
    /// Null until StartRecordingInput is called. OnSimulateFinished appends only when it is set,
    /// and GetRecordedReplay needs it to be set.
    /// </summary>
    public BitStream RecordInputStream { get; private set; }
    public ChecksumFile RecordedChecksums { get; private set; }

    public void AddPlayer(Int32 playerSlot, RuntimePlayer data) {
      Session.AddPlayer(playerSlot, AssetSerializer.ConfigToByteArray(data));
    }

    public void RemovePlayer(Int32 playerSlot) {
      Session.RemovePlayer(playerSlot);
    }

    /// <summary>Sends the command as its factory's index followed by its fields.</summary>
    public void SendCommand(Int32 playerSlot, DeterministicCommand command) {
      var stream = new BitStream();
      // The id is the command's position in _commandFactories, matched by exact runtime type. For
      // example, the third registered factory gives id 2, and OnSimulate indexes the same array
      // with that value.
      var id = Array.FindIndex(_commandFactories, factory => factory.CommandType == command.GetType());
      if (id < 0) {
        throw new ArgumentException($"{command.GetType().Name} is not registered in DeterministicCommandSetup");
      }
      // The id must come before the fields, because OnSimulate reads the int first and only then
      // lets the new instance deserialize the rest.
      stream.Serialize(ref id);
      command.Serialize(stream);
      Session.SendCommand(playerSlot, stream.ToArray());
    }

    /// <summary>Records each tick's input from now on, in the stream format of BitStreamReplayInputProvider.</summary>
    public void StartRecordingInput() {
      RecordInputStream = new BitStream();
    }

    public void StartRecordingChecksums() {
      RecordedChecksums = new ChecksumFile();
    }

    public void StartVerifyingChecksums(ChecksumFile checksums) {
      _checksumsToVerify = checksums;
    }

    /// <summary>
    /// Requires OnGameStart and StartRecordingInput to have run first. LastTick is the number of
    /// the verified frame at the time of the call.
    /// </summary>
    public QuantumReplayFile GetRecordedReplay() {
      return new QuantumReplayFile {
        DeterministicConfig = Session.SessionConfig,
        RuntimeConfig = Configurations.Runtime,
        InputHistory = RecordInputStream.ToArray(),
        LastTick = Frames.Verified.Number,
      };
    }

    public void OnGameStart(DeterministicSession session, Byte[] frameData, Int32 initialTick) {
      Session = session;
      // The runtime config arrives compressed. If it decodes to null, a default RuntimeConfig is
      // used, and the frame and the systems share that same instance.
      Configurations.Runtime = AssetSerializer.ConfigFromByteArray<RuntimeConfig>(session.RuntimeConfig, compress: true) ?? new RuntimeConfig();
      Statics.RegisterSimulationTypes(new TypeRegistry());

      var f = new Frame(new FrameContextUser(new Core.FrameContext.Args {
        Allocator = session.PlatformInfo.Allocator,
        AssetSerializer = AssetSerializer,
        ResourceManager = _parameters.ResourceManager ?? new ResourceManagerStatic(),
      }));
      f.RuntimeConfig = Configurations.Runtime;
      f.SessionConfig = session.SessionConfig;
      f.SimulationConfig = Configurations.Simulation;
      Frames.Verified = f;

      // Systems and factories are built before GameInit is published, so that listeners to that
      // callback already see a complete game.
      _systems = DeterministicSystemSetup.CreateSystems(Configurations.Runtime, Configurations.Simulation, null).ToArray();
      _commandFactories = DeterministicCommandSetup.GetCommandFactories(Configurations.Runtime, Configurations.Simulation);
      Publish(new CallbackGameInit(this));

      // When joining from a snapshot, the frame state comes from the bytes and its number is set
      // to the session's tick, so the systems' OnInit is skipped.
      if (frameData != null) {
        f.Deserialize(frameData);
        f.Number = initialTick;
      } else {
        foreach (var system in _systems) {
          system.OnInit(f);
        }
      }
      Publish(new CallbackGameStarted(this));
    }

    public Byte[] OnLocalInput(Int32 frame, Int32 playerSlot) {
      // Listeners fill callback.Input. It is written with Input.Write, and OnSimulate decodes the
      // same bytes with Input.Read.
      var callback = new CallbackPollInput(this) { Frame = frame, PlayerSlot = playerSlot, IsFirstInThisUpdate = true };
      Publish(callback);
      var serializer = new FrameSerializer(new BitStream());
      Input.Write(serializer, callback.Input);
      return serializer.Stream.ToArray();
    }

    /// <summary>The tick: the inputs reach the frame, then every system runs.</summary>
    public void OnSimulate(DeterministicFrameInputTemp[] inputs) {
      var f = Frames.Verified;
      // The number is advanced before the systems run, so the whole tick, including the events
      // stamped later, carries the new number.
      f.Number++;
      foreach (var input in inputs) {
        *f.Global->input.GetPointer(input.PlayerSlot) = input.Data == null ? default : Input.Read(new FrameSerializer(new BitStream(input.Data)));
        // Rpc bytes are either a command, in the format of SendCommand, or, when IsCommand is
        // false, the player data that AddPlayer serialized.
        if (input.Rpc != null && input.IsCommand) {
          var stream = new BitStream(input.Rpc);
          var command = _commandFactories[stream.ReadInt()].GetCommandInstance();
          command.Serialize(stream);
          f.SetPlayerCommand(input.PlayerSlot, command);
        } else if (input.Rpc != null) {
          f.SetPlayerData(input.PlayerSlot, input.Rpc);
        }
      }

      var handle = default(Quantum.Task.TaskHandle);
      // Each system is scheduled behind the previous handle, which chains them to run in _systems
      // order.
      foreach (var system in _systems) {
        handle = system.ScheduleSystem(f, handle);
      }

      // a command lasts one tick
      foreach (var input in inputs) {
        // SetPlayerCommand returns the command of the tick and leaves null in its place. This
        // keeps a command from being seen on the next tick and gives it back to the factory that
        // created it.
        var command = f.SetPlayerCommand(input.PlayerSlot, null);
        if (command != null) {
          _commandFactories.First(factory => factory.CommandType == command.GetType()).DisposeCommandInstance(command);
        }
      }
    }

    public void OnSimulateFinished(DeterministicFrameInputTemp[] inputs, Byte[] data) {
      var f = Frames.Verified;
      // Each tick's data is appended as one length-prefixed byte array, so a replay reads the
      // ticks back in the same order.
      RecordInputStream?.Serialize(ref data);
      foreach (var input in inputs) {
        Publish(new CallbackInputConfirmed(this) { Input = input });
      }
      Publish(new CallbackSimulateFinished(this) { Frame = f });

      // TakeEvents empties the frame's list, so each event is confirmed and dispatched exactly
      // once, stamped with this tick.
      foreach (var e in f.TakeEvents()) {
        e.Game = this;
        e.Tick = f.Number;
        Publish(new CallbackEventConfirmed(this) { EventKey = new EventKey { Tick = e.Tick, Id = e.Id } });
        _parameters.EventDispatcher?.Publish(e);
      }

      // Checksums are taken only on ticks that are a multiple of the interval; with an interval of
      // 60, that means ticks 60, 120 and so on. The checksum is recorded, then verified, then
      // published.
      if (f.Number % Session.SessionConfig.ChecksumInterval == 0) {
        var checksum = f.CalculateChecksum();
        RecordedChecksums?.RecordChecksum(this, f.Number, checksum);
        _checksumsToVerify?.VerifyChecksum(this, f.Number, checksum);
        Publish(new CallbackChecksumComputed(this) { Frame = f.Number, Checksum = checksum });
      }
    }

    public void OnUpdateDone() {
      Publish(new CallbackUpdateView(this));
    }

    public void OnDestroy() {
      Publish(new CallbackGameDestroyed(this));
      // The frame context is disposed only after GameDestroyed is published, so listeners can
      // still read the frame.
      Frames.Verified.Context.Dispose();
    }

    public void OnLocalPlayerAddConfirmed(Int32 playerSlot) {
      Publish(new CallbackLocalPlayerAddConfirmed(this) { Frame = Frames.Verified, PlayerSlot = playerSlot, Player = playerSlot });
    }

    public void OnLocalPlayerAddFailed(Int32 playerSlot, String message) {
      Publish(new CallbackLocalPlayerAddFailed(this) { PlayerSlot = playerSlot, Message = message });
    }

    public void OnLocalPlayerRemoveConfirmed(Int32 playerSlot) {
      Publish(new CallbackLocalPlayerRemoveConfirmed(this) { Frame = Frames.Verified, PlayerSlot = playerSlot, Player = playerSlot });
    }

    public void OnLocalPlayerRemoveFailed(Int32 playerSlot, String message) {
      Publish(new CallbackLocalPlayerRemoveFailed(this) { PlayerSlot = playerSlot, Message = message });
    }

    /// <summary>The dump context (simulation config, asset checksums) that goes with a frame dump.</summary>
    public Byte[] GetExtraErrorFrameDumpData(DeterministicFrame frame) {
      using (var stream = new MemoryStream()) {
        using (var writer = new BinaryWriter(stream)) {
          new ChecksumErrorFrameDumpContext(this, (Frame)frame).Serialize(this, writer);
        }
        // ToArray runs after the writer is disposed, which flushes its bytes into the stream;
        // MemoryStream.ToArray still works on a closed stream.
        return stream.ToArray();
      }
    }

    public void OnChecksumError(DeterministicTickChecksumError error, DeterministicFrame[] frames) {
      Publish(new CallbackChecksumError(this) { Error = error, _rawFrames = frames });
    }

    /// <summary>Shows another client's frame in this game's frame while the callback runs.</summary>
    public void OnChecksumErrorFrameDump(Int32 actorId, Int32 frameNumber, DeterministicSessionConfig sessionConfig, Byte[] runtimeConfig, Byte[] frameData, Byte[] extraData) {
      var callback = new CallbackChecksumErrorFrameDump(this) {
        ActorId = actorId,
        FrameNumber = frameNumber,
        SessionConfig = sessionConfig,
        RuntimeConfigBytes = runtimeConfig,
        FrameData = frameData,
        ExtraBytes = extraData,
        Serializer = AssetSerializer,
      };
      callback.Init(Frames.Verified);
      // The finally block makes Clear run even if a listener throws, so the verified frame never
      // keeps the other client's data.
      try {
        Publish(callback);
      } finally {
        callback.Clear();
      }
    }

    public void OnPluginDisconnect(String reason) {
      Publish(new CallbackPluginDisconnect(this) { Reason = reason });
    }

    public void OnGameResync() {
      Publish(new CallbackGameResynced(this));
      // A resync publishes GameResynced and then GameStarted with IsResync set, so start handlers
      // can tell a resync from a first start.
      Publish(new CallbackGameStarted(this) { IsResync = true });
    }

    public void OnEventCanceled(EventKey key) {
      Publish(new CallbackEventCanceled(this) { EventKey = key });
    }

    public void OnTaskProfilerReport(ProfilerContextData report) {
      Publish(new CallbackTaskProfilerReportGenerated(this) { Report = report });
    }

    void Publish(CallbackBase callback) {
      // Without a dispatcher, callbacks are dropped.
      _parameters.CallbackDispatcher?.Publish(callback);
    }
  }
}
