/*
 * Keeps the per-tick player state that the simulation reads from a frame. For each player slot it
 * stores the joined player's raw data bytes, the RuntimePlayer parsed from them, and the command
 * of the current tick. It also keeps a list of events that TakeEvents drains. Serialize carries
 * only the raw bytes. On read it rebuilds each RuntimePlayer from them, and commands and events
 * are not carried at all.
 */
namespace Quantum {
  using System;
  using System.Collections.Generic;
  using Photon.Deterministic;
  using Quantum.Core;

  /// <summary>
  /// The simulation's part of the frame: its configs, each player's data and command of the tick,
  /// and the events raised in the tick.
  /// </summary>
  public unsafe partial class Frame : FrameBase {
    /// <summary>
    /// The bytes are the serialized form of each slot's player, and Serialize writes only these;
    /// _players is always derived from them.
    /// </summary>
    readonly Byte[][] _playerData = new Byte[Input.MAX_COUNT][];
    readonly RuntimePlayer[] _players = new RuntimePlayer[Input.MAX_COUNT];
    /// <summary>
    /// Holds at most one command per slot. SetPlayerCommand hands back the one it replaces so that
    /// the caller can dispose of it.
    /// </summary>
    readonly DeterministicCommand[] _commands = new DeterministicCommand[Input.MAX_COUNT];
    readonly List<EventBase> _events = new List<EventBase>();

    public Frame(FrameContext context) : base(context) {
      AllocGen();
    }

    public RuntimeConfig RuntimeConfig { get; set; }
    public DeterministicSessionConfig SessionConfig { get; set; }
    public SimulationConfig SimulationConfig { get; set; }

    public RuntimePlayer GetPlayerData(PlayerRef player) {
      return _players[player];
    }

    public DeterministicCommand GetPlayerCommand(PlayerRef player) {
      return _commands[player];
    }

    /// <summary>
    /// Both arrays are updated together, so the parsed player never disagrees with the stored
    /// bytes.
    /// </summary>
    internal void SetPlayerData(PlayerRef player, Byte[] data) {
      _playerData[player] = data;
      _players[player] = Context.AssetSerializer.ConfigFromByteArray<RuntimePlayer>(data);
    }

    internal DeterministicCommand SetPlayerCommand(PlayerRef player, DeterministicCommand command) {
      var previous = _commands[player];
      _commands[player] = command;
      return previous;
    }

    internal void AddEvent(EventBase e) {
      _events.Add(e);
    }

    internal EventBase[] TakeEvents() {
      // The events are copied before the list is cleared, so each event is returned by exactly one
      // call and a second call in the same tick gets an empty array.
      var events = _events.ToArray();
      _events.Clear();
      return events;
    }

    partial void AllocGen();
    partial void SerializeGen(FrameSerializer serializer);

    protected override void Serialize(FrameSerializer serializer) {
      base.Serialize(serializer);
      SerializeGen(serializer);
      for (var i = 0; i < _playerData.Length; ++i) {
        serializer.Stream.Serialize(ref _playerData[i]);
        // When reading, the parsed player is rebuilt for every slot. An empty slot (null bytes)
        // becomes null, so GetPlayerData returns null for players who never joined.
        if (!serializer.Stream.Writing) {
          _players[i] = _playerData[i] == null ? null : Context.AssetSerializer.ConfigFromByteArray<RuntimePlayer>(_playerData[i]);
        }
      }
    }
  }
}
