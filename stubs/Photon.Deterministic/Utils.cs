// Stand-in for the Photon Quantum engine: native memory, CRC64, tuples, compression and logging settings.
namespace Photon.Deterministic {
  using System;
  using System.IO;
  using System.IO.Compression;
  using System.Runtime.InteropServices;

  public static unsafe class Native {
    public static Utility Utils;

    /// <summary>The C runtime's heap, through NativeMemory.</summary>
    public class Allocator {
      public void* AllocAndClear(Int32 size) {
        return NativeMemory.AllocZeroed((nuint)size);
      }

      public void Free(void* ptr) {
        NativeMemory.Free(ptr);
      }
    }

    /// <summary>
    /// Both platform allocators here are the same NativeMemory heap, whereas in Quantum each calls
    /// its own C runtime.
    /// </summary>
    public class LIBCAllocator : Allocator { }

    public class MSVCRTAllocator : Allocator { }

    public class Utility {
      public void Clear(void* ptr, Int32 size) {
        NativeMemory.Clear(ptr, (nuint)size);
      }
    }

    public class LIBCUtility : Utility { }

    public class MSVCRTUtility : Utility { }
  }

  public static class MemoryLayoutVerifier {
    public static Object Platform;

    public class DefaultPlatform { }
  }

  /// <summary>CRC-64 (ECMA-182, reflected).</summary>
  public static unsafe class CRC64 {
    static readonly UInt64[] _table = CreateTable();

    static UInt64[] CreateTable() {
      var table = new UInt64[256];
      for (UInt64 i = 0; i < 256; ++i) {
        var crc = i;
        for (var bit = 0; bit < 8; ++bit) {
          crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xC96C5795D7870F42UL : crc >> 1;
        }
        table[i] = crc;
      }
      return table;
    }

    public static UInt64 Calculate(UInt64 crc, Byte* data, Int32 length) {
      crc = ~crc;
      for (var i = 0; i < length; ++i) {
        crc = _table[(crc ^ data[i]) & 0xFF] ^ (crc >> 8);
      }
      return ~crc;
    }
  }

  public struct QTuple<T0, T1> {
    public T0 Item0;
    public T1 Item1;
  }

  public static class QTuple {
    public static QTuple<T0, T1> Create<T0, T1>(T0 item0, T1 item1) {
      return new QTuple<T0, T1> { Item0 = item0, Item1 = item1 };
    }
  }

  public static class ByteArrayUtils {
    public static Byte[] CompressBytes(this Byte[] data) {
      using (var output = new MemoryStream()) {
        using (var gzip = new GZipStream(output, CompressionLevel.Fastest)) {
          gzip.Write(data, 0, data.Length);
        }
        return output.ToArray();
      }
    }

    public static Byte[] DecompressBytes(this Byte[] data) {
      using (var gzip = new GZipStream(new MemoryStream(data), CompressionMode.Decompress))
      using (var output = new MemoryStream()) {
        gzip.CopyTo(output);
        return output.ToArray();
      }
    }
  }

  public static class FPMathUtils { }

  // Registered in Statics only: no fixed point math in this stand-in.
  public struct FP { }
  public struct FPBounds2 { }
  public struct FPBounds3 { }
  public struct FPMatrix2x2 { }
  public struct FPMatrix3x3 { }
  public struct FPMatrix4x4 { }
  public struct FPQuaternion { }
  public struct FPVector2 { }
  public struct FPVector3 { }
  public struct IntVector2 { }
  public struct IntVector3 { }
  public struct NullableFP { }
  public struct NullableFPVector2 { }
  public struct NullableFPVector3 { }
  public struct NullableNonNegativeFP { }
  public struct RNGSession { }
}
