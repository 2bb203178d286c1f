/*
 * Defines the frame-wide global state block, the per-player input record, the byte-backed game
 * enums, and the serializers and frame hooks that tie them together. When a Frame is allocated, it
 * reserves one zeroed `_globals_` block and a FrameEvents helper. Serializing the frame walks
 * `_globals_` and, inside it, the input slots, in one fixed field order. Combat-related structs
 * (CombatState, DecoySlot, FogTile, Tile, Status, ObstacleTile) each have their own Serialize
 * routine, which reads and writes with the same code. Prototype classes at the end copy
 * editor-side data into live components, clamping array contents to each component's fixed
 * capacity.
 */
namespace Quantum {
    using System;
    using System.Runtime.InteropServices;
    using Photon.Deterministic;
    using Quantum;
    using Quantum.Profiling;
    using UnityEngine.Scripting;

    [StructLayout(LayoutKind.Explicit)]
    public unsafe partial struct _globals_ {
        /// <summary>
        /// Each field sits at an explicit byte offset, and SIZE and ALIGNMENT below must agree with
        /// them, so adding or resizing a field means shifting every later offset. For example, the
        /// input buffer starts at 604 and spans 24 bytes to 628, and the next field starts at 632,
        /// which is a multiple of 8.
        /// </summary>
        [FieldOffset(0)]
        public AssetRef<Map> Map;
        [FieldOffset(8)]
        public FP DeltaTime;
        [FieldOffset(16)]
        public NavMeshRegionMask NavMeshRegions;
        [FieldOffset(80)]
        public PhysicsEngineState PhysicsState2D;
        [FieldOffset(96)]
        public PhysicsEngineState PhysicsState3D;
        [FieldOffset(112)]
        public RNGSession RngSession;
        [FieldOffset(128)]
        public FrameMetaData FrameMetaData;
        [FieldOffset(176)]
        public BitSet1024 Systems;
        [FieldOffset(304)]
        public PhysicsSceneSettings PhysicsSettings;
        [FieldOffset(600)]
        public Int32 PlayerConnectedCount;
        /// <summary>
        /// The raw buffer holds six Input slots of 4 bytes each (6 × 4 = 24), matching Input.SIZE
        /// and Input.MaxCount. The FramePrinter attribute lets the buffer be printed as an Input
        /// array rather than as bytes.
        /// </summary>
        [FieldOffset(604)]
        [FramePrinter.FixedArrayAttribute(typeof(Input), 6)]
        private fixed Byte _input_[24];
        [FieldOffset(632)]
        public BitSet6 PlayerLastConnectionState;
        public FixedArray<Input> input {
            get {
                // Wraps the buffer in a FixedArray with an element stride of 4 and a length of 6,
                // so index i addresses bytes 604 + 4·i of the struct.
                fixed (byte* p = _input_) { return new FixedArray<Input>(p, 4, 6); }
            }
        }
        /// <summary>
        /// SIZE must cover the last field at offset 632 plus its storage, padded to the 8-byte
        /// ALIGNMENT.
        /// </summary>
        public const Int32 SIZE = 640;
        public const Int32 ALIGNMENT = 8;
        /// <summary>
        /// Delegates to SerializeCodeGen in the other part of this struct. That method handles both
        /// reading and writing through the same serializer, in one fixed field order.
        /// </summary>
        public static void Serialize(void* ptr, FrameSerializer serializer) {
            SerializeCodeGen(ptr, serializer);
        }
        public void ClearPointers(Quantum.Core.FrameBase f, EntityRef entity) {
            // _globals_ doesn't contain pointers
        }
        /// <summary>Allocates all pointers of type <see cref="Quantum._globals_" /> and its fields recursively. Number of pointer to allocate: 0.</summary>
        /// <param name="f">A Frame.</param>
        public void AllocatePointers(Quantum.Core.FrameBase f, EntityRef entity) {
            // _globals_ doesn't contain pointers
        }
        /// <summary>
        /// Folds the fields in declaration order using the multiply-by-31 scheme, seeded with
        /// 12473. The unchecked block lets the products wrap instead of throwing. Example: after
        /// Map the hash is 12473·31 + h = 386663 + h, where h is Map's hash. Reordering these lines
        /// changes every resulting value.
        /// </summary>
        public override int GetHashCode() {
            unchecked {
                Int32 hash = 12473;
                hash = hash * 31 + (Int32)Map.GetHashCode();
                hash = hash * 31 + (Int32)DeltaTime.GetHashCode();
                hash = hash * 31 + (Int32)NavMeshRegions.GetHashCode();
                hash = hash * 31 + (Int32)PhysicsState2D.GetHashCode();
                hash = hash * 31 + (Int32)PhysicsState3D.GetHashCode();
                hash = hash * 31 + (Int32)RngSession.GetHashCode();
                hash = hash * 31 + (Int32)FrameMetaData.GetHashCode();
                hash = hash * 31 + (Int32)Systems.GetHashCode();
                hash = hash * 31 + (Int32)PhysicsSettings.GetHashCode();
                hash = hash * 31 + (Int32)PlayerConnectedCount.GetHashCode();
                // The six-slot view is copied into a local so it can be passed by ref to
                // HashCodeUtils.GetArrayHashCode.
                var arrayhash = input;
                hash = hash * 31 + (Int32)Quantum.HashCodeUtils.GetArrayHashCode(ref arrayhash, 0);
                hash = hash * 31 + (Int32)PlayerLastConnectionState.GetHashCode();
                return hash;
            }
        }
    }
}
namespace Quantum {
    using System;
    using System.Runtime.InteropServices;
    using Photon.Deterministic;
    using Quantum;
    using Quantum.Profiling;
    using UnityEngine.Scripting;

