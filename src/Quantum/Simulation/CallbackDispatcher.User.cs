namespace Quantum  {
  using System;
  using System.Collections.Generic;
  using Photon.Deterministic;
  using Quantum.Core;

  public class CallbackDispatcher : DispatcherBase, ICallbackDispatcher {
    /// <summary>
    /// Returns the built in callback types and their ids.
    /// </summary>
    protected static Dictionary<Type, Int32> GetBuiltInTypes() {
      // Each callback type maps to its own ID. Dictionary.Add throws ArgumentException on a
      // duplicate type, so each type can be registered only once.
      var dictionary = new Dictionary<Type, Int32>();
      dictionary.Add(typeof(CallbackChecksumComputed), CallbackChecksumComputed.ID);
      dictionary.Add(typeof(CallbackChecksumError), CallbackChecksumError.ID);
      dictionary.Add(typeof(CallbackChecksumErrorFrameDump), CallbackChecksumErrorFrameDump.ID);
      dictionary.Add(typeof(CallbackEventCanceled), CallbackEventCanceled.ID);
      dictionary.Add(typeof(CallbackEventConfirmed), CallbackEventConfirmed.ID);
      dictionary.Add(typeof(CallbackGameDestroyed), CallbackGameDestroyed.ID);
      dictionary.Add(typeof(CallbackGameInit), CallbackGameInit.ID);
      dictionary.Add(typeof(CallbackGameStarted), CallbackGameStarted.ID);
      dictionary.Add(typeof(CallbackGameResynced), CallbackGameResynced.ID);
      dictionary.Add(typeof(CallbackInputConfirmed), CallbackInputConfirmed.ID);
      dictionary.Add(typeof(CallbackPollInput), CallbackPollInput.ID);
      dictionary.Add(typeof(CallbackSimulateFinished), CallbackSimulateFinished.ID);
      dictionary.Add(typeof(CallbackUpdateView), CallbackUpdateView.ID);
      dictionary.Add(typeof(CallbackPluginDisconnect), CallbackPluginDisconnect.ID);
      dictionary.Add(typeof(CallbackLocalPlayerAddConfirmed), CallbackLocalPlayerAddConfirmed.ID);
      dictionary.Add(typeof(CallbackLocalPlayerRemoveConfirmed), CallbackLocalPlayerRemoveConfirmed.ID);
      dictionary.Add(typeof(CallbackLocalPlayerAddFailed), CallbackLocalPlayerAddFailed.ID);
      dictionary.Add(typeof(CallbackLocalPlayerRemoveFailed), CallbackLocalPlayerRemoveFailed.ID);
      dictionary.Add(typeof(CallbackTaskProfilerReportGenerated), CallbackTaskProfilerReportGenerated.ID);
      return dictionary;
    }

    /// <summary>
    /// Create a new instance with all callback types including the built in callback types.
    /// </summary>
    public CallbackDispatcher() : base(GetBuiltInTypes()) {
    }

    /// <summary>
    /// Create a new instance with the given callback types.
    /// </summary>
    protected CallbackDispatcher(Dictionary<Type, Int32> callbackTypes) : base(callbackTypes) {
    }

    /// <inheritdoc/>
    public Boolean Publish(CallbackBase e) {
      // Dispatch is keyed by e.ID, not by the runtime type of e.
      return InvokeMeta(e.ID, e);
    }

    /// <inheritdoc/>
    public Boolean HasAnyListeners(CallbackBase e) {
      return HasAnyActiveListeners(e.ID, e);
    }
  }

  /// <summary>
  /// Public access to internal members for replay file callback dumps.
  /// Must be public to be serializable by all serializer types.
  /// </summary>
  public class ChecksumErrorFrameDumpContext {
    
    public SimulationConfig SimulationConfig;
    public QTuple<AssetGuid, UInt64>[] AssetDBChecksums;

    /// <summary>
    /// This constructor is used only by Deserialize, which fills the fields from the stream.
    /// </summary>
    private ChecksumErrorFrameDumpContext() {
    }

    // This constructor uses the game object to pull in assets from the asset db.
    // Typically this isn't possible since the callbacks execute in an isolated
    // thread, but this was deemed safe since the game object is not modifed.
    public unsafe ChecksumErrorFrameDumpContext(QuantumGame game, Frame frame) {
      var dumpOptions = game.Configurations.Simulation.ChecksumErrorDumpOptions;

      SimulationConfig = game.Configurations.Simulation;

      // Checksums are collected only when the SendAssetDBChecksums flag is set. Otherwise
      // AssetDBChecksums stays null and Serialize writes a count of zero.
      if ((dumpOptions & SimulationConfigChecksumErrorDumpOptions.SendAssetDBChecksums) == SimulationConfigChecksumErrorDumpOptions.SendAssetDBChecksums) {
        var assets = frame.Context.ResourceManager.LoadAllAssets<AssetObject>();
        // this list will always have the same order no
        // matter where it is executed
        assets.Sort((a, b) => a.Guid.CompareTo(b.Guid));
        AssetDBChecksums = new QTuple<AssetGuid, UInt64>[assets.Count];

        for (int i = 0; i < assets.Count; ++i) {
          var bytes = frame.Context.AssetSerializer.AssetToByteArray(assets[i]);
          // The byte array is pinned so that CRC64 can read it through a pointer.
          fixed(Byte* ptr = bytes) {
            // The CRC64 is seeded with 0 and computed over the asset's serialized bytes. It is
            // stored at the asset's sorted index together with its guid.
            var checksum = CRC64.Calculate(0, ptr, bytes.Length);
            AssetDBChecksums[i] = QTuple.Create(assets[i].Guid, checksum);
          }
        }
      }
    }

    public void Serialize(QuantumGame game, System.IO.BinaryWriter writer) {
      // The layout is an Int32 count, then an Int64 guid and a UInt64 checksum per entry, then an
      // Int32 config length and the config bytes. Deserialize reads the same order. For example, 2
      // assets and a 100-byte config give 4 + 2*16 + 4 + 100 = 140 bytes.
      writer.Write(AssetDBChecksums?.Length ?? 0);
      if (AssetDBChecksums != null) {
        foreach (var kv in AssetDBChecksums) {
          writer.Write(kv.Item0.Value);
          writer.Write(kv.Item1);
        }
      }

      // config for current frame only
      if (SimulationConfig != null) {
        var simulationConfigBytes = game.AssetSerializer.AssetToByteArray(SimulationConfig);
        writer.Write(simulationConfigBytes.Length);
        writer.Write(simulationConfigBytes);
      } else {
        // A zero length stands for no config, and Deserialize then leaves SimulationConfig null.
        writer.Write( 0);
      }
    }

    public static ChecksumErrorFrameDumpContext Deserialize(QuantumGame game, System.IO.BinaryReader reader) {
      var res = new ChecksumErrorFrameDumpContext();

      var assetChecksums = reader.ReadInt32();
      // A count of zero or less leaves AssetDBChecksums null. This means an empty array written
      // with a count of 0 is read back as null.
      if (assetChecksums > 0) {
        res.AssetDBChecksums = new QTuple<AssetGuid, UInt64>[assetChecksums];
        for (int i = 0; i < assetChecksums; ++i) {
          var guid = reader.ReadInt64();
          var crc  = reader.ReadUInt64();
          res.AssetDBChecksums[i] = QTuple.Create(new AssetGuid(guid), crc);
        }
      }

      var simulationConfigBytesLength = reader.ReadInt32();
      // The config is read only when the length is positive, so a length of 0 leaves
      // SimulationConfig null.
      if (simulationConfigBytesLength > 0) {
        var simulationConfigBytes = reader.ReadBytes(simulationConfigBytesLength);
        res.SimulationConfig = game.AssetSerializer.AssetFromByteArray<SimulationConfig>(simulationConfigBytes);
      }

      return res;
    }
  }
}
