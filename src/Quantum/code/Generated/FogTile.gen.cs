/*
 * Builds FogTile values, of which FogSingleton stores 100 at 20 bytes each. FogTilePrototype
 * carries the Veiled fields and the Trap fields and copies all seven into the struct unchanged.
 */
namespace Quantum
{
  using Quantum;
  using Photon.Analyzer;
  using Quantum.Core;
  using Quantum.Collections;
  using static Quantum.Statics;
  using Photon.Deterministic;
  using UnityEngine.Scripting;
  using Byte = System.Byte;
  using SByte = System.SByte;
  using Int16 = System.Int16;
  using UInt16 = System.UInt16;
  using Int32 = System.Int32;
  using UInt32 = System.UInt32;
  using Int64 = System.Int64;
  using UInt64 = System.UInt64;
  using Boolean = System.Boolean;
  using String = System.String;
  using Object = System.Object;
  using FlagsAttribute = System.FlagsAttribute;
  using Math = System.Math;
}
namespace Quantum.Prototypes {
  using Quantum;
  using Photon.Analyzer;
  using Quantum.Core;
  using Quantum.Collections;
  using static Quantum.Statics;
  using Photon.Deterministic;
  using UnityEngine.Scripting;
  using Byte = System.Byte;
  using SByte = System.SByte;
  using Int16 = System.Int16;
  using UInt16 = System.UInt16;
  using Int32 = System.Int32;
  using UInt32 = System.UInt32;
  using Int64 = System.Int64;
  using UInt64 = System.UInt64;
  using Boolean = System.Boolean;
  using String = System.String;
  using Object = System.Object;
  using FlagsAttribute = System.FlagsAttribute;
  using Math = System.Math;
  [System.Serializable()]
  [PrototypeAttribute(typeof(Quantum.FogTile))]
  public unsafe class FogTilePrototype : Quantum.StructPrototype {
    /// <summary>
    /// This Byte is copied as it is, so any value from 0 to 255 passes through.
    /// </summary>
    public Byte VeiledByPlayer;
    public Int32 VeiledTurnsLeft;
    public Int32 VeiledAppliedOnTurn;
    /// <summary>
    /// QEnum8 keeps the trap kind in one byte, and Materialize casts it back to TrapKind.
    /// </summary>
    public Quantum.QEnum8<Quantum.TrapKind> Trap;
    public Int32 TrapOwner;
    public Int32 TrapAppliedOnTurn;
    public Byte TrapDir;
    /// <summary>
    /// Copies the fields one for one; frame and context are not used.
    /// </summary>
    public void Materialize(Frame frame, ref Quantum.FogTile result, in PrototypeMaterializationContext context = default(PrototypeMaterializationContext)) {
      result.VeiledByPlayer = this.VeiledByPlayer;
      result.VeiledTurnsLeft = this.VeiledTurnsLeft;
      result.VeiledAppliedOnTurn = this.VeiledAppliedOnTurn;
      result.Trap = (Quantum.TrapKind)this.Trap;
      result.TrapOwner = this.TrapOwner;
      result.TrapAppliedOnTurn = this.TrapAppliedOnTurn;
      result.TrapDir = this.TrapDir;
    }
  }
}
