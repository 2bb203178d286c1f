/*
 * Builds Status values from editor data: StatusPrototype copies Kind, Magnitude, TurnsLeft and
 * AppliedOnTurn. Combatant holds eight 16-byte Status slots, which are filled from an 8-element
 * array of these prototypes.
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
  [PrototypeAttribute(typeof(Quantum.Status))]
  public unsafe class StatusPrototype : Quantum.StructPrototype {
    /// <summary>
    /// QEnum8 keeps the kind in one byte, and Materialize casts it back to StatusKind.
    /// </summary>
    public Quantum.QEnum8<Quantum.StatusKind> Kind;
    public Int32 Magnitude;
    public Int32 TurnsLeft;
    public Int32 AppliedOnTurn;
    /// <summary>
    /// Copies the fields one for one; frame and context are not used.
    /// </summary>
    public void Materialize(Frame frame, ref Quantum.Status result, in PrototypeMaterializationContext context = default(PrototypeMaterializationContext)) {
      result.Kind = (Quantum.StatusKind)this.Kind;
      result.Magnitude = this.Magnitude;
      result.TurnsLeft = this.TurnsLeft;
      result.AppliedOnTurn = this.AppliedOnTurn;
    }
  }
}
