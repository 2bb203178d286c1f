namespace Quantum {
  using System;
  using Photon.Deterministic;

  /// <summary>
  /// This configuration object is provided to the simulation when an individual player is added.
  /// At this point one can set up configuration which isn't available at the start of a match.
  /// An avatar could be selected or the level of a player could be given.
  /// </summary>
  [System.Serializable]
  public class RuntimePlayer : IRuntimePlayer {
    public AssetRef<EntityPrototype> PlayerAvatar;
    public string PlayerNickname;
    public NymoraClass ClassId;
    /// <summary>
    /// The default is six slots, but a deserialized array can have another length or be null.
    /// </summary>
    public int[] SpellIdValues = new int[6];
    /// <summary>
    /// SkinId and PetId default to empty strings rather than null.
    /// </summary>
    public string SkinId = "";
    public string PetId = "";

    /******** Custom serialization methods no longer necessary if using IAssetSerializer or newer type serializer framework ********/

    /// <summary>
    /// Serialization function that will be automatically found by code generation. 
    /// Note: Not needed if you are using the IAssetSerializer interface.
    /// </summary>
    [Obsolete("Use IAssetSerializer instead")]
    public void Serialize(BitStream stream) {
    }
  }
}