    /// <summary>A platform independent abstract player input mapping.</summary>
    [StructLayout(LayoutKind.Explicit)]
    public unsafe partial struct Input {
        /// <summary>
        /// Input declares no data fields, only this 4-byte padding. That padding gives it SIZE 4
        /// and keeps each of the six slots in `_globals_` exactly 4 bytes wide.
        /// </summary>
        [FieldOffset(0)]
        private fixed Byte _alignment_padding_[4];
        /// <summary>The byte size of the <see cref="Quantum.Input" />(4 byte(s)).</summary>
        public const Int32 SIZE = 4;
        public const Int32 ALIGNMENT = 4;
        private static void SerializeCodeGen(void* ptr, FrameSerializer serializer) {
            Input* p = (Input*)ptr;
        }
        /// <summary>
        /// The value 6 equals the number of Input slots reserved in `_globals_`, so the two must
        /// change together.
        /// </summary>
        private static void GetMaxCountCodeGen(ref int maxCount) {
            maxCount = 6;
        }
        /// <summary>
        /// Read starts from a zeroed Input and lets Serialize fill it, which suits a serializer in
        /// reading mode. Write passes the address of its by-value copy, so the caller's value is
        /// not touched.
        /// </summary>
        public static Input Read(FrameSerializer serializer) {
            Input value = default;
            Serialize(&value, serializer);
            return value;
        }
        public static void Write(FrameSerializer serializer, Input i) {
            Serialize(&i, serializer);
        }
        /// <summary>Serializes the <see cref="Quantum.Input" /> using the <paramref name="serializer" />.</summary>
        /// <param name="input">A pointer to the <see cref="Quantum.Input" />.</param>
        /// <param name="serializer">A <see cref="FrameSerializer" />.</param>
        public static void Serialize(void* input, FrameSerializer serializer) {
            SerializeCodeGen(input, serializer);
        }
        public static Int32 MAX_COUNT { get { return MaxCount; } }
        public static Int32 MaxCount {
            get {
                var result = default(Int32);
                GetMaxCountCodeGen(ref result);
                return result;
            }
        }
        /// <summary>
        /// With no fields to mix in, every Input hashes to the seed 19249.
        /// </summary>
        public override Int32 GetHashCode() {
            unchecked {
                var hash = 19249;
                return hash;
            }
        }
        public Boolean IsDown(InputButtons button) {
            return false;
        }
        public Boolean WasPressed(InputButtons button) {
            return false;
        }
    }
}
namespace Quantum {
    using System;
    using System.Runtime.InteropServices;
    using Photon.Deterministic;
    using Quantum;
    using Quantum.Profiling;
    using UnityEngine.Scripting;

