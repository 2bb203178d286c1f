/*
 * Builds the collection of simulation systems. CreateSystems first looks, by reflection across all
 * loaded assemblies, for a static class named SystemSetup with a public static CreateSystems; if
 * that yields a non-empty array, that list is returned alone. Otherwise the base systems come from
 * the systems config, or a fixed default list when none is given. The debug command system, when
 * created, is added next, and the game's own systems are appended last.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Quantum {
  using System.Reflection;
  using Quantum.Core;

  /// <summary>
  /// Hand-authored helper class that creates all `SystemBase` instances.
  /// Used by the simulation.
  /// </summary>
  public static class DeterministicSystemSetup {
    /// <summary>
    /// Appends the game systems after the base and debug systems, in the order listed here.
    /// </summary>
    static void AddSystemsUser(ICollection<SystemBase> systems, RuntimeConfig gameConfig, SimulationConfig simulationConfig, SystemsConfig systemsConfig) {
      systems.Add(new GridSystem());
      systems.Add(new CombatantSystem());
      systems.Add(new AISystem());
      systems.Add(new TurnSystem());
      systems.Add(new MovementSystem());
      systems.Add(new SpellSystem());
      systems.Add(new FogSystem());
      systems.Add(new ObstacleSystem());
      systems.Add(new NecramSystem());
      systems.Add(new GhostraSystem());
      systems.Add(new DebugSystem());
    }

    /// <summary>
    /// Creates all systems. A legacy `SystemSetup.CreateSystems()` is used if found (with a warning); otherwise the systems
    /// come from the systems config or the default list, followed by the debug command system and the user systems.
    /// </summary>
    public static ICollection<SystemBase> CreateSystems(RuntimeConfig gameConfig,
      SimulationConfig simulationConfig, SystemsConfig systemsConfig) {
      // Null means no usable legacy setup: no such type, no such method, or it returned null or an
      // empty array.
      ICollection<SystemBase> systems = CallLegacySystemSetup(gameConfig, simulationConfig);
      if (systems != null) {
        Log.Warn("Detected SystemSetup.CreateSystems() usage. Please migrate to SystemsConfig.asset or DeterministicSystemSetup.AddSystemsUser() found in SystemSetup.User.cs.");
        return systems;
      }

      if (systemsConfig != null) {
        // Load systems configs from file
        systems = SystemsConfig.CreateSystems(systemsConfig);
      } else {
        // Default systems
        systems = new List<SystemBase> {
          new CullingSystem2D(),
          new CullingSystem3D(),
          new PhysicsSystem2D(),
          new PhysicsSystem3D(),
          new NavigationSystem(),
          new EntityPrototypeSystem(),
          new PlayerConnectedSystem(),
        };
      }

      // Debug draw system - utilized by QuantumUnityDebugDraw in Unity
      var debugCommandSystem = DebugCommand.CreateSystem();
      if (debugCommandSystem != null) {
        systems.Add(debugCommandSystem);
      }

      // Reached from both config branches, so the user systems always come after the base and
      // debug systems.
      AddSystemsUser(systems, gameConfig, simulationConfig, systemsConfig);

      return systems;
    }

    static ICollection<SystemBase> CallLegacySystemSetup(RuntimeConfig gameConfig, SimulationConfig simulationConfig) {
      var t = FindStaticType("SystemSetup");
      if (t == null) {
          return null;
      }

      var methodInfo = t.GetMethod("CreateSystems", BindingFlags.Static | BindingFlags.Public);
      if (methodInfo == null) {
          return null;
      }

      // The cast throws if the found method returns anything other than a SystemBase array.
      var systems = (SystemBase[]) methodInfo.Invoke(null, new object[] { gameConfig, simulationConfig });
      if (systems == null || systems.Length == 0) {
          return null;
      }

      return systems.ToList();
    }

    /// <summary>
    /// A static class is abstract and sealed at the type level, which the check below relies on;
    /// the first match by exact name wins, whatever its namespace.
    /// </summary>
    static Type FindStaticType(string name) {
      foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies()) {
        Type[] types;
        try {
          types = assembly.GetTypes();
        } 
        catch (ReflectionTypeLoadException ex) {
          // On a partial load failure, ex.Types holds the loaded types with nulls in place of
          // failed ones, hence the null skip below.
          types = ex.Types;
        }

        foreach (var type in types) {
          if (type == null) {
            continue;
          }

          if (type.IsClass && type.IsAbstract && type.IsSealed && string.Equals(type.Name, name, StringComparison.Ordinal)) {
            return type;
          }
        }
      }

      return null;
    }
  }
}
