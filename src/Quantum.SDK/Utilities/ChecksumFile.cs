/*
 * Records one checksum per call into a growable array, and later compares newly computed checksums
 * against those records, logging any mismatch. Checksums are stored as signed 64-bit values with
 * the same bits as the unsigned originals. writeIndex counts the entries actually filled.
 */
namespace Quantum {
  using System;
  using Photon.Deterministic;

  [Serializable]
  public class ChecksumFile {
    [Serializable]
    public struct ChecksumEntry {
      public Int32 Frame;
      public Int64 ChecksumAsLong;
    }

    public ChecksumEntry[] Checksums;

    public const Int32 GrowSize = 3600;

    private Int32 writeIndex;

    internal void RecordChecksum(QuantumGame game, Int32 frame, UInt64 checksum) {
      if (Checksums == null) {
        Checksums = new ChecksumEntry[GrowSize];
      }
      // The array grows by GrowSize when full. For example, at writeIndex 3600 with length 3600,
      // it becomes 7200 long.
      if (writeIndex + 1 > Checksums.Length) {
        Array.Resize(ref Checksums, Checksums.Length + GrowSize);
      }
      Checksums[writeIndex].Frame = frame;
      Checksums[writeIndex].ChecksumAsLong = ChecksumFileHelper.UlongToLong(checksum);
      writeIndex++;
    }

    internal void VerifyChecksum(QuantumGame game, Int32 frame, UInt64 checksum) {
      // Checksums must be non-null here, and an empty array means there is nothing to verify.
      if (Checksums.Length == 0) {
        return;
      }
      // Checksum file has a checksum for every simulated frame,
      // but the checksum might not be computed for that frame.
      Int32 checksumsIndex = (frame - Checksums[0].Frame) / game.Session.SessionConfig.ChecksumInterval;
      if (checksumsIndex < Checksums.Length) {
        if (Checksums[checksumsIndex].ChecksumAsLong != ChecksumFileHelper.UlongToLong(checksum)) {
          Log.Error($"Checksum mismatch in frame {frame}: {Checksums[checksumsIndex].ChecksumAsLong} != {ChecksumFileHelper.UlongToLong(checksum)}");
        }
      }
    }

    public ChecksumFile Clone() {
      if (Checksums == null) {
        return new ChecksumFile();
      }
      ChecksumFile file = new ChecksumFile();
      //do a deep copy of the array
      file.Checksums = new ChecksumEntry[writeIndex];
      Array.Copy(Checksums, file.Checksums, writeIndex);
      return file;
    }

    /// <summary>
    /// Zeroes the entries but keeps the array length, so later recording reuses the same array.
    /// </summary>
    internal void Clear() {
      writeIndex = 0;
      if (Checksums != null) {
        for (int i = 0; i < Checksums.Length; ++i) {
          Checksums[i] = default(ChecksumEntry);
        }
      }
    }
  }

  public static class ChecksumFileHelper {
    /// <summary>
    /// Reinterprets the same 64 bits, so UInt64.MaxValue becomes -1 and converts back again.
    /// </summary>
    public static unsafe Int64 UlongToLong(UInt64 value) {
      return *((Int64*)&value);
    }

    public static unsafe UInt64 LongToULong(Int64 value) {
      return *((UInt64*)&value);
    }
  }
}