    /// <summary>
    /// All enums here are byte-backed, and their members take implicit values from 0 in declaration
    /// order, for example WaitingForPlayers = 0, InCombat = 1, Ended = 2. The serializers below
    /// store such fields as single bytes, so reordering or inserting members changes what existing
    /// serialized data decodes to.
    /// </summary>
    public enum CombatPhase : Byte {
        WaitingForPlayers,
        InCombat,
        Ended,
    }
    public enum DecoyKind : Byte {
        None,
        Lure,
    }
    public enum IsoFacing : Byte {
        NE,
        SE,
        SW,
        NW,
    }
    public enum MarkKind : Byte {
        None,
        Putrefaction,
    }
    public enum NymoraClass : Byte {
        None,
        Soulrender,
        Ghostra,
        Necram,
    }
    public enum ObstacleKind : Byte {
        None,
        Pillar,
    }
    public enum SpellEffectKind : Byte {
        None,
        Damage,
        SpawnLure,
        PlaceTrap,
        ApplyVenin,
    }
    public enum SpellId : Byte {
        None,
        AmeLacee,
        DagueLancee,
        Leurre,
        PiegeTuile,
        Venin,
    }
    public enum StatusKind : Byte {
        None,
        EffondrementActive,
    }
    public enum TargetingFilter : Byte {
        None,
        Enemy,
        EmptyTile,
        TileWithLure,
    }
    public enum TargetingShape : Byte {
        Single,
        Cross,
    }
    public enum TerrainKind : Byte {
        None,
        Faille,
    }
    public enum TrapKind : Byte {
        None,
        Snare,
    }
    public unsafe partial struct CombatState {
        /// <summary>
        /// The same routine serves both reading and writing. The byte-cast phase comes first, then
        /// the remaining fields in this exact order, and both sides must use the same order or
        /// every later value is misread.
        /// </summary>
        public static unsafe void Serialize(void* ptr, FrameSerializer serializer) {
            var p = (CombatState*)ptr;
            serializer.Stream.Serialize((Byte*)&p->CurrentPhase);
            serializer.Stream.Serialize(&p->ActivePlayerIndex);
            serializer.Stream.Serialize(&p->IsBotMatch);
            serializer.Stream.Serialize(&p->SubTurnInRound);
            serializer.Stream.Serialize(&p->TurnNumber);
            serializer.Stream.Serialize(&p->TurnTimerTicks);
            serializer.Stream.Serialize(&p->WinnerPlayerIndex);
        }
    }
    public unsafe partial struct DecoySlot {
        /// <summary>
        /// Kind is written as one byte through the pointer cast, and the other fields are written
        /// at their own widths.
        /// </summary>
        public static unsafe void Serialize(void* ptr, FrameSerializer serializer) {
            var p = (DecoySlot*)ptr;
            serializer.Stream.Serialize((Byte*)&p->Kind);
            serializer.Stream.Serialize(&p->HP);
            serializer.Stream.Serialize(&p->PosX);
            serializer.Stream.Serialize(&p->PosY);
            serializer.Stream.Serialize(&p->SpawnedOnTurn);
        }
    }
    public unsafe partial struct FogTile {
        /// <summary>
        /// TrapDir, VeiledByPlayer and Trap are each written as one byte through pointer casts. The
        /// three are grouped ahead of the turn counters and owner, so the stream order differs from
        /// the order in which the fields are read in code elsewhere.
        /// </summary>
        public static unsafe void Serialize(void* ptr, FrameSerializer serializer) {
            var p = (FogTile*)ptr;
            serializer.Stream.Serialize((Byte*)&p->TrapDir);
            serializer.Stream.Serialize((Byte*)&p->VeiledByPlayer);
            serializer.Stream.Serialize((Byte*)&p->Trap);
            serializer.Stream.Serialize(&p->TrapAppliedOnTurn);
            serializer.Stream.Serialize(&p->TrapOwner);
            serializer.Stream.Serialize(&p->VeiledAppliedOnTurn);
            serializer.Stream.Serialize(&p->VeiledTurnsLeft);
        }
    }
    public unsafe partial struct Tile {
        /// <summary>
        /// Walkable and Terrain go out as single bytes. The occupant goes through
        /// EntityRef.Serialize instead of a raw stream call, so entity references keep their own
        /// encoding.
        /// </summary>
        public static unsafe void Serialize(void* ptr, FrameSerializer serializer) {
            var p = (Tile*)ptr;
            serializer.Stream.Serialize((Byte*)&p->Walkable);
            serializer.Stream.Serialize((Byte*)&p->Terrain);
            serializer.Stream.Serialize(&p->TerrainAppliedOnTurn);
            serializer.Stream.Serialize(&p->TerrainTurnsLeft);
            EntityRef.Serialize(&p->Occupant, serializer);
        }
    }
    public unsafe partial struct Status {
        public static unsafe void Serialize(void* ptr, FrameSerializer serializer) {
            var p = (Status*)ptr;
            serializer.Stream.Serialize((Byte*)&p->Kind);
            serializer.Stream.Serialize(&p->AppliedOnTurn);
            serializer.Stream.Serialize(&p->Magnitude);
            serializer.Stream.Serialize(&p->TurnsLeft);
        }
    }
    public unsafe partial struct ObstacleTile {
        /// <summary>
        /// The struct's only field is an entity reference, so its encoding is exactly that of
        /// EntityRef.Serialize.
        /// </summary>
        public static unsafe void Serialize(void* ptr, FrameSerializer serializer) {
            var p = (ObstacleTile*)ptr;
            EntityRef.Serialize(&p->Obstacle, serializer);
        }
    }
    public unsafe partial struct _globals_ {
        /// <summary>
        /// This order defines the byte layout of the globals in a serialized frame. Map is stored
        /// only by its asset id value, each input slot goes through Statics.SerializeInput, and the
        /// connection bits are written as a buffer of length 1.
        /// </summary>
        private static void SerializeCodeGen(void* ptr, FrameSerializer serializer) {
            var p = (_globals_*)ptr;
            serializer.Stream.Serialize(&p->Map.Id.Value);
            serializer.Stream.Serialize(&p->DeltaTime);
            serializer.Stream.Serialize(&p->NavMeshRegions);
            serializer.Stream.Serialize(&p->PhysicsState2D);
            serializer.Stream.Serialize(&p->PhysicsState3D);
            serializer.Stream.Serialize(&p->RngSession);
            serializer.Stream.Serialize(&p->FrameMetaData);
            serializer.Stream.Serialize(&p->Systems);
            serializer.Stream.Serialize(&p->PhysicsSettings);
            serializer.Stream.Serialize(&p->PlayerConnectedCount);
            p->input.Serialize(serializer, Statics.SerializeInput);
            serializer.Stream.SerializeBuffer(p->PlayerLastConnectionState.Bits, 1);
        }
    }
    public unsafe partial class Frame {
        /// <summary>
        /// Points into memory obtained from the frame context's allocator. Global hands out this
        /// raw pointer, so callers modify the globals in place rather than through a copy.
        /// </summary>
        private _globals_* _globals;
        public FrameEvents Events;
        public _globals_* Global { get { return _globals; } }
        partial void AllocGen() {
            // AllocAndClear zeroes the whole block, so every global, including
            // PlayerConnectedCount and all six input slots, starts at its default. Events receives
            // a back-reference to this frame so that raised events are queued on it.
            _globals = (_globals_*)Context.Allocator.AllocAndClear(sizeof(_globals_));
            Events = new FrameEvents(this);
        }
        partial void SerializeGen(FrameSerializer serializer) {
            // Hands the frame's globals pointer to the shared routine, so frame serialization and
            // deserialization both run through the `_globals_` field order above.
            _globals_.Serialize(_globals, serializer);
        }
        public unsafe partial struct FrameEvents {
            /// <summary>
            /// There is exactly one event type, EventGameResult, which matches the single case in
            /// GetEventType.
            /// </summary>
            public const Int32 EVENT_TYPE_COUNT = 1;
            private readonly Frame _f;
            public FrameEvents(Frame f) {
                _f = f;
            }
            /// <summary>
            /// No event has a parent, so every id maps to -1.
            /// </summary>
            public static Int32 GetParentEventID(Int32 eventID) {
                switch (eventID) {
                    default: return -1;
                }
            }
            /// <summary>
            /// An unknown id throws ArgumentOutOfRangeException rather than returning null, so
            /// callers must pass ids of known events only.
            /// </summary>
            public static System.Type GetEventType(Int32 eventID) {
                switch (eventID) {
                    case EventGameResult.ID: return typeof(EventGameResult);
                    default: throw new System.ArgumentOutOfRangeException("eventID");
                }
            }
            /// <summary>
            /// Builds the event, queues it on the owning frame through AddEvent, and returns the
            /// same instance to the caller.
            /// </summary>
            public EventGameResult GameResult(GameResult GameResult) {
                var ev = new EventGameResult();
                ev.GameResult = GameResult;
                _f.AddEvent(ev);
                return ev;
            }
        }
    }
}
namespace Quantum.Prototypes {
    using System;
    using Photon.Deterministic;
    using Quantum;

