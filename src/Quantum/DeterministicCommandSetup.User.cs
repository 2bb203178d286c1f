namespace Quantum
{
  using System.Collections.Generic;
  using Photon.Deterministic;
  using Quantum.Core;

  // Hand-authored user code. Each new command needs to be registered here.
  public static class DeterministicCommandSetup
  {
    /// <summary>
    /// Returns all command factories: the built-in debug and compound commands followed by the user commands.
    /// </summary>
    public static IDeterministicCommandFactory[] GetCommandFactories(RuntimeConfig gameConfig, SimulationConfig simulationConfig)
    {
      // Built-in factories are added before user factories, so user factories always follow them
      // in the returned array.
      var factories = new List<IDeterministicCommandFactory>();
      factories.Add(DebugCommand.CreateCommand());
      factories.Add(new DeterministicCommandPool<CompoundCommand>());
      AddCommandFactoriesUser(factories, gameConfig, simulationConfig);
      return factories.ToArray();
    }

    /// <summary>
    /// Partial user implementation to add new user commands.
    /// </summary>
    private static void AddCommandFactoriesUser(ICollection<IDeterministicCommandFactory> factories,
      RuntimeConfig gameConfig, SimulationConfig simulationConfig)
    {
      factories.Add(new MoveCommand());
      factories.Add(new CastSpellCommand());
      factories.Add(new EndTurnCommand());
      factories.Add(new ForfeitCommand());
      factories.Add(new DebugApplyVeilCommand());
      factories.Add(new DebugSpawnObstacleCommand());
      factories.Add(new DebugDamageObstacleCommand());
      factories.Add(new DebugApplyVeninCommand());
      factories.Add(new DebugSpawnDecoyCommand());
      factories.Add(new PermutationCommand());
      factories.Add(new DebugApplyStatusCommand());
      factories.Add(new DebugSpawnTerrainCommand());
      factories.Add(new DebugSpawnTrapCommand());
      factories.Add(new DebugApplyMarkCommand());
    }
  }
}
