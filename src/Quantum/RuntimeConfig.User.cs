namespace Quantum
{
  using System;
  using Photon.Deterministic;

  /// <summary>
  /// This configuration object is provided to the simulation with its first frame.
  /// At this point one can set up configurations, i.e. load a map, which aren't
  /// available during simulation start up.
  /// </summary>
  [Serializable]
  public class RuntimeConfig : IRuntimeConfig
  {
    /// <summary>
    /// These public fields are the configuration that reaches the simulation with its first frame.
    /// </summary>
    public int Seed;
    public AssetRef<Map> Map;
    public AssetRef<SimulationConfig> SimulationConfig;
    public AssetRef<SystemsConfig> SystemsConfig;
    public bool IsBotMatch;
    public bool TutorialPassiveBot;
    public bool TutorialFreezeTimer;

    /// <summary>
    /// Returns a string listing the seed, the map and the simulation config.
    /// </summary>
    [Obsolete("No longer used. Convert to string using JsonUtility or IAssetSerializer.")]
    public string Dump() {
      // Only Seed, Map and SimulationConfig are listed, so SystemsConfig and the bool flags are
      // left out. The output begins with a newline.
      var str = new System.Text.StringBuilder();
      str.Append("\n");
      str.AppendLine("Seed: " + Seed);
      str.AppendLine("Map.Guid: " + Map.ToString());
      str.AppendLine("SimulationConfig.Guid: " + SimulationConfig.ToString() + " ");
      return str.ToString();
    }

    /******** Custom serialization methods no longer necessary if using IAssetSerializer or newer type serializer framework ********/

    /// <summary>
    /// Serialization function that will be automatically found by code generation.  
    /// Note: Not needed if you are using the IAssetSerializer interface.
    /// </summary>
    [Obsolete("Use IAssetSerializer instead")]
    public void Serialize(BitStream stream) {
    }
  }
}
