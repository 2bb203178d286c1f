namespace Quantum {
  using Photon.Deterministic;

  /// <summary>Moves the active player's combatant to a tile.</summary>
  public class MoveCommand : DeterministicCommand {
    public int TargetX;
    public int TargetY;

    public override void Serialize(BitStream stream) {
      stream.Serialize(ref TargetX);
      stream.Serialize(ref TargetY);
    }
  }

  /// <summary>Casts a spell of the active player on a tile.</summary>
  public class CastSpellCommand : DeterministicCommand {
    public SpellId Spell;
    public int TargetX;
    public int TargetY;

    public override void Serialize(BitStream stream) {
      stream.Serialize(ref Spell);
      stream.Serialize(ref TargetX);
      stream.Serialize(ref TargetY);
    }
  }

  /// <summary>Ends the active player's turn.</summary>
  public class EndTurnCommand : DeterministicCommand {
    public override void Serialize(BitStream stream) { }
  }

  /// <summary>The sending player gives up the match.</summary>
  public class ForfeitCommand : DeterministicCommand {
    public override void Serialize(BitStream stream) { }
  }

  /// <summary>Swaps the active combatant with its lure in that decoy slot.</summary>
  public class PermutationCommand : DeterministicCommand {
    public int DecoyIndex;

    public override void Serialize(BitStream stream) {
      stream.Serialize(ref DecoyIndex);
    }
  }
}
