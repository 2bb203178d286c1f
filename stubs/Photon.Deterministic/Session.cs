// Stand-in for the Photon Quantum engine: the deterministic session. One frame, advanced one tick per
// update, with all players local, or input read from a replay, or a spectator that waits for a server.
// No prediction, rollback or network.
namespace Photon.Deterministic {
  using System;
  using System.Collections.Generic;
  using System.Threading;
  using Quantum;
  using Quantum.Profiling;

  public enum DeterministicGameMode {
    Local,
    Replay,
    Spectator,
  }

  [Serializable]
  public class DeterministicSessionConfig {
    public Int32 PlayerCount = 2;
    public Int32 ChecksumInterval = 60;
  }

  public class DeterministicPlatformInfo {
    public enum Architectures { x64 }
    public enum RuntimeHosts { DotNet_x64 }
    public enum Runtimes { cs }
    public enum Platforms { windows, unix, osx }

    public Native.Allocator Allocator;
    public Architectures Architecture;
    public RuntimeHosts RuntimeHost;
    public Runtimes Runtime;
    public Platforms Platform;
    public IDeterministicPlatformTaskRunner TaskRunner;
  }

  public class DeterministicSessionArgs {
    public DeterministicGameMode Mode;
    public IDeterministicReplayProvider Replay;
    public ICommunicator Communicator;
    public Int32 InitialTick;
    public Byte[] FrameData;
    public Boolean DisableInterpolatableStates;
    public IDeterministicGame Game;
    public DeterministicPlatformInfo PlatformInfo;
    public DeterministicSessionConfig SessionConfig;
    public Byte[] RuntimeConfig;
  }

  /// <summary>One player's input and RPC (player data or command) for one tick.</summary>
  public struct DeterministicFrameInputTemp {
    public Int32 Frame;
    public Int32 PlayerSlot;
    public Byte[] Data;
    public Byte[] Rpc;
    public Boolean IsCommand;
  }

  public enum DeterministicInputFlags : Byte { }

  public class DeterministicTickChecksumError { }

  public interface ICommunicator { }

  public interface IDeterministicPlatformTaskRunner : IDisposable {
    void Schedule(Action[] delegates);
    void WaitForComplete();
    Boolean PollForComplete();
  }

  public interface IDeterministicReplayProvider { }

  public interface IDeterministicStreamReplayInputProvider : IDeterministicReplayProvider {
    Boolean CanSimulate(Int32 frame);
    Int32 BeginReadFrame(Int32 frame);
    void CompleteReadFrame(Int32 frame, Int32 length, ref Byte[] data);
  }

  /// <summary>The game that a session drives.</summary>
  public interface IDeterministicGame {
    void OnGameStart(DeterministicSession session, Byte[] frameData, Int32 initialTick);
    Byte[] OnLocalInput(Int32 frame, Int32 playerSlot);
    void OnSimulate(DeterministicFrameInputTemp[] inputs);
    void OnSimulateFinished(DeterministicFrameInputTemp[] inputs, Byte[] data);
    void OnUpdateDone();
    void OnDestroy();
    void OnLocalPlayerAddConfirmed(Int32 playerSlot);
    void OnLocalPlayerAddFailed(Int32 playerSlot, String message);
    void OnLocalPlayerRemoveConfirmed(Int32 playerSlot);
    void OnLocalPlayerRemoveFailed(Int32 playerSlot, String message);
    Byte[] GetExtraErrorFrameDumpData(DeterministicFrame frame);
    // server messages: there is no server in the stand-in
    void OnChecksumError(DeterministicTickChecksumError error, DeterministicFrame[] frames);
    void OnChecksumErrorFrameDump(Int32 actorId, Int32 frameNumber, DeterministicSessionConfig sessionConfig, Byte[] runtimeConfig, Byte[] frameData, Byte[] extraData);
    void OnPluginDisconnect(String reason);
    void OnGameResync();
    void OnEventCanceled(EventKey key);
    void OnTaskProfilerReport(ProfilerContextData report);
  }

  public class DeterministicSession {
    readonly DeterministicSessionArgs _args;
    readonly HashSet<Int32> _localPlayers = new HashSet<Int32>();
    readonly Queue<(Byte[] Data, Boolean Command)>[] _rpcs;
    Int32 _tick;

    public DeterministicSession(DeterministicSessionArgs args) {
      _args = args;
      SessionConfig = args.SessionConfig ?? new DeterministicSessionConfig();
      _rpcs = new Queue<(Byte[], Boolean)>[SessionConfig.PlayerCount];
      for (var i = 0; i < _rpcs.Length; ++i) {
        _rpcs[i] = new Queue<(Byte[], Boolean)>();
      }
    }

