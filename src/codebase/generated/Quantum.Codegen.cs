namespace Quantum {
    using System;
    using System.Runtime.InteropServices;
    using Photon.Deterministic;
    using Quantum;
    using Quantum.Profiling;
    using UnityEngine.Scripting;

    [StructLayout(LayoutKind.Explicit)]
    public unsafe partial struct _globals_ {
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
        [FieldOffset(604)]
        [FramePrinter.FixedArrayAttribute(typeof(Input), 6)]
        private fixed Byte _input_[24];
        [FieldOffset(632)]
        public BitSet6 PlayerLastConnectionState;
        public FixedArray<Input> input {
            get {
                fixed (byte* p = _input_) { return new FixedArray<Input>(p, 4, 6); }
            }
        }
        public const Int32 SIZE = 640;
        public const Int32 ALIGNMENT = 8;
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
        [FieldOffset(0)]
        private fixed Byte _alignment_padding_[4];
        /// <summary>The byte size of the <see cref="Quantum.Input" />(4 byte(s)).</summary>
        public const Int32 SIZE = 4;
        public const Int32 ALIGNMENT = 4;
        private static void SerializeCodeGen(void* ptr, FrameSerializer serializer) {
            Input* p = (Input*)ptr;
        }
        private static void GetMaxCountCodeGen(ref int maxCount) {
            maxCount = 6;
        }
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
