namespace Quantum {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Photon.Deterministic;

    /// <summary>
    /// Legacy IAssetSerializer extensions.
    /// </summary>
    public static class IAssetSerializerLegacyExtensions {
        /// <summary>
        /// Deserialize a list of assets from a byte array and return them.
        /// </summary>
        [Obsolete("Use AssetsFromByteArray instead")]
        public static IEnumerable<AssetObject> DeserializeAssets(this IAssetSerializer serializer, byte[] data) {
            // This only forwards the call, so the serializer argument does all the work.
            return serializer.AssetsFromByteArray(data);
        }

        /// <summary>
        /// Serializes an enumeration of assets and returns a byte array.
        /// </summary>
        [Obsolete("Use AssetsToByteArray instead")]
        public static byte[] SerializeAssets(this IAssetSerializer serializer, IEnumerable<AssetObject> assets) {
            // ToArray reads the whole enumeration before serializing, and a null assets argument
            // throws ArgumentNullException.
            return serializer.AssetsToByteArray(assets.ToArray());
        }

        /// <summary>
        /// Serialize a replay file to a byte array.
        /// </summary>
        [Obsolete("Use JsonUtility or any other serialization method instead")]
        public static byte[] SerializeReplay(this IAssetSerializer serializer, QuantumReplayFile file) {
            // The serializer argument is not used. The replay is written as Unity JsonUtility
            // JSON, encoded as UTF-8.
            var json = UnityEngine.JsonUtility.ToJson(file);
            return System.Text.Encoding.UTF8.GetBytes(json);
        }

        /// <summary>
        /// Deserialize replay file from a byte array.
        /// </summary>
        [Obsolete("Use JsonUtility or any other serialization method instead")]
        public static QuantumReplayFile DeserializeReplay(this IAssetSerializer serializer, byte[] data) {
            // This expects UTF-8 JSON as written by SerializeReplay, and the serializer argument
            // is not used. Null data throws.
            var json = System.Text.Encoding.UTF8.GetString(data);
            return UnityEngine.JsonUtility.FromJson<QuantumReplayFile>(json);
        }

        /// <summary>
        /// Serialize a checksum file to a byte array.
        /// </summary>
        [Obsolete("Use JsonUtility or any other serialization method instead")]
        public static byte[] SerializeChecksum(this IAssetSerializer serializer, ChecksumFile file) {
            // This uses the same UTF-8 JSON format as the replay, and the serializer argument is
            // not used.
            var json = UnityEngine.JsonUtility.ToJson(file);
            return System.Text.Encoding.UTF8.GetBytes(json);
        }

        /// <summary>
        /// Deserialize checksum file from a byte array.
        /// </summary>
        [Obsolete("Use JsonUtility or any other serialization method instead")]
        public static ChecksumFile DeserializeChecksum(this IAssetSerializer serializer, byte[] data) {
            // This expects the bytes written by SerializeChecksum.
            var json = System.Text.Encoding.UTF8.GetString(data);
            return UnityEngine.JsonUtility.FromJson<ChecksumFile>(json);
        }
    }
}