    public IDeterministicGame Game => _args.Game;
    public DeterministicSessionConfig SessionConfig { get; }
    public DeterministicPlatformInfo PlatformInfo => _args.PlatformInfo;
    public Byte[] RuntimeConfig => _args.RuntimeConfig;
    public Boolean IsPaused { get; private set; }

    public void Join(String clientId) {
      _tick = _args.InitialTick;
      // a spectator waits for the server to start, and there is none
      IsPaused = _args.Mode == DeterministicGameMode.Spectator;
      Game.OnGameStart(this, _args.FrameData, _args.InitialTick);
    }

    /// <summary>Runs one tick (dt is not used), then lets the game update its views.</summary>
    public void Update(Double? dt = null) {
      // Each Update runs at most one tick, however much time has passed. Quantum's session instead
      // advances by elapsed time and can run several ticks or none.
      if (!IsPaused) {
        var data = _args.Mode == DeterministicGameMode.Replay ? ReadReplayTick() : PollLocalTick();
        if (data != null) {
          Simulate(data);
        }
      }
      Game.OnUpdateDone();
    }

    public void Destroy() {
      Game.OnDestroy();
      PlatformInfo.TaskRunner.Dispose();
    }

    public void AddPlayer(Int32 playerSlot, Byte[] data) {
      if (playerSlot < 0 || playerSlot >= SessionConfig.PlayerCount) {
        Game.OnLocalPlayerAddFailed(playerSlot, $"Player slot {playerSlot} is out of range (0..{SessionConfig.PlayerCount - 1})");
      } else if (!_localPlayers.Add(playerSlot)) {
        Game.OnLocalPlayerAddFailed(playerSlot, $"Player slot {playerSlot} is already taken");
      } else {
        _rpcs[playerSlot].Enqueue((data, false));
        Game.OnLocalPlayerAddConfirmed(playerSlot);
      }
    }

    public void RemovePlayer(Int32 playerSlot) {
      if (_localPlayers.Remove(playerSlot)) {
        Game.OnLocalPlayerRemoveConfirmed(playerSlot);
      } else {
        Game.OnLocalPlayerRemoveFailed(playerSlot, $"Player slot {playerSlot} is not a local player");
      }
    }

    /// <summary>Queues a command of a local player for the next tick that has none for it.</summary>
    public void SendCommand(Int32 playerSlot, Byte[] command) {
      if (_localPlayers.Contains(playerSlot)) {
        _rpcs[playerSlot].Enqueue((command, true));
      }
    }

    Byte[] PollLocalTick() {
      var stream = new BitStream();
      for (var slot = 0; slot < SessionConfig.PlayerCount; ++slot) {
        var input = _localPlayers.Contains(slot) ? Game.OnLocalInput(_tick + 1, slot) : null;
        var (rpc, command) = _rpcs[slot].Count > 0 ? _rpcs[slot].Dequeue() : (null, false);
        stream.Serialize(ref input);
        stream.Serialize(ref rpc);
        stream.Serialize(ref command);
      }
      return stream.ToArray();
    }

    Byte[] ReadReplayTick() {
      var replay = (IDeterministicStreamReplayInputProvider)_args.Replay;
      if (!replay.CanSimulate(_tick + 1)) {
        return null;
      }
      var data = new Byte[replay.BeginReadFrame(_tick + 1)];
      replay.CompleteReadFrame(_tick + 1, data.Length, ref data);
      return data;
    }

    void Simulate(Byte[] data) {
      _tick++;
      var stream = new BitStream(data);
      var inputs = new DeterministicFrameInputTemp[SessionConfig.PlayerCount];
      for (var slot = 0; slot < inputs.Length; ++slot) {
        inputs[slot].Frame = _tick;
        inputs[slot].PlayerSlot = slot;
        stream.Serialize(ref inputs[slot].Data);
        stream.Serialize(ref inputs[slot].Rpc);
        stream.Serialize(ref inputs[slot].IsCommand);
      }

      // the tick goes through the task runner; this thread runs it if no worker took it
      var taken = 0;
      Action work = () => {
        if (Interlocked.Exchange(ref taken, 1) == 0) {
          Game.OnSimulate(inputs);
        }
      };
      PlatformInfo.TaskRunner.Schedule(new[] { work });
      work();
      PlatformInfo.TaskRunner.WaitForComplete();
      Game.OnSimulateFinished(inputs, data);
    }
  }
}
