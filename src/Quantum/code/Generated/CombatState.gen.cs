/*
 * Turns editor data into a CombatState component. CombatStatePrototype copies CurrentPhase,
 * ActivePlayerIndex, TurnNumber, TurnTimerTicks, SubTurnInRound, WinnerPlayerIndex and IsBotMatch
 * straight into the component. AddToEntity then attaches the result to an entity.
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
  [PrototypeAttribute(typeof(Quantum.CombatState))]
  public unsafe class CombatStatePrototype : Quantum.ComponentPrototype<Quantum.CombatState> {
    /// <summary>
    /// QEnum8 keeps the phase in one byte, and Materialize casts it back to CombatPhase.
    /// </summary>
    public Quantum.QEnum8<Quantum.CombatPhase> CurrentPhase;
    public Int32 ActivePlayerIndex;
    public Int32 TurnNumber;
    public Int32 TurnTimerTicks;
    public Int32 SubTurnInRound;
    public Int32 WinnerPlayerIndex;
    /// <summary>
    /// This is an Int32, not a bool, and it is copied as it is, so any value passes through
    /// unchanged.
    /// </summary>
    public Int32 IsBotMatch;
    /// <summary>
    /// The component starts zeroed, and the call returns true only when Set reports ComponentAdded.
    /// </summary>
    public override Boolean AddToEntity(Quantum.Core.FrameBase f, EntityRef entity, in PrototypeMaterializationContext context) {
      var c = new Quantum.CombatState();
      this.Materialize((Frame)f, ref c, in context);
      return f.Set(entity, c) == SetResult.ComponentAdded;
    }
    /// <summary>
    /// Copies the fields one for one; frame and context are not used.
    /// </summary>
    public void Materialize(Frame frame, ref Quantum.CombatState result, in PrototypeMaterializationContext context = default(PrototypeMaterializationContext)) {
      result.CurrentPhase = (Quantum.CombatPhase)this.CurrentPhase;
      result.ActivePlayerIndex = this.ActivePlayerIndex;
      result.TurnNumber = this.TurnNumber;
      result.TurnTimerTicks = this.TurnTimerTicks;
      result.SubTurnInRound = this.SubTurnInRound;
      result.WinnerPlayerIndex = this.WinnerPlayerIndex;
      result.IsBotMatch = this.IsBotMatch;
    }
  }
}
