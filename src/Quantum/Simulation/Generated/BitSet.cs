/*
 * Fixed-size bit sets stored inline as arrays of 64-bit words, in five widths: 2048, 256, 4096,
 * 512 and 6 bits. Each struct maps a bit index to word bit / 64 and position bit % 64, so Set,
 * Clear and IsSet touch a single word, while ClearAll, GetSetCount, IsAnySet and GetHashCode work
 * over the whole word array. Each of these methods pins the fixed buffer with a fixed statement
 * before reading or writing through a pointer. The structs share no state, and each instance owns
 * its own words.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Photon.Deterministic;
using static Photon.Deterministic.FPMathUtils;

namespace Quantum {
  [StructLayout(LayoutKind.Explicit)]
  public unsafe partial struct BitSet2048 {
    /// <summary>
    /// SIZE is the byte size of Bits: 32 words × 8 bytes = 256, and it is the length ClearAll
    /// passes to the clear call.
    /// </summary>
    public const Int32 SIZE = 256;
    public const Int32 ALIGNMENT = 8;
    /// <summary>
    /// Explicit layout places the 32-word buffer at offset 0, and 32 × 64 = 2048 bits, matching
    /// BitsSize.
    /// </summary>
    [FieldOffset(0)] public fixed ulong Bits[32];
    public const Int32 BitsSize = 2048;
    public Int32 Length => BitsSize;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Set(Int32 bit) {
      fixed (ulong* ptr = Bits) {
        // For bit 130 the word is 130 / 64 = 2 and the position is 130 % 64 = 2, so 0b100 is ORed
        // into word 2. The cast to ulong before shifting lets positions 32 to 63 be reached, which
        // a 32-bit shift would not.
        ptr[bit / 64] |= ((ulong)1 << (bit % 64));
      }
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Clear(Int32 bit) {
      fixed (ulong* ptr = Bits) {
        // The inverted one-bit mask zeroes only the chosen bit and leaves every other bit of the
        // word unchanged.
        ptr[bit / 64] &= ~((ulong)1 << (bit % 64));
      }
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void ClearAll() {
      fixed (ulong* ptr = Bits) {
        // The whole buffer is cleared in one call sized in bytes by SIZE, not in words.
        Photon.Deterministic.Native.Utils.Clear(ptr, SIZE);
      }
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool IsSet(Int32 bit) {
      fixed (ulong* ptr = Bits) {
        // Uses the same word and position split as Set, and returns true when the masked bit is
        // nonzero.
        return (ptr[bit / 64] & ((ulong)1 << (bit % 64))) != 0;
      }
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Int32 GetSetCount() {
      fixed (ulong* ptr = Bits) {
        var result = default(Int32);
        // Sums the per-word counts over all 32 words, so the total lies between 0 and 2048.
        for (var i = 0; i < 32; i++) {
          result += Maths.CountSetBits(ptr[i]);
        }
        return result;
      }
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Boolean IsAnySet() {
      fixed (ulong* ptr = Bits) {
        // Stops at the first nonzero word. An empty set reads all 32 words, while a set with bit 0
        // on reads only one.
        for (var i = 0; i < 32; i++) {
          if (ptr[i] != 0) {
            return true;
          }
        }
        return false;
      }
    }
    public override Int32 GetHashCode() {
      // unchecked lets the multiply-and-add wrap on overflow instead of throwing.
      unchecked {
        var hash = 3319;
        // The seed is multiplied by 31 and the hash of all 32 words is added, so equal bit
        // patterns give equal hashes.
        fixed (ulong* ptr = Bits) { hash = hash * 31 + HashCodeUtils.GetArrayHashCode(ptr, 32, 0); }
        return hash;
      }
    }
  }
  [StructLayout(LayoutKind.Explicit)]
  public unsafe partial struct BitSet256 {
    /// <summary>
    /// SIZE is 4 words × 8 bytes = 32.
    /// </summary>
    public const Int32 SIZE = 32;
    public const Int32 ALIGNMENT = 8;
    [FieldOffset(0)] public fixed ulong Bits[4];
    public const Int32 BitsSize = 256;
    public Int32 Length => BitsSize;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Set(Int32 bit) {
      fixed (ulong* ptr = Bits) {
        ptr[bit / 64] |= ((ulong)1 << (bit % 64));
      }
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Clear(Int32 bit) {
      fixed (ulong* ptr = Bits) {
        ptr[bit / 64] &= ~((ulong)1 << (bit % 64));
      }
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void ClearAll() {
      fixed (ulong* ptr = Bits) {
        Photon.Deterministic.Native.Utils.Clear(ptr, SIZE);
      }
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool IsSet(Int32 bit) {
      fixed (ulong* ptr = Bits) {
        return (ptr[bit / 64] & ((ulong)1 << (bit % 64))) != 0;
      }
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Int32 GetSetCount() {
      fixed (ulong* ptr = Bits) {
        var result = default(Int32);
        {
          // With only four words, the count is written out word by word rather than looped. The
          // sum equals a loop over words 0 to 3.
          result += Maths.CountSetBits(ptr[0]);
          result += Maths.CountSetBits(ptr[1]);
          result += Maths.CountSetBits(ptr[2]);
          result += Maths.CountSetBits(ptr[3]);
        }
        return result;
      }
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Boolean IsAnySet() {
      fixed (ulong* ptr = Bits) {
        // Each word is checked in order, and the method returns at the first nonzero one.
        if (ptr[0] != 0) {
          return true;
        }
        if (ptr[1] != 0) {
          return true;
        }
        if (ptr[2] != 0) {
          return true;
        }
        if (ptr[3] != 0) {
          return true;
        }
        return false;
      }
    }
    public override Int32 GetHashCode() {
      unchecked {
        var hash = 14057;
        fixed (ulong* ptr = Bits) { hash = hash * 31 + HashCodeUtils.GetArrayHashCode(ptr, 4, 0); }
        return hash;
      }
    }
  }
  [StructLayout(LayoutKind.Explicit)]
  public unsafe partial struct BitSet4096 {
    /// <summary>
    /// SIZE is 64 words × 8 bytes = 512.
    /// </summary>
    public const Int32 SIZE = 512;
    public const Int32 ALIGNMENT = 8;
    [FieldOffset(0)] public fixed ulong Bits[64];
    public const Int32 BitsSize = 4096;
    public Int32 Length => BitsSize;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Set(Int32 bit) {
      fixed (ulong* ptr = Bits) {
        ptr[bit / 64] |= ((ulong)1 << (bit % 64));
      }
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Clear(Int32 bit) {
      fixed (ulong* ptr = Bits) {
        ptr[bit / 64] &= ~((ulong)1 << (bit % 64));
      }
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void ClearAll() {
      fixed (ulong* ptr = Bits) {
        Photon.Deterministic.Native.Utils.Clear(ptr, SIZE);
      }
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool IsSet(Int32 bit) {
      fixed (ulong* ptr = Bits) {
        return (ptr[bit / 64] & ((ulong)1 << (bit % 64))) != 0;
      }
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Int32 GetSetCount() {
      fixed (ulong* ptr = Bits) {
        var result = default(Int32);
        // Counts over 64 words, so the total ranges from 0 to 4096.
        for (var i = 0; i < 64; i++) {
          result += Maths.CountSetBits(ptr[i]);
        }
        return result;
      }
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Boolean IsAnySet() {
      fixed (ulong* ptr = Bits) {
        for (var i = 0; i < 64; i++) {
          if (ptr[i] != 0) {
            return true;
          }
        }
        return false;
      }
    }
    public override Int32 GetHashCode() {
      unchecked {
        var hash = 1433;
        fixed (ulong* ptr = Bits) { hash = hash * 31 + HashCodeUtils.GetArrayHashCode(ptr, 64, 0); }
        return hash;
      }
    }
  }
  [StructLayout(LayoutKind.Explicit)]
  public unsafe partial struct BitSet512 {
    /// <summary>
    /// SIZE is 8 words × 8 bytes = 64.
    /// </summary>
    public const Int32 SIZE = 64;
    public const Int32 ALIGNMENT = 8;
    [FieldOffset(0)] public fixed ulong Bits[8];
    public const Int32 BitsSize = 512;
    public Int32 Length => BitsSize;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Set(Int32 bit) {
      fixed (ulong* ptr = Bits) {
        ptr[bit / 64] |= ((ulong)1 << (bit % 64));
      }
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Clear(Int32 bit) {
      fixed (ulong* ptr = Bits) {
        ptr[bit / 64] &= ~((ulong)1 << (bit % 64));
      }
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void ClearAll() {
      fixed (ulong* ptr = Bits) {
        Photon.Deterministic.Native.Utils.Clear(ptr, SIZE);
      }
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool IsSet(Int32 bit) {
      fixed (ulong* ptr = Bits) {
        return (ptr[bit / 64] & ((ulong)1 << (bit % 64))) != 0;
      }
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Int32 GetSetCount() {
      fixed (ulong* ptr = Bits) {
        var result = default(Int32);
        for (var i = 0; i < 8; i++) {
          result += Maths.CountSetBits(ptr[i]);
        }
        return result;
      }
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Boolean IsAnySet() {
      fixed (ulong* ptr = Bits) {
        for (var i = 0; i < 8; i++) {
          if (ptr[i] != 0) {
            return true;
          }
        }
        return false;
      }
    }
    public override Int32 GetHashCode() {
      unchecked {
        var hash = 17491;
        fixed (ulong* ptr = Bits) { hash = hash * 31 + HashCodeUtils.GetArrayHashCode(ptr, 8, 0); }
        return hash;
      }
    }
  }
  [StructLayout(LayoutKind.Explicit)]
  public unsafe partial struct BitSet6 {
    public const Int32 SIZE = 8;
    public const Int32 ALIGNMENT = 8;
    /// <summary>
    /// A single word holds all six bits, and every index from 0 to 5 maps to word 0.
    /// </summary>
    [FieldOffset(0)] public fixed ulong Bits[1];
    public const Int32 BitsSize = 6;
    /// <summary>
    /// Returns the literal 6, the same value as BitsSize.
    /// </summary>
    public Int32 Length => 6;
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Set(Int32 bit) {
      fixed (ulong* ptr = Bits) {
        ptr[bit / 64] |= ((ulong)1 << (bit % 64));
      }
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void Clear(Int32 bit) {
      fixed (ulong* ptr = Bits) {
        ptr[bit / 64] &= ~((ulong)1 << (bit % 64));
      }
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void ClearAll() {
      fixed (ulong* ptr = Bits) {
        // Clears the one 8-byte word, the same count as SIZE.
        Photon.Deterministic.Native.Utils.Clear(ptr, 8);
      }
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool IsSet(Int32 bit) {
      fixed (ulong* ptr = Bits) {
        return (ptr[bit / 64] & ((ulong)1 << (bit % 64))) != 0;
      }
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Int32 GetSetCount() {
      fixed (ulong* ptr = Bits) {
        var result = default(Int32);
        {
          // Masking with 63 (binary 111111) keeps only positions 0 to 5. For a word of 0b11000001
          // (193), 193 & 63 = 1, so the count is 1.
          result += Maths.CountSetBits(ptr[0] & 63);
        }
        return result;
      }
    }
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Boolean IsAnySet() {
      fixed (ulong* ptr = Bits) {
        // The same six-bit mask applies, so bits above position 5 do not make the set count as
        // non-empty.
        if ((ptr[0] & 63) != 0) {
          return true;
        }
        return false;
      }
    }
    public override Int32 GetHashCode() {
      unchecked {
        var hash = 13669;
        fixed (ulong* ptr = Bits) { hash = hash * 31 + HashCodeUtils.GetArrayHashCode(ptr, 1, 0); }
        return hash;
      }
    }
  }
}
