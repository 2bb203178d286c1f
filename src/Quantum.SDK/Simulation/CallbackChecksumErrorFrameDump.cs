/*
 * Carries a frame dump received for a checksum error and turns its raw bytes into readable form on
 * demand. Init lends it a live Frame; reading Frame then deserializes FrameData into that frame
 * and swaps in the dump's session, runtime and simulation configs, saving the originals. Frame,
 * FrameDump, RuntimeConfig and Context are computed lazily, and each is cached in a tuple whose
 * Item0 flag marks it as done. Clear must be called afterwards to put the borrowed frame back and
 * reset every cache.
 */
namespace Quantum {
  using System;
  using System.IO;
  using System.Text;
  using Photon.Deterministic;

  /// <summary>
  /// Callback sent when a checksum error frame dump is being created.
  /// </summary>
  public unsafe sealed class CallbackChecksumErrorFrameDump : QuantumGame.CallbackBase {
    public Int32 ActorId;
    public Int32 FrameNumber;
    public Byte[] FrameData;
    public Byte[] RuntimeConfigBytes;
    public Byte[] ExtraBytes;
    public DeterministicSessionConfig SessionConfig;
    public IAssetSerializer Serializer;

    /// <summary>
    /// The frame lent by Init. The four fields below hold its original bytes and configs so Clear
    /// can restore them.
    /// </summary>
    private Frame _frameToOverride;
    private Byte[] _overridenFrameData;
    private SimulationConfig _overridenSimulationConfig;
    private DeterministicSessionConfig _overridenSessionConfig;
    private RuntimeConfig _overridenRuntimeConfig;

    /// <summary>
    /// Each tuple caches a lazy result. Item0 turns true after the first attempt, so a failed or
    /// null result is kept and not retried until Clear.
    /// </summary>
    private QTuple<Boolean, String> _frameDump;
    private QTuple<Boolean, Frame> _frame;
    private QTuple<Boolean, RuntimeConfig> _runtimeConfig;
    private QTuple<Boolean, ChecksumErrorFrameDumpContext> _context;

    internal CallbackChecksumErrorFrameDump(QuantumGame game) : base((Int32)CallbackId.ChecksumErrorFrameDump, game) { }

    /// <summary>
    /// Restores the configs first, then the original serialized frame bytes. The finally block
    /// resets the borrowed frame and all caches even if restoring throws, so the callback can be
    /// reused for the next dump.
    /// </summary>
    internal void Clear() {
      try {
        if (_overridenRuntimeConfig != null) {
          _frameToOverride.RuntimeConfig = _overridenRuntimeConfig;
        }

        if (_overridenSessionConfig != null) {
          _frameToOverride.SessionConfig = _overridenSessionConfig;
        }

        if (_overridenSimulationConfig != null) {
          _frameToOverride.SimulationConfig = _overridenSimulationConfig;
        }

        // This is null when deserializing the dump failed, because the Frame getter already rolled
        // the frame back to its original bytes.
        if (_overridenFrameData != null) {
          _frameToOverride.Deserialize(_overridenFrameData);
        }
      } finally {
        _frameToOverride = null;
        _overridenFrameData = null;
        _overridenSimulationConfig = null;
        _overridenSessionConfig = null;
        _overridenRuntimeConfig = null;
        _runtimeConfig = default;
        _context = default;
        _frame = default;
        _frameDump = default;
        SessionConfig = null;
        Serializer = null;
      }
    }

    /// <summary>
    /// Returns null when Init was not called or deserialization failed, and FrameDump then falls
    /// back to a raw hex print.
    /// </summary>
    public Frame Frame {
      get {
        if (_frame.Item0 == false) {

          // The tuple is marked as computed before the work is done, so a null result also stays
          // cached.
          _frame = QTuple.Create(true, (Frame)null);
          if (_frameToOverride != null) {
            // store original frame and serialized data
            Byte[] orig = _frameToOverride.Serialize();
            try {
              _frameToOverride.Deserialize(FrameData);
              // store result
              _frame = QTuple.Create(true, _frameToOverride);
              _overridenFrameData = orig;
            } catch (Exception ex) {
              Log.Warn($"Failed to deserialize dump frame. The snapshot will appear as raw data.\n{ex}");
              _frameToOverride.Deserialize(orig);
            }

            // The configs are swapped even when deserialization failed, and Clear restores them in
            // either case.
            _overridenRuntimeConfig = _frameToOverride.RuntimeConfig;
            _overridenSessionConfig = _frameToOverride.SessionConfig;
            _overridenSimulationConfig = _frameToOverride.SimulationConfig;

            // Reading RuntimeConfig and SimulationConfig here needs Serializer, RuntimeConfigBytes
            // and ExtraBytes to be set beforehand. When either result is null, the frame keeps its
            // own config.
            _frameToOverride.SessionConfig = SessionConfig;
            if (RuntimeConfig != null) {
              _frameToOverride.RuntimeConfig = RuntimeConfig;
            }
            if (SimulationConfig != null) {
              _frameToOverride.SimulationConfig = SimulationConfig;
            }
          }

        }
        return _frame.Item1;
      }
    }

