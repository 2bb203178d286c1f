/*
 * Defines the prototype for Input, which carries no data here: InputPrototype has one hidden
 * placeholder field, and its Materialize leaves the result as it was.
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
  [PrototypeAttribute(typeof(Quantum.Input))]
  public unsafe class InputPrototype : Quantum.StructPrototype {
    /// <summary>
    /// This field is hidden from the Unity inspector and never read by Materialize.
    /// </summary>
    [UnityEngine.HideInInspector()]
    public Int32 _empty_prototype_dummy_field_;
    /// <summary>
    /// The body is empty, so the Input passed by ref keeps its existing values, and frame and
    /// context are ignored.
    /// </summary>
    public void Materialize(Frame frame, ref Quantum.Input result, in PrototypeMaterializationContext context = default(PrototypeMaterializationContext)) {
    }
  }
}
