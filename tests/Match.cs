/*
 * Wraps a local Quantum session for tests: the constructor starts a SessionContainer with two
 * assets and the test's dispatchers, Add joins players, and Send and Tick advance the game through
 * Service. Every read goes to the verified frame, so it sees the state after the last Service
 * call.
 */
namespace Quantum.Tests {
  using System.Linq;
  using Photon.Deterministic;

  /// <summary>A local game run as the host runs it.</summary>
  public sealed unsafe class Match {
    public readonly SessionContainer Container;
    public readonly CallbackDispatcher Callbacks = new CallbackDispatcher();
    public readonly EventDispatcher Events = new EventDispatcher();

    public Match(RuntimeConfig config = null, IDeterministicPlatformTaskRunner taskRunner = null, CallbackDispatcher callbacks = null) {
      // Callbacks must be set before Parameters() runs below, because Parameters reads it; a
      // dispatcher passed in replaces the one made by the field initializer.
      Callbacks = callbacks ?? Callbacks;
      Container = new SessionContainer(new DeterministicSessionConfig(), config ?? new RuntimeConfig());
      Container.Start(Parameters(), new DeterministicSessionArgs { Mode = DeterministicGameMode.Local }, taskRunner: taskRunner);
    }

    public QuantumGame.StartParameters Parameters() {
      // SimulationConfig gets guid 1 and Map guid 2; SdkTests expects these guids in the asset
      // checksums of a frame dump. The spectator test reuses this method, so it shares this
      // match's dispatchers.
      var assets = new ResourceManagerStatic(new Map { Guid = new AssetGuid(2) }, new SimulationConfig { Guid = new AssetGuid(1) });
      return new QuantumGame.StartParameters { AssetSerializer = new QuantumJsonSerializer(), CallbackDispatcher = Callbacks, EventDispatcher = Events, ResourceManager = assets };
    }

    /// <summary>Both players added and the combat started: player 0's turn 1.</summary>
    public static Match Started(NymoraClass class0, NymoraClass class1, RuntimeConfig config = null) {
      var match = new Match(config);
      match.Add(0, class0);
      match.Add(1, class1);
      // One tick after both adds is enough for the combat to be in progress.
      match.Tick();
      return match;
    }

    public QuantumGame Game => Container.QuantumGame;
    public Frame Frame => Game.Frames.Verified;
    public CombatState* State => Frame.Unsafe.GetPointerSingleton<CombatState>();
    public Combatant* Combatant(int player) => CombatantSystem.Find(Frame, player, out _);

    /// <summary>Adds a player with its class's spells.</summary>
    public void Add(int slot, NymoraClass c) {
      // The player's spells are every SpellTable entry of its class, passed as integer ids.
      Game.AddPlayer(slot, new RuntimePlayer { ClassId = c, SpellIdValues = SpellTable.All.Where(s => s.Class == c).Select(s => (int)s.Id).ToArray() });
    }

    /// <summary>Sends a command and runs the tick that it reaches.</summary>
    public void Send(int slot, DeterministicCommand command) {
      Game.SendCommand(slot, command);
      Tick();
    }

    public void Tick(int count = 1) {
      for (var i = 0; i < count; ++i) {
        Container.Service();
      }
    }
  }
}