    public String FrameDump {
      get {
        if (_frameDump.Item0 == false) {
          if (Frame != null) {
            // Dump everything by default
            Int32 options = DeterministicFrame.NoHistoryNoChecksums;

            // Check if there's serialized data
            if (RuntimeConfig == null) {
              options |= DeterministicFrame.NoRuntimeConfig;
            }
            // Check if there's serialized data
            if (SimulationConfig == null) {
              options |= DeterministicFrame.NoSimulationConfig;
            }

            var dbOptions = Game.Configurations.Simulation.ChecksumErrorDumpOptions;
            if (dbOptions.HasFlag(SimulationConfigChecksumErrorDumpOptions.ReadableDynamicDB)) {
              options |= DeterministicFrame.ReadableSimulationConfig;
            }
            if (dbOptions.HasFlag(SimulationConfigChecksumErrorDumpOptions.RawFPValues)) {
              options |= DeterministicFrame.RawFPValues;
            }
            if (dbOptions.HasFlag(SimulationConfigChecksumErrorDumpOptions.ComponentChecksums)) {
              options |= DeterministicFrame.ComponentChecksums;
            }
            if (dbOptions.HasFlag(SimulationConfigChecksumErrorDumpOptions.SceneMesh3D)) {
              options |= DeterministicFrame.SceneMesh3D;
            }

            _frameDump = QTuple.Create(true, Frame.DumpFrame(options));

            // Any AssetDB checksums carried by the context are appended after the dump, one "key:
            // value" line each.
            if (Context?.AssetDBChecksums != null) {
              var sb = new StringBuilder();
              sb.Append(_frameDump.Item1);
              sb.AppendLine();

              sb.AppendLine("# RECEIVED ASSETDB CHECKSUMS");
              foreach (var kvp in Context.AssetDBChecksums) {
                sb.Append(kvp.Item0).Append(": ").Append(kvp.Item1).AppendLine();
              }

              _frameDump = QTuple.Create(true, sb.ToString());
            }
          } else {
            // The frame dump may be compressed, try to uncompress. This is done only to print it.
            Byte[] frameData = FrameData;
            Boolean wasCompressed = false;
            try {
              frameData = frameData.DecompressBytes();
              wasCompressed = true;
            } catch {
            }
            // The array is pinned so that its raw address can be passed to the hex printer.
            fixed (byte* p = frameData) {
              FramePrinter frameSb = new FramePrinter();
              frameSb.AddLine($"#### RAW FRAME DUMP (was compressed: {wasCompressed}) ####");
              frameSb.ScopeBegin();
              UnmanagedUtils.PrintBytesHex(p, frameData.Length, 4 * 8, frameSb);
              frameSb.ScopeEnd();
              _frameDump = QTuple.Create(true, frameSb.ToString());
            }
          }
        }
        return _frameDump.Item1;
      }
    }

    public RuntimeConfig RuntimeConfig {
      get {
        if (_runtimeConfig.Item0 == false) {
          try {
            // Any failure, including a null Serializer, is logged and cached as null.
            _runtimeConfig = QTuple.Create(true, Serializer.ConfigFromByteArray<RuntimeConfig>(RuntimeConfigBytes, compress: true));
          } catch (Exception ex) {
            Log.Exception(ex);
            _runtimeConfig = QTuple.Create(true, (RuntimeConfig)null);
          }
        }
        return _runtimeConfig.Item1;
      }
    }

    /// <summary>
    /// This is null whenever the context could not be read.
    /// </summary>
    public SimulationConfig SimulationConfig => Context?.SimulationConfig;


    internal void Init(Frame frame) {
      _frameToOverride = frame;
    }

    public ChecksumErrorFrameDumpContext Context {
      get {
        if (_context.Item0 is false) {
          try {
            // ExtraBytes is read as a binary stream. A null or malformed buffer ends in the catch
            // block and is cached as null.
            using (var reader = new BinaryReader(new MemoryStream(ExtraBytes))) {
              _context = QTuple.Create(true, ChecksumErrorFrameDumpContext.Deserialize(Game, reader));
            }
          } catch (Exception ex) {
            Log.Exception(ex);
            _context = QTuple.Create(true, (ChecksumErrorFrameDumpContext)null);
          }
        }
        return _context.Item1;
      }
    }
    public const Int32 ID = 10;
  }
}
