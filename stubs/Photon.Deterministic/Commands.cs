// Stand-in for the Photon Quantum engine: commands and their factories.
namespace Photon.Deterministic {
  using System;
  using System.Collections.Generic;

  public interface IDeterministicCommandFactory {
    Type CommandType { get; }
    DeterministicCommand GetCommandInstance();
    void DisposeCommandInstance(DeterministicCommand command);
  }

  /// <summary>A command is its own factory: it creates a new instance of its type.</summary>
  public abstract class DeterministicCommand : IDeterministicCommandFactory {
    public abstract void Serialize(BitStream stream);

    Type IDeterministicCommandFactory.CommandType => GetType();

    DeterministicCommand IDeterministicCommandFactory.GetCommandInstance() {
      return (DeterministicCommand)Activator.CreateInstance(GetType());
    }

    void IDeterministicCommandFactory.DisposeCommandInstance(DeterministicCommand command) { }
  }

  public class DeterministicCommandPool<T> : IDeterministicCommandFactory where T : DeterministicCommand, new() {
    readonly Stack<T> _pool = new Stack<T>();

    public Type CommandType => typeof(T);

    public DeterministicCommand GetCommandInstance() {
      return _pool.Count > 0 ? _pool.Pop() : new T();
    }

    public void DisposeCommandInstance(DeterministicCommand command) {
      _pool.Push((T)command);
    }
  }

  public abstract class DeterministicFrame {
    public const Int32 NoHistoryNoChecksums = 1 << 0;
    public const Int32 NoRuntimeConfig = 1 << 1;
    public const Int32 NoSimulationConfig = 1 << 2;
    public const Int32 ReadableSimulationConfig = 1 << 3;
    public const Int32 RawFPValues = 1 << 4;
    public const Int32 ComponentChecksums = 1 << 5;
    public const Int32 SceneMesh3D = 1 << 6;

    public Int32 Number { get; internal set; }
  }
}
