// Stand-in for the Photon Quantum engine: assets, the JSON asset serializer and the replay file.
namespace Quantum {
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Text.Json;
  using Photon.Deterministic;
  using Quantum.Core;

  public struct AssetGuid : IComparable<AssetGuid> {
    public Int64 Value;

    public AssetGuid(Int64 value) {
      Value = value;
    }

    public Int32 CompareTo(AssetGuid other) => Value.CompareTo(other.Value);
    public override String ToString() => Value.ToString();
  }

  public struct AssetRef<T> where T : AssetObject {
    public AssetGuid Id;

    public override String ToString() => $"AssetRef<{typeof(T).Name}>({Id})";
  }

  [Serializable]
  public abstract class AssetObject {
    public AssetGuid Guid;
  }

  public class Map : AssetObject { }

  [Flags]
  public enum SimulationConfigChecksumErrorDumpOptions {
    None = 0,
    SendAssetDBChecksums = 1 << 0,
    ReadableDynamicDB = 1 << 1,
    RawFPValues = 1 << 2,
    ComponentChecksums = 1 << 3,
    SceneMesh3D = 1 << 4,
  }

  public class SimulationConfig : AssetObject {
    public SimulationConfigChecksumErrorDumpOptions ChecksumErrorDumpOptions;
  }

  public class SystemsConfig : AssetObject {
    public Type[] Systems = new Type[0];

    public static List<SystemBase> CreateSystems(SystemsConfig config) {
      return config.Systems.Select(t => (SystemBase)Activator.CreateInstance(t)).ToList();
    }
  }

  public class EntityPrototype : AssetObject {
    public ComponentPrototype[] Components = new ComponentPrototype[0];
  }

  public interface IRuntimeConfig { }

  public interface IRuntimePlayer { }

  public interface IGameResult { }

  public interface IResourceManager {
    /// <summary>The assets of type T.</summary>
    List<T> LoadAllAssets<T>() where T : AssetObject;
  }

  public class ResourceManagerStatic : IResourceManager {
    readonly List<AssetObject> _assets;

    public ResourceManagerStatic(params AssetObject[] assets) {
      _assets = assets.ToList();
    }

    public List<T> LoadAllAssets<T>() where T : AssetObject => _assets.OfType<T>().ToList();
  }

  public interface IAssetSerializer {
    Byte[] ConfigToByteArray<T>(T config, Boolean compress = false);
    T ConfigFromByteArray<T>(Byte[] data, Boolean compress = false);
    Byte[] AssetToByteArray(AssetObject asset);
    T AssetFromByteArray<T>(Byte[] data) where T : AssetObject;
    Byte[] AssetsToByteArray(AssetObject[] assets);
    IEnumerable<AssetObject> AssetsFromByteArray(Byte[] data);
  }

  /// <summary>JSON through System.Text.Json, public fields included; compressed with GZip on request.</summary>
  public class QuantumJsonSerializer : IAssetSerializer {
    static JsonSerializerOptions Options => UnityEngine.JsonUtility.Options;

    public Byte[] ConfigToByteArray<T>(T config, Boolean compress = false) {
      var data = JsonSerializer.SerializeToUtf8Bytes(config, Options);
      return compress ? data.CompressBytes() : data;
    }

    public T ConfigFromByteArray<T>(Byte[] data, Boolean compress = false) {
      return JsonSerializer.Deserialize<T>(compress ? data.DecompressBytes() : data, Options);
    }

    public Byte[] AssetToByteArray(AssetObject asset) {
      return JsonSerializer.SerializeToUtf8Bytes(asset, asset.GetType(), Options);
    }

    public T AssetFromByteArray<T>(Byte[] data) where T : AssetObject {
      return JsonSerializer.Deserialize<T>(data, Options);
    }

    /// <summary>Each asset as its type name and its JSON.</summary>
    public Byte[] AssetsToByteArray(AssetObject[] assets) {
      return JsonSerializer.SerializeToUtf8Bytes(assets.Select(a => new[] { a.GetType().AssemblyQualifiedName, JsonSerializer.Serialize(a, a.GetType(), Options) }).ToArray());
    }

    public IEnumerable<AssetObject> AssetsFromByteArray(Byte[] data) {
      return JsonSerializer.Deserialize<String[][]>(data).Select(a => (AssetObject)JsonSerializer.Deserialize(a[1], Type.GetType(a[0]), Options)).ToList();
    }
  }

  [Serializable]
  public class ReplayFile {
    public DeterministicSessionConfig DeterministicConfig;
    public RuntimeConfig RuntimeConfig;
    public Byte[] InputHistory;
    public Int32 LastTick;
  }

  [Serializable]
  public class QuantumReplayFile : ReplayFile { }
}
