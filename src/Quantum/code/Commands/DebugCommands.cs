/*
 * Carries the payloads of the debug commands that DebugSystem applies on the tick they arrive.
 * Each Serialize reads or writes the fields in the order it lists them. The same method runs on
 * the sending side and on the receiving side, so reordering or adding fields changes the wire
 * format of both together.
 */
namespace Quantum {
  using Photon.Deterministic;

  /// <summary>Veils a tile for the sender.</summary>
  public class DebugApplyVeilCommand : DeterministicCommand {
    public int X;
    public int Y;
    /// <summary>
    /// Copied into the fog tile's VeiledTurnsLeft, next to the turn on which the veil was applied.
    /// </summary>
    public int Turns;

    public override void Serialize(BitStream stream) {
      stream.Serialize(ref X);
      stream.Serialize(ref Y);
      stream.Serialize(ref Turns);
    }
  }

  /// <summary>Spawns an obstacle of the sender on a free tile.</summary>
  public class DebugSpawnObstacleCommand : DeterministicCommand {
    public int X;
    public int Y;
    public ObstacleKind Kind;
    /// <summary>
    /// Used as both HP and MaxHP of the new obstacle.
    /// </summary>
    public int HP;
    /// <summary>
    /// Stored on the obstacle exactly as given, as an absolute turn number rather than a duration.
    /// </summary>
    public int ExpiresOnTurn;

    public override void Serialize(BitStream stream) {
      stream.Serialize(ref X);
      stream.Serialize(ref Y);
      stream.Serialize(ref Kind);
      stream.Serialize(ref HP);
      stream.Serialize(ref ExpiresOnTurn);
    }
  }

  /// <summary>Damages the obstacle on a tile.</summary>
  public class DebugDamageObstacleCommand : DeterministicCommand {
    public int X;
    public int Y;
    /// <summary>
    /// Subtracted from the obstacle's HP, which is floored at 0; for example, 30 HP minus 50 leaves
    /// 0.
    /// </summary>
    public int Amount;

    public override void Serialize(BitStream stream) {
      stream.Serialize(ref X);
      stream.Serialize(ref Y);
      stream.Serialize(ref Amount);
    }
  }

  /// <summary>Adds venin stacks to a combatant.</summary>
  public class DebugApplyVeninCommand : DeterministicCommand {
    /// <summary>
    /// Matched against Combatant.PlayerIndex, so 0 and 1 are the values that find a spawned
    /// combatant; any other value is ignored.
    /// </summary>
    public int PlayerIndex;
    /// <summary>
    /// Added onto the existing VeninStacks rather than replacing them.
    /// </summary>
    public int Stacks;

    public override void Serialize(BitStream stream) {
      stream.Serialize(ref PlayerIndex);
      stream.Serialize(ref Stacks);
    }
  }

  /// <summary>Spawns a lure of the sender.</summary>
  public class DebugSpawnDecoyCommand : DeterministicCommand {
    public int X;
    public int Y;
    /// <summary>
    /// Written to the first free decoy slot of the sender. Nothing is spawned when all of the
    /// sender's slots are taken.
    /// </summary>
    public int HP;

    public override void Serialize(BitStream stream) {
      stream.Serialize(ref X);
      stream.Serialize(ref Y);
      stream.Serialize(ref HP);
    }
  }

  /// <summary>Applies a status to a combatant.</summary>
  public class DebugApplyStatusCommand : DeterministicCommand {
    public int PlayerIndex;
    public StatusKind Kind;
    /// <summary>
    /// Passed to StatusHelper.Apply, which overwrites the magnitude when the same status kind is
    /// already present.
    /// </summary>
    public int Magnitude;
    public int Turns;

    public override void Serialize(BitStream stream) {
      stream.Serialize(ref PlayerIndex);
      stream.Serialize(ref Kind);
      stream.Serialize(ref Magnitude);
      stream.Serialize(ref Turns);
    }
  }

  /// <summary>Sets a tile's terrain.</summary>
  public class DebugSpawnTerrainCommand : DeterministicCommand {
    public int X;
    public int Y;
    public TerrainKind Kind;
    /// <summary>
    /// Copied into the grid tile's TerrainTurnsLeft; the terrain kind replaces whatever terrain the
    /// tile had before.
    /// </summary>
    public int Turns;

    public override void Serialize(BitStream stream) {
      stream.Serialize(ref X);
      stream.Serialize(ref Y);
      stream.Serialize(ref Kind);
      stream.Serialize(ref Turns);
    }
  }

  /// <summary>Sets a trap of the sender on a tile.</summary>
  public class DebugSpawnTrapCommand : DeterministicCommand {
    public int X;
    public int Y;
    public TrapKind Kind;

    public override void Serialize(BitStream stream) {
      stream.Serialize(ref X);
      stream.Serialize(ref Y);
      stream.Serialize(ref Kind);
    }
  }

  /// <summary>Marks a combatant for the sender.</summary>
  public class DebugApplyMarkCommand : DeterministicCommand {
    public int PlayerIndex;
    public MarkKind Kind;
    /// <summary>
    /// Copied into MarkTurnsLeft. Any earlier mark on the combatant is replaced, whoever set it.
    /// </summary>
    public int Turns;

    public override void Serialize(BitStream stream) {
      stream.Serialize(ref PlayerIndex);
      stream.Serialize(ref Kind);
      stream.Serialize(ref Turns);
    }
  }
}