    public unsafe partial class CombatantPrototype {
        /// <summary>
        /// Scalar fields are copied one to one. Fixed-capacity arrays are clamped to their sizes,
        /// and each nested prototype entry materializes into the matching slot of result in place.
        /// </summary>
        public void Materialize(Frame frame, ref Quantum.Combatant result, in PrototypeMaterializationContext context = default(PrototypeMaterializationContext)) {
            result.PlayerIndex = this.PlayerIndex;
            result.Class = this.Class;
            result.HP = this.HP;
            result.MaxHP = this.MaxHP;
            result.PA = this.PA;
            result.MaxPA = this.MaxPA;
            result.PM = this.PM;
            result.MaxPM = this.MaxPM;
            result.GridX = this.GridX;
            result.GridY = this.GridY;
            result.Resource = this.Resource;
            result.LastResourceGainOnHitTurn = this.LastResourceGainOnHitTurn;
            // Statuses are capped at 8. A prototype with 10 entries fills slots 0–7 and drops the
            // rest, and a null entry is skipped, leaving that slot of result as it already was.
            for (int i = 0, count = Math.Min(this.Statuses.Length, 8); i < count; ++i) {
                this.Statuses[i]?.Materialize(frame, ref *result.Statuses.GetPointer(i), in context);
            }
            result.OncePerMatchUsedFlags = this.OncePerMatchUsedFlags;
            result.BonusPANextTurn = this.BonusPANextTurn;
            result.LastAmeLaceeUsedOnTurn = this.LastAmeLaceeUsedOnTurn;
            result.LastCastOnTurn = this.LastCastOnTurn;
            result.LastCastSpellId = this.LastCastSpellId;
            result.LastCastTargetX = this.LastCastTargetX;
            result.LastCastTargetY = this.LastCastTargetY;
            result.LastCastSequence = this.LastCastSequence;
            result.CurrentMark = this.CurrentMark;
            result.MarkTurnsLeft = this.MarkTurnsLeft;
            result.MarkAppliedOnTurn = this.MarkAppliedOnTurn;
            result.MarkOwnerPlayer = this.MarkOwnerPlayer;
            result.DamageTakenThisRound = this.DamageTakenThisRound;
            result.LastTrapTriggeredOnTurn = this.LastTrapTriggeredOnTurn;
            result.LastTraquenardUsedOnTurn = this.LastTraquenardUsedOnTurn;
            result.RepresaillesReflectsLeft = this.RepresaillesReflectsLeft;
            result.StoicismeExpiresOnTurn = this.StoicismeExpiresOnTurn;
            result.HitsTakenThisRound = this.HitsTakenThisRound;
            result.HitsTakenLastRound = this.HitsTakenLastRound;
            result.EffondrementAnnouncedOnTurn = this.EffondrementAnnouncedOnTurn;
            result.LastEffondrementUsedOnTurn = this.LastEffondrementUsedOnTurn;
            // The target entity is resolved through the materialization context instead of being
            // copied, so it refers to an entity in the running frame.
            PrototypeValidator.FindMapEntity(this.EffondrementTargetEntity, in context, out result.EffondrementTargetEntity);
            result.VeninStacks = this.VeninStacks;
            result.LastVeninTickOnTurn = this.LastVeninTickOnTurn;
            result.PutrefactionMarksGainedThisTurn = this.PutrefactionMarksGainedThisTurn;
            result.LastVirusFatalUsedOnTurn = this.LastVirusFatalUsedOnTurn;
            // Decoys are capped at 3 slots, and null prototype entries leave their slot unchanged.
            for (int i = 0, count = Math.Min(this.Decoys.Length, 3); i < count; ++i) {
                this.Decoys[i]?.Materialize(frame, ref *result.Decoys.GetPointer(i), in context);
            }
            result.LastPermutationOnTurn = this.LastPermutationOnTurn;
            result.LastPasDansLOmbreOnTurn = this.LastPasDansLOmbreOnTurn;
            result.LastFacingForcedOnTurn = this.LastFacingForcedOnTurn;
            result.LastDagueLanceeOnTurn = this.LastDagueLanceeOnTurn;
            result.DagueLanceeCountThisTurn = this.DagueLanceeCountThisTurn;
            result.LastExecutionSpectraleUsedOnTurn = this.LastExecutionSpectraleUsedOnTurn;
            result.Facing = this.Facing;
            // Log entries are plain values assigned directly, up to 16. Any entries beyond 16 are
            // ignored.
            for (int i = 0, count = Math.Min(this.CastsThisTurnLog.Length, 16); i < count; ++i) {
                *result.CastsThisTurnLog.GetPointer(i) = this.CastsThisTurnLog[i];
            }
            result.CastsThisTurnCount = this.CastsThisTurnCount;
            result.CastsThisTurnLoggedTurn = this.CastsThisTurnLoggedTurn;
            // Up to 110 cooldown entries are copied through the indexer. A shorter source array
            // leaves the remaining entries of result untouched.
            for (int i = 0, count = Math.Min(this.SpellCooldownLastTurn.Length, 110); i < count; ++i) {
                result.SpellCooldownLastTurn[i] = this.SpellCooldownLastTurn[i];
            }
            result.PrescienceGainedThisTurn = this.PrescienceGainedThisTurn;
            result.PMSpentLastTurn = this.PMSpentLastTurn;
            result.LastEjectedSequence = this.LastEjectedSequence;
        }
    }
    public unsafe partial class FogSingletonPrototype {
        public void Materialize(Frame frame, ref Quantum.FogSingleton result, in PrototypeMaterializationContext context = default(PrototypeMaterializationContext)) {
            // Fog tiles are capped at 100, and null entries leave their tile in result as it was.
            for (int i = 0, count = Math.Min(this.Tiles.Length, 100); i < count; ++i) {
                this.Tiles[i]?.Materialize(frame, ref *result.Tiles.GetPointer(i), in context);
            }
        }
    }
    public unsafe partial class GridSingletonPrototype {
        /// <summary>
        /// Width and Height are copied as given. The tile copy is capped at 100 entries regardless
        /// of them, so the grid dimensions and the number of filled tiles are not checked against
        /// each other here.
        /// </summary>
        public void Materialize(Frame frame, ref Quantum.GridSingleton result, in PrototypeMaterializationContext context = default(PrototypeMaterializationContext)) {
            result.Width = this.Width;
            result.Height = this.Height;
            for (int i = 0, count = Math.Min(this.Tiles.Length, 100); i < count; ++i) {
                this.Tiles[i]?.Materialize(frame, ref *result.Tiles.GetPointer(i), in context);
            }
        }
    }
    public unsafe partial class ObstacleSingletonPrototype {
        /// <summary>
        /// Obstacle tiles follow the same rules: at most 100 entries are copied, and null entries
        /// are skipped.
        /// </summary>
        public void Materialize(Frame frame, ref Quantum.ObstacleSingleton result, in PrototypeMaterializationContext context = default(PrototypeMaterializationContext)) {
            for (int i = 0, count = Math.Min(this.Tiles.Length, 100); i < count; ++i) {
                this.Tiles[i]?.Materialize(frame, ref *result.Tiles.GetPointer(i), in context);
            }
        }
    }
}
