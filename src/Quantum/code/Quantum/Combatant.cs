/*
 * Holds all per-combatant state in one 840-byte component: position, the HP, PA and PM values with
 * their maxima, the mark, Statuses, Decoys, the per-turn cast log, per-spell cooldown turns and
 * many turn stamps. The layout packs the one-byte enums and the 16-entry cast log into bytes 0 to
 * 19. It then places most Int32 fields at 20 to 191, the cooldown buffer at 192 to 631, two Int32
 * fields, the EntityRef at 640, and then the Status and DecoySlot arrays. GetHashCode mixes the
 * fields in declaration order, while Serialize handles one-byte fields first and then the Int32
 * fields sorted by name, so the two orders differ.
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
  using System.Runtime.InteropServices;
  using Prototypes;
  /// <summary>
  /// The size is 840: the Decoys block ends at byte 835, and four padding bytes round the total to
  /// a multiple of ALIGNMENT 8.
  /// </summary>
  [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Explicit,Size=840)]
  public unsafe struct Combatant : Quantum.IComponent {
    public const Int32 SIZE = 840;
    public const Int32 ALIGNMENT = 8;
    /// <summary>
    /// These are bytes 836 to 839, and neither GetHashCode nor Serialize reads or writes them.
    /// </summary>
    [FieldOffset(836)]
    private fixed Byte _alignment_padding_[4];
    [FieldOffset(172)]
    public Int32 PlayerIndex;
    /// <summary>
    /// Class is one byte at offset 2, between CurrentMark at 1 and the cast log at 3; Serialize
    /// writes it as a single byte.
    /// </summary>
    [FieldOffset(2)]
    public NymoraClass Class;
    [FieldOffset(52)]
    public Int32 HP;
    [FieldOffset(144)]
    public Int32 MaxHP;
    [FieldOffset(160)]
    public Int32 PA;
    [FieldOffset(148)]
    public Int32 MaxPA;
    [FieldOffset(164)]
    public Int32 PM;
    [FieldOffset(152)]
    public Int32 MaxPM;
    [FieldOffset(44)]
    public Int32 GridX;
    [FieldOffset(48)]
    public Int32 GridY;
    [FieldOffset(188)]
    public Int32 Resource;
    [FieldOffset(112)]
    public Int32 LastResourceGainOnHitTurn;
    /// <summary>
    /// Holds 8 × 16 = 128 bytes at offsets 648 to 775, read through the Statuses view.
    /// </summary>
    [FieldOffset(648)]
    [FramePrinter.FixedArray(typeof(Status), 8)]
    private fixed Byte _Statuses_[8 * 16 /*128*/];
    [FieldOffset(156)]
    public Int32 OncePerMatchUsedFlags;
    [FieldOffset(20)]
    public Int32 BonusPANextTurn;
    [FieldOffset(64)]
    public Int32 LastAmeLaceeUsedOnTurn;
    [FieldOffset(68)]
    public Int32 LastCastOnTurn;
    /// <summary>
    /// This sits at offset 19, directly after the cast log's bytes 3 to 18, and Serialize writes it
    /// as one byte.
    /// </summary>
    [FieldOffset(19)]
    public SpellId LastCastSpellId;
    [FieldOffset(76)]
    public Int32 LastCastTargetX;
    [FieldOffset(80)]
    public Int32 LastCastTargetY;
    [FieldOffset(72)]
    public Int32 LastCastSequence;
    [FieldOffset(1)]
    public MarkKind CurrentMark;
    [FieldOffset(140)]
    public Int32 MarkTurnsLeft;
    [FieldOffset(132)]
    public Int32 MarkAppliedOnTurn;
    [FieldOffset(136)]
    public Int32 MarkOwnerPlayer;
    [FieldOffset(36)]
    public Int32 DamageTakenThisRound;
    [FieldOffset(116)]
    public Int32 LastTrapTriggeredOnTurn;
    [FieldOffset(120)]
    public Int32 LastTraquenardUsedOnTurn;
    [FieldOffset(184)]
    public Int32 RepresaillesReflectsLeft;
    [FieldOffset(632)]
    public Int32 StoicismeExpiresOnTurn;
    [FieldOffset(60)]
    public Int32 HitsTakenThisRound;
    [FieldOffset(56)]
    public Int32 HitsTakenLastRound;
    [FieldOffset(40)]
    public Int32 EffondrementAnnouncedOnTurn;
    [FieldOffset(88)]
    public Int32 LastEffondrementUsedOnTurn;
    /// <summary>
    /// This sits at offset 640 so the 8-byte EntityRef lands on an 8-byte boundary. In the
    /// prototype it is a MapEntityId.
    /// </summary>
    [FieldOffset(640)]
    public EntityRef EffondrementTargetEntity;
    [FieldOffset(636)]
    public Int32 VeninStacks;
    [FieldOffset(124)]
    public Int32 LastVeninTickOnTurn;
    [FieldOffset(180)]
    public Int32 PutrefactionMarksGainedThisTurn;
    [FieldOffset(128)]
    public Int32 LastVirusFatalUsedOnTurn;
    /// <summary>
    /// Holds 3 × 20 = 60 bytes at offsets 776 to 835, just before the padding.
    /// </summary>
    [FieldOffset(776)]
    [FramePrinter.FixedArray(typeof(DecoySlot), 3)]
    private fixed Byte _Decoys_[3 * 20 /*60*/];
    [FieldOffset(108)]
    public Int32 LastPermutationOnTurn;
    [FieldOffset(104)]
    public Int32 LastPasDansLOmbreOnTurn;
    [FieldOffset(100)]
    public Int32 LastFacingForcedOnTurn;
    [FieldOffset(84)]
    public Int32 LastDagueLanceeOnTurn;
    [FieldOffset(32)]
    public Int32 DagueLanceeCountThisTurn;
    [FieldOffset(96)]
    public Int32 LastExecutionSpectraleUsedOnTurn;
    /// <summary>
    /// Facing is one byte at offset 0, and it is the first value Serialize handles.
    /// </summary>
    [FieldOffset(0)]
    public IsoFacing Facing;
    /// <summary>
    /// Holds sixteen one-byte SpellId entries at offsets 3 to 18, so SpellId values must fit in a
    /// byte.
    /// </summary>
    [FieldOffset(3)]
    [FramePrinter.FixedArray(typeof(SpellId), 16)]
    private fixed Byte _CastsThisTurnLog_[16 * 1 /*16*/];
    [FieldOffset(24)]
    public Int32 CastsThisTurnCount;
    [FieldOffset(28)]
    public Int32 CastsThisTurnLoggedTurn;
    /// <summary>
    /// Holds 110 Int32 values = 440 bytes at offsets 192 to 631. This is a public fixed buffer
    /// indexed without bounds checks, so indexes must stay in 0 to 109. It is hashed and serialized
    /// as one 110-element block.
    /// </summary>
    [FieldOffset(192)]
    public fixed Int32 SpellCooldownLastTurn[110];
    [FieldOffset(176)]
    public Int32 PrescienceGainedThisTurn;
    [FieldOffset(168)]
    public Int32 PMSpentLastTurn;
    [FieldOffset(92)]
    public Int32 LastEjectedSequence;
    /// <summary>
    /// Pins the buffer and wraps it as 8 Status entries with a 16-byte stride.
    /// </summary>
    public readonly unsafe FixedArray<Quantum.Status> Statuses {
      get {
        fixed (byte* p = _Statuses_) { return new FixedArray<Quantum.Status>(p, 16, 8); }
      }
    }
    /// <summary>
    /// Pins the buffer and wraps it as 3 DecoySlot entries with a 20-byte stride.
    /// </summary>
    public readonly unsafe FixedArray<Quantum.DecoySlot> Decoys {
      get {
        fixed (byte* p = _Decoys_) { return new FixedArray<Quantum.DecoySlot>(p, 20, 3); }
      }
    }
    /// <summary>
    /// Pins the buffer and wraps it as 16 SpellId entries with a 1-byte stride.
    /// </summary>
    public readonly unsafe FixedArray<Quantum.SpellId> CastsThisTurnLog {
      get {
        fixed (byte* p = _CastsThisTurnLog_) { return new FixedArray<Quantum.SpellId>(p, 1, 16); }
      }
    }
    /// <summary>
    /// Starts from 3449 and adds each field times 31 in declaration order. Enums enter as their
    /// integer values, the three FixedArray views go through GetArrayHashCode, and overflow wraps.
    /// </summary>
    public override Int32 GetHashCode() {
      unchecked { 
        var hash = 3449;
        hash = hash * 31 + PlayerIndex.GetHashCode();
        hash = hash * 31 + (Int32) Class;
        hash = hash * 31 + HP.GetHashCode();
        hash = hash * 31 + MaxHP.GetHashCode();
        hash = hash * 31 + PA.GetHashCode();
        hash = hash * 31 + MaxPA.GetHashCode();
        hash = hash * 31 + PM.GetHashCode();
        hash = hash * 31 + MaxPM.GetHashCode();
        hash = hash * 31 + GridX.GetHashCode();
        hash = hash * 31 + GridY.GetHashCode();
        hash = hash * 31 + Resource.GetHashCode();
        hash = hash * 31 + LastResourceGainOnHitTurn.GetHashCode();
        hash = hash * 31 + HashCodeUtils.GetArrayHashCode(Statuses);
        hash = hash * 31 + OncePerMatchUsedFlags.GetHashCode();
        hash = hash * 31 + BonusPANextTurn.GetHashCode();
        hash = hash * 31 + LastAmeLaceeUsedOnTurn.GetHashCode();
        hash = hash * 31 + LastCastOnTurn.GetHashCode();
        hash = hash * 31 + (Int32) LastCastSpellId;
        hash = hash * 31 + LastCastTargetX.GetHashCode();
        hash = hash * 31 + LastCastTargetY.GetHashCode();
        hash = hash * 31 + LastCastSequence.GetHashCode();
        hash = hash * 31 + (Int32) CurrentMark;
        hash = hash * 31 + MarkTurnsLeft.GetHashCode();
        hash = hash * 31 + MarkAppliedOnTurn.GetHashCode();
        hash = hash * 31 + MarkOwnerPlayer.GetHashCode();
        hash = hash * 31 + DamageTakenThisRound.GetHashCode();
        hash = hash * 31 + LastTrapTriggeredOnTurn.GetHashCode();
        hash = hash * 31 + LastTraquenardUsedOnTurn.GetHashCode();
        hash = hash * 31 + RepresaillesReflectsLeft.GetHashCode();
        hash = hash * 31 + StoicismeExpiresOnTurn.GetHashCode();
        hash = hash * 31 + HitsTakenThisRound.GetHashCode();
        hash = hash * 31 + HitsTakenLastRound.GetHashCode();
        hash = hash * 31 + EffondrementAnnouncedOnTurn.GetHashCode();
        hash = hash * 31 + LastEffondrementUsedOnTurn.GetHashCode();
        hash = hash * 31 + EffondrementTargetEntity.GetHashCode();
        hash = hash * 31 + VeninStacks.GetHashCode();
        hash = hash * 31 + LastVeninTickOnTurn.GetHashCode();
        hash = hash * 31 + PutrefactionMarksGainedThisTurn.GetHashCode();
        hash = hash * 31 + LastVirusFatalUsedOnTurn.GetHashCode();
        hash = hash * 31 + HashCodeUtils.GetArrayHashCode(Decoys);
        hash = hash * 31 + LastPermutationOnTurn.GetHashCode();
        hash = hash * 31 + LastPasDansLOmbreOnTurn.GetHashCode();
        hash = hash * 31 + LastFacingForcedOnTurn.GetHashCode();
        hash = hash * 31 + LastDagueLanceeOnTurn.GetHashCode();
        hash = hash * 31 + DagueLanceeCountThisTurn.GetHashCode();
        hash = hash * 31 + LastExecutionSpectraleUsedOnTurn.GetHashCode();
        hash = hash * 31 + (Int32) Facing;
        hash = hash * 31 + HashCodeUtils.GetArrayHashCode(CastsThisTurnLog);
        hash = hash * 31 + CastsThisTurnCount.GetHashCode();
        hash = hash * 31 + CastsThisTurnLoggedTurn.GetHashCode();
        // Pinning gives an Int32 pointer to the cooldown buffer, and GetArrayHashCode reads
        // exactly 110 elements from it.
        fixed (Int32* p = SpellCooldownLastTurn) {
          hash = hash * 31 + HashCodeUtils.GetArrayHashCode(p, 110);
        }
        hash = hash * 31 + PrescienceGainedThisTurn.GetHashCode();
        hash = hash * 31 + PMSpentLastTurn.GetHashCode();
        hash = hash * 31 + LastEjectedSequence.GetHashCode();
        return hash;
      }
    }
    /// <summary>
    /// The stream layout depends on this exact call sequence, so adding or reordering a field
    /// changes it.
    /// </summary>
    public static unsafe void Serialize(void* ptr, FrameSerializer serializer) {
      var p = (Combatant*)ptr;
      // Casting to Byte* makes each enum take one byte in the stream, in offset order: Facing,
      // CurrentMark, Class, the cast log, then LastCastSpellId.
      serializer.Stream.Serialize((Byte*)&p->Facing);
      serializer.Stream.Serialize((Byte*)&p->CurrentMark);
      serializer.Stream.Serialize((Byte*)&p->Class);
      ((FixedArray<Quantum.SpellId>)p->CastsThisTurnLog).Serialize(serializer, Quantum.Statics.SerializeSpellId);
      serializer.Stream.Serialize((Byte*)&p->LastCastSpellId);
      // From here the Int32 fields follow in ordinal name order, for example HP before
      // HitsTakenLastRound and PMSpentLastTurn before PlayerIndex.
      serializer.Stream.Serialize(&p->BonusPANextTurn);
      serializer.Stream.Serialize(&p->CastsThisTurnCount);
      serializer.Stream.Serialize(&p->CastsThisTurnLoggedTurn);
      serializer.Stream.Serialize(&p->DagueLanceeCountThisTurn);
      serializer.Stream.Serialize(&p->DamageTakenThisRound);
      serializer.Stream.Serialize(&p->EffondrementAnnouncedOnTurn);
      serializer.Stream.Serialize(&p->GridX);
      serializer.Stream.Serialize(&p->GridY);
      serializer.Stream.Serialize(&p->HP);
      serializer.Stream.Serialize(&p->HitsTakenLastRound);
      serializer.Stream.Serialize(&p->HitsTakenThisRound);
      serializer.Stream.Serialize(&p->LastAmeLaceeUsedOnTurn);
      serializer.Stream.Serialize(&p->LastCastOnTurn);
      serializer.Stream.Serialize(&p->LastCastSequence);
      serializer.Stream.Serialize(&p->LastCastTargetX);
      serializer.Stream.Serialize(&p->LastCastTargetY);
      serializer.Stream.Serialize(&p->LastDagueLanceeOnTurn);
      serializer.Stream.Serialize(&p->LastEffondrementUsedOnTurn);
      serializer.Stream.Serialize(&p->LastEjectedSequence);
      serializer.Stream.Serialize(&p->LastExecutionSpectraleUsedOnTurn);
      serializer.Stream.Serialize(&p->LastFacingForcedOnTurn);
      serializer.Stream.Serialize(&p->LastPasDansLOmbreOnTurn);
      serializer.Stream.Serialize(&p->LastPermutationOnTurn);
      serializer.Stream.Serialize(&p->LastResourceGainOnHitTurn);
      serializer.Stream.Serialize(&p->LastTrapTriggeredOnTurn);
      serializer.Stream.Serialize(&p->LastTraquenardUsedOnTurn);
      serializer.Stream.Serialize(&p->LastVeninTickOnTurn);
      serializer.Stream.Serialize(&p->LastVirusFatalUsedOnTurn);
      serializer.Stream.Serialize(&p->MarkAppliedOnTurn);
      serializer.Stream.Serialize(&p->MarkOwnerPlayer);
      serializer.Stream.Serialize(&p->MarkTurnsLeft);
      serializer.Stream.Serialize(&p->MaxHP);
      serializer.Stream.Serialize(&p->MaxPA);
      serializer.Stream.Serialize(&p->MaxPM);
      serializer.Stream.Serialize(&p->OncePerMatchUsedFlags);
      serializer.Stream.Serialize(&p->PA);
      serializer.Stream.Serialize(&p->PM);
      serializer.Stream.Serialize(&p->PMSpentLastTurn);
      serializer.Stream.Serialize(&p->PlayerIndex);
      serializer.Stream.Serialize(&p->PrescienceGainedThisTurn);
      serializer.Stream.Serialize(&p->PutrefactionMarksGainedThisTurn);
      serializer.Stream.Serialize(&p->RepresaillesReflectsLeft);
      serializer.Stream.Serialize(&p->Resource);
      // Moves all 110 Int32 values in one call, placed by name between Resource and
      // StoicismeExpiresOnTurn.
      serializer.Stream.SerializeBuffer(p->SpellCooldownLastTurn, 110);
      serializer.Stream.Serialize(&p->StoicismeExpiresOnTurn);
      serializer.Stream.Serialize(&p->VeninStacks);
      // The EntityRef comes after the Int32 fields, followed by the Status entries and then the
      // DecoySlot entries, each entry through its own Statics serializer.
      EntityRef.Serialize(&p->EffondrementTargetEntity, serializer);
      ((FixedArray<Quantum.Status>)p->Statuses).Serialize(serializer, Quantum.Statics.SerializeStatus);
      ((FixedArray<Quantum.DecoySlot>)p->Decoys).Serialize(serializer, Quantum.Statics.SerializeDecoySlot);
    }
  }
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
  [PrototypeAttribute(typeof(Quantum.Combatant))]
  public unsafe partial class CombatantPrototype : Quantum.ComponentPrototype<Quantum.Combatant> {
    public Int32 PlayerIndex;
    /// <summary>
    /// QEnum8 keeps the class in one byte.
    /// </summary>
    public Quantum.QEnum8<Quantum.NymoraClass> Class;
    public Int32 HP;
    public Int32 MaxHP;
    public Int32 PA;
    public Int32 MaxPA;
    public Int32 PM;
    public Int32 MaxPM;
    public Int32 GridX;
    public Int32 GridY;
    public Int32 Resource;
    public Int32 LastResourceGainOnHitTurn;
    /// <summary>
    /// This length must stay 8 to match the fixed Statuses block.
    /// </summary>
    [Quantum.ArrayLengthAttribute(8)]
    public Prototypes.StatusPrototype[] Statuses = new Prototypes.StatusPrototype[8];
    public Int32 OncePerMatchUsedFlags;
    public Int32 BonusPANextTurn;
    public Int32 LastAmeLaceeUsedOnTurn;
    public Int32 LastCastOnTurn;
    public Quantum.QEnum8<Quantum.SpellId> LastCastSpellId;
    public Int32 LastCastTargetX;
    public Int32 LastCastTargetY;
    public Int32 LastCastSequence;
    public Quantum.QEnum8<Quantum.MarkKind> CurrentMark;
    public Int32 MarkTurnsLeft;
    public Int32 MarkAppliedOnTurn;
    public Int32 MarkOwnerPlayer;
    public Int32 DamageTakenThisRound;
    public Int32 LastTrapTriggeredOnTurn;
    public Int32 LastTraquenardUsedOnTurn;
    public Int32 RepresaillesReflectsLeft;
    public Int32 StoicismeExpiresOnTurn;
    public Int32 HitsTakenThisRound;
    public Int32 HitsTakenLastRound;
    public Int32 EffondrementAnnouncedOnTurn;
    public Int32 LastEffondrementUsedOnTurn;
    /// <summary>
    /// This id only has meaning inside a map, unlike the EntityRef kept in the component.
    /// </summary>
    public Quantum.MapEntityId EffondrementTargetEntity;
    public Int32 VeninStacks;
    public Int32 LastVeninTickOnTurn;
    public Int32 PutrefactionMarksGainedThisTurn;
    public Int32 LastVirusFatalUsedOnTurn;
    /// <summary>
    /// This length must stay 3 to match the fixed Decoys block.
    /// </summary>
    [Quantum.ArrayLengthAttribute(3)]
    public Prototypes.DecoySlotPrototype[] Decoys = new Prototypes.DecoySlotPrototype[3];
    public Int32 LastPermutationOnTurn;
    public Int32 LastPasDansLOmbreOnTurn;
    public Int32 LastFacingForcedOnTurn;
    public Int32 LastDagueLanceeOnTurn;
    public Int32 DagueLanceeCountThisTurn;
    public Int32 LastExecutionSpectraleUsedOnTurn;
    public Quantum.QEnum8<Quantum.IsoFacing> Facing;
    /// <summary>
    /// These 16 one-byte entries match the cast log's 16 slots.
    /// </summary>
    [Quantum.ArrayLengthAttribute(16)]
    public Quantum.QEnum8<Quantum.SpellId>[] CastsThisTurnLog = new Quantum.QEnum8<Quantum.SpellId>[16];
    public Int32 CastsThisTurnCount;
    public Int32 CastsThisTurnLoggedTurn;
    /// <summary>
    /// This length must stay 110 to match the fixed cooldown buffer.
    /// </summary>
    [Quantum.ArrayLengthAttribute(110)]
    public Int32[] SpellCooldownLastTurn = new Int32[110];
    public Int32 PrescienceGainedThisTurn;
    public Int32 PMSpentLastTurn;
    public Int32 LastEjectedSequence;
    /// <summary>
    /// The component starts zeroed, and the call returns true only when Set reports ComponentAdded.
    /// </summary>
    public override Boolean AddToEntity(Quantum.Core.FrameBase f, EntityRef entity, in PrototypeMaterializationContext context) {
      var c = new Quantum.Combatant();
      this.Materialize((Frame)f, ref c, in context);
      return f.Set(entity, c) == SetResult.ComponentAdded;
    }
  }
}
