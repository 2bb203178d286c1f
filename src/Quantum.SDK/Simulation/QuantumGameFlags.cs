/*
 * Defines bit flags for game start options, which are combined with bitwise OR. The two obsolete
 * flags EnableTaskProfiler and InitSystemsBeforeCallbackGameStarted share bit 3, and
 * CustomFlagsStart marks bit 16.
 */
namespace Quantum {
    using System;

    public class QuantumGameFlags {
        public const Int32 Server = 1 << 0;
        public const Int32 DisableSharedChecksumSerializer = 1 << 1;
        public const Int32 DisableInterpolatableStates = 1 << 2;
        [Obsolete("No longer used")]
        public const Int32 EnableTaskProfiler = 1 << 3;
        [Obsolete("No longer used")]
        public const Int32 InitSystemsBeforeCallbackGameStarted = 1 << 3;
        public const Int32 DisableMemoryIntegrityCheck = 1 << 4;
        [Obsolete("No longer used")]
        public const Int32 UseLegacySystemStartEnabledMode = 1 << 5;
        public const Int32 CustomFlagsStart = 1 << 16;
    }
}
