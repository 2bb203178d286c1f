// Stand-in for the Photon Quantum engine: logging, the frame printer and the prototype base types.
namespace Quantum.Collections { }

namespace Quantum.Profiling {
  public class ProfilerContextData { }
}

namespace Quantum {
  using System;
  using System.Text;
  using Quantum.Core;

  public enum LogLevel {
    Debug,
    Info,
    Warn,
    Error,
  }

  [Flags]
  public enum TraceChannels {
    None = 0,
  }

  public struct LogSettings {
    public LogLevel Level;

    /// <summary>
    /// channels is ignored and only the level is kept, unlike Quantum's LogSettings, which also
    /// holds trace channels.
    /// </summary>
    public LogSettings(LogLevel level, TraceChannels channels) {
      Level = level;
    }
  }

  /// <summary>Writes to the standard error from the level set on (Warn by default).</summary>
  public static class Log {
    static LogLevel _level = LogLevel.Warn;

    public static void InitializeForConsole(LogSettings settings) {
      _level = settings.Level;
    }

    public static void Warn(String message) => Write(LogLevel.Warn, message);
    public static void Error(String message) => Write(LogLevel.Error, message);
    public static void Exception(Exception exception) => Write(LogLevel.Error, exception.ToString());

    static void Write(LogLevel level, String message) {
      if (level >= _level) {
        Console.Error.WriteLine($"[{level}] {message}");
      }
    }
  }

  public class FramePrinter {
    readonly StringBuilder _text = new StringBuilder();
    Int32 _depth;

    public sealed class FixedArrayAttribute : Attribute {
      public FixedArrayAttribute(Type elementType, Int32 length) { }
    }

    public static void EnsureNotStripped() { }

    public static void EnsurePrimitiveNotStripped<T>() { }

    public void AddLine(String line) {
      _text.Append(' ', _depth * 2).AppendLine(line);
    }

    public void ScopeBegin() {
      AddLine("{");
      _depth++;
    }

    public void ScopeEnd() {
      _depth--;
      AddLine("}");
    }

    public override String ToString() => _text.ToString();
  }

  public static unsafe class UnmanagedUtils {
    public static void PrintBytesHex(Byte* ptr, Int32 count, Int32 bytesPerLine, FramePrinter printer) {
      for (var i = 0; i < count; i += bytesPerLine) {
        printer.AddLine(Convert.ToHexString(new ReadOnlySpan<Byte>(ptr + i, Math.Min(bytesPerLine, count - i))));
      }
    }
  }

  public sealed class PrototypeAttribute : Attribute {
    public PrototypeAttribute(Type type) { }
  }

  public sealed class ArrayLengthAttribute : Attribute {
    public ArrayLengthAttribute(Int32 length) { }
  }

  public struct PrototypeMaterializationContext { }

  public abstract class ComponentPrototype {
    public abstract Boolean AddToEntity(FrameBase f, EntityRef entity, in PrototypeMaterializationContext context);
  }

  public abstract class ComponentPrototype<T> : ComponentPrototype where T : unmanaged, IComponent { }

  public abstract class StructPrototype { }

  public static class PrototypeValidator {
    /// <summary>There are no map entities in the stand-in: the link stays empty.</summary>
    public static void FindMapEntity(MapEntityId id, in PrototypeMaterializationContext context, out EntityRef result) {
      result = EntityRef.None;
    }
  }

  /// <summary>A one-byte enum value.</summary>
  [Serializable]
  public unsafe struct QEnum8<T> where T : unmanaged, Enum {
    public Byte Value;

    public static implicit operator T(QEnum8<T> value) => *(T*)&value.Value;
    public static implicit operator QEnum8<T>(T value) => new QEnum8<T> { Value = *(Byte*)&value };
  }
}
