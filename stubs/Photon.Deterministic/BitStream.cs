// Stand-in for the Photon Quantum engine: a byte-aligned stream that reads or writes plain values.
namespace Photon.Deterministic {
  using System;
  using System.Runtime.CompilerServices;

  public unsafe class BitStream {
    Byte[] _data;
    Int32 _length;

    public Int32 Position;
    public Boolean Writing { get; }

    /// <summary>A stream to write to.</summary>
    public BitStream() {
      _data = new Byte[256];
      Writing = true;
    }

    /// <summary>A stream that reads the given bytes.</summary>
    public BitStream(Byte[] data) {
      _data = data;
      _length = data.Length;
    }

    public Byte[] ToArray() {
      return _data.AsSpan(0, _length).ToArray();
    }

    /// <summary>
    /// Every value takes its full sizeof(T) bytes, a Boolean included, whereas Quantum's BitStream
    /// packs values bit by bit.
    /// </summary>
    public void Serialize<T>(ref T value) where T : unmanaged {
      if (Writing) {
        Reserve(sizeof(T));
        Unsafe.WriteUnaligned(ref _data[Position], value);
        Position += sizeof(T);
        _length = Math.Max(_length, Position);
      } else {
        if (Position + sizeof(T) > _length) {
          throw new IndexOutOfRangeException("Read past the end of the stream");
        }
        value = Unsafe.ReadUnaligned<T>(ref _data[Position]);
        Position += sizeof(T);
      }
    }

    public void Serialize<T>(T* value) where T : unmanaged {
      Serialize(ref *value);
    }

    public void SerializeBuffer<T>(T* buffer, Int32 count) where T : unmanaged {
      for (Int32 i = 0; i < count; ++i) {
        Serialize(ref buffer[i]);
      }
    }

    /// <summary>A byte array with its length in front; null is written as length -1.</summary>
    public void Serialize(ref Byte[] value) {
      var length = value?.Length ?? -1;
      Serialize(ref length);
      if (Writing) {
        if (length > 0) {
          WriteBytes(value, length);
        }
      } else {
        value = length < 0 ? null : new Byte[length];
        if (length > 0) {
          ReadByteArray(value, length);
        }
      }
    }

    public Int32 ReadInt() {
      var value = 0;
      Serialize(ref value);
      return value;
    }

    public void ReadByteArray(Byte[] data, Int32 length) {
      if (Position + length > _length) {
        throw new IndexOutOfRangeException("Read past the end of the stream");
      }
      Buffer.BlockCopy(_data, Position, data, 0, length);
      Position += length;
    }

    void WriteBytes(Byte[] data, Int32 length) {
      Reserve(length);
      Buffer.BlockCopy(data, 0, _data, Position, length);
      Position += length;
      _length = Math.Max(_length, Position);
    }

    void Reserve(Int32 count) {
      if (Position + count > _data.Length) {
        Array.Resize(ref _data, Math.Max(_data.Length * 2, Position + count));
      }
    }
  }
}
