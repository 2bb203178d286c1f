/*
 * Sets up process-wide native helpers once, then builds a QuantumGame and a DeterministicSession
 * and joins the session under a client id. The configs come from a constructor. Start creates the
 * game and session, Service advances the session, and Destroy tears it down. StartReplay and
 * StartSpectator only fill DeterministicSessionArgs for their mode and hand off to Start. The
 * allocator, the utilities and the platform tag are chosen from the operating system reported by
 * the runtime.
 */
namespace Quantum {
  using System;
  using Photon.Deterministic;
  using Native = Photon.Deterministic.Native;

  /// <summary>
  /// Invokes native initializations and encapsulates starting the DeterministicSession from the C# side.
  /// </summary>
  [Obsolete("Has been replaced by SessionRunner class.")]
  public class SessionContainer {
    /// <summary>
    /// Game Instance
    /// </summary>
    public QuantumGame QuantumGame => _game;
    /// <summary>
    /// Deterministic Game Instance
    /// </summary>
    public IDeterministicGame Game => _game;
    /// <summary>
    /// Deterministic Session Instance
    /// </summary>
    public DeterministicSession Session => _session;
    /// <summary>
    /// Runtime Config instance
    /// </summary>
    public RuntimeConfig RuntimeConfig => _runtimeConfig;
    /// <summary>
    /// Deterministic Config Instance
    /// </summary>
    public DeterministicSessionConfig DeterministicConfig => _sessionConfig;

    /// <summary>
    /// Returns true if GameStartTimeoutInMiliseconds has elapsed since the session was started and the session is still paused
    /// </summary>
    public bool HasGameStartTimedOut => _startGameTimeoutInMiliseconds > 0 && Session != null && Session.IsPaused && System.DateTime.Now > _startGameTimestamp + TimeSpan.FromMilliseconds(_startGameTimeoutInMiliseconds);

    /// <summary>
    /// Start game timeout in milliseconds. Values of zero or less disable the timeout.
    /// </summary>
    public long GameStartTimeoutInMiliseconds {
      // The stored value starts at -1, so the timeout is off until it is set. For example, a value
      // of 5000 makes HasGameStartTimedOut true once the session is still paused more than 5
      // seconds after Start.
      get => _startGameTimeoutInMiliseconds;
      set => _startGameTimeoutInMiliseconds = value;
    }

    /// <summary>
    /// Unix and MacOSX get the libc allocator, and every other platform, including Windows, gets
    /// the MSVCRT one.
    /// </summary>
    public static Native.Allocator CreateNativeAllocator() {
      var platform = System.Environment.OSVersion.Platform;
      if (platform == PlatformID.Unix || platform == PlatformID.MacOSX) {
        return new Native.LIBCAllocator();
      }
      return new Native.MSVCRTAllocator();
    }

    /// <summary>
    /// Uses the same platform split as CreateNativeAllocator, this time for the native utility
    /// functions.
    /// </summary>
    public static Native.Utility CreateNativeUtils() {
      var platform = System.Environment.OSVersion.Platform;
      if (platform == PlatformID.Unix || platform == PlatformID.MacOSX) {
        return new Native.LIBCUtility();
      }
      return new Native.MSVCRTUtility();
    }

    /// <summary>
    /// These are shared by all instances. The flag and the lock make the one-time setup in Start
    /// run once per process.
    /// </summary>
    public static Boolean _loadedAllStatics = false;
    public static readonly Object _lock = new Object();

    [Obsolete("Use SessionRunner class")]
    public void StartReplay(QuantumGame.StartParameters startParams, IDeterministicReplayProvider provider, String clientId = "server", Boolean logInitForConsole = true, IDeterministicPlatformTaskRunner taskRunner = null) {
      // Interpolatable states are disabled only when the DisableInterpolatableStates bit is set in
      // GameFlags.
      var args = new DeterministicSessionArgs {
        Mode = DeterministicGameMode.Replay,
        Replay = provider,
        DisableInterpolatableStates = (startParams.GameFlags & QuantumGameFlags.DisableInterpolatableStates) == QuantumGameFlags.DisableInterpolatableStates,
      };
      Start(startParams, args, clientId, logInitForConsole, taskRunner);
    }

    [Obsolete("Use SessionRunner class")]
    public void StartSpectator(QuantumGame.StartParameters startParams, ICommunicator networkCommunicator, Byte[] frameData = null, Int32 initialTick = 0, String clientId = "observer", Boolean logInitForConsole = true, IDeterministicPlatformTaskRunner taskRunner = null) {
      // frameData and initialTick pass through unchanged, so with the defaults the session gets
      // null frame data and tick 0.
      var args = new DeterministicSessionArgs {
        Mode = DeterministicGameMode.Spectator,
        Communicator = networkCommunicator,
        InitialTick = initialTick,
        FrameData = frameData,
        DisableInterpolatableStates = (startParams.GameFlags & QuantumGameFlags.DisableInterpolatableStates) == QuantumGameFlags.DisableInterpolatableStates,
      };
      Start(startParams, args, clientId, logInitForConsole, taskRunner);
    }

    [Obsolete("Use Start signature without playerSlots arguments")]
    public void Start(QuantumGame.StartParameters startParams, DeterministicSessionArgs sessionArgs, int playerSlots, String clientId = "server", Boolean logInitForConsole = true, IDeterministicPlatformTaskRunner taskRunner = null) {
      // playerSlots is ignored, and the call goes straight to the newer Start overload.
      Start(startParams, sessionArgs, clientId, logInitForConsole, taskRunner);
    }

    [Obsolete("Use SessionRunner class")]
    public void Start(QuantumGame.StartParameters startParams, DeterministicSessionArgs sessionArgs, String clientId = "server", Boolean logInitForConsole = true, IDeterministicPlatformTaskRunner taskRunner = null) {
      // This is double-checked locking: the unlocked test skips the lock once setup has run, and
      // the inner test stops a second waiting thread from repeating the setup.
      if (_loadedAllStatics == false) {
        lock (_lock) {
          if (_loadedAllStatics == false) {
            if (logInitForConsole) {
              Log.InitializeForConsole(new LogSettings(LogLevel.Warn, TraceChannels.None));
            }

            // Values already set elsewhere are kept, and only missing ones are filled.
            if (Native.Utils == null) {
              Native.Utils = CreateNativeUtils();
            }

            if (MemoryLayoutVerifier.Platform == null) {
              MemoryLayoutVerifier.Platform = new MemoryLayoutVerifier.DefaultPlatform();
            }
          }
          _loadedAllStatics = true;
        }
      }

      // Each call replaces _game and _session with new instances. Start itself does not call
      // Destroy on an earlier session.
      _game = new QuantumGame(startParams);

      var platformInfo = new DeterministicPlatformInfo();

      platformInfo.Allocator = CreateNativeAllocator();
      // The architecture and runtime host are fixed to x64, whatever the machine.
      platformInfo.Architecture = DeterministicPlatformInfo.Architectures.x64;
      platformInfo.RuntimeHost = DeterministicPlatformInfo.RuntimeHosts.DotNet_x64;
      platformInfo.Runtime = DeterministicPlatformInfo.Runtimes.cs;
      platformInfo.TaskRunner = taskRunner ?? new DotNetTaskRunner();

      // Unlike the allocator choice, MacOSX maps to its own osx platform tag here.
      switch (System.Environment.OSVersion.Platform) {
        case PlatformID.Unix:
          platformInfo.Platform = DeterministicPlatformInfo.Platforms.unix;
          break;
        case PlatformID.MacOSX:
          platformInfo.Platform = DeterministicPlatformInfo.Platforms.osx;
          break;
        default:
          platformInfo.Platform = DeterministicPlatformInfo.Platforms.windows;
          break;
      }

      sessionArgs.Game = _game;
      sessionArgs.PlatformInfo = platformInfo;
      sessionArgs.SessionConfig = _sessionConfig;
      // The runtime config is serialized with the start parameters' AssetSerializer. With the
      // parameterless constructor, both configs are null at this point.
      sessionArgs.RuntimeConfig = startParams.AssetSerializer.ConfigToByteArray(_runtimeConfig, true);

      _session = new DeterministicSession(sessionArgs);
      _session.Join(clientId);
      // The game start timeout is measured from this point, after Join.
      _startGameTimestamp = DateTime.Now;
    }

    /// <summary>
    /// Frame Update
    /// </summary>
    /// <param name="dt">Delta time</param>
    public void Service(Double? dt = null) {
      // Needs Start to have run first. After Destroy, _session is null and this call throws a
      // NullReferenceException.
      _session.Update(dt);
    }

    /// <summary>
    /// Destroy the session
    /// </summary>
    public void Destroy() {
      // Because of the null-conditional call, calling this again, or before Start, does nothing.
      _session?.Destroy();
      _session = null;
    }

    /// <summary>
    /// Leaves both configs null, and Start passes them to the session as they are.
    /// </summary>
    public SessionContainer() {
      _sessionConfig = null;
      _runtimeConfig = null;
    }

    /// <summary>
    /// Reuses the session config and runtime config stored in a replay file.
    /// </summary>
    public SessionContainer(ReplayFile replayFile) {
      _sessionConfig = replayFile.DeterministicConfig;
      _runtimeConfig = replayFile.RuntimeConfig;
    }

    public SessionContainer(DeterministicSessionConfig sessionConfig, RuntimeConfig runtimeConfig) {
      _sessionConfig = sessionConfig;
      _runtimeConfig = runtimeConfig;
    }

    DeterministicSessionConfig _sessionConfig;
    RuntimeConfig _runtimeConfig;
    QuantumGame _game;
    DeterministicSession _session;
    DateTime _startGameTimestamp;
    Int64 _startGameTimeoutInMiliseconds = -1;
  }
}
