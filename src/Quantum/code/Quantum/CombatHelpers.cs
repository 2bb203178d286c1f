/*
 * Works on a combatant through a pointer, over its fixed-size arrays: the status slots, the decoy
 * slots and the log of casts for the current turn. Each helper scans its array from index 0, so
 * when several entries match, the lowest index wins.
 */
namespace Quantum {
  /// <summary>
  /// A combatant's statuses: a new status takes the first free slot, or refreshes the same kind.
  /// </summary>
  public static unsafe class StatusHelper {
    public static bool Has(Combatant* c, StatusKind kind) {
      for (var i = 0; i < c->Statuses.Length; ++i) {
        if (kind != StatusKind.None && c->Statuses[i].Kind == kind) {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// A slot of the same kind wins over a free slot, even if the free one comes first. With slots
    /// [None, Burn], applying Burn refreshes slot 1 and leaves slot 0 free. The method returns
    /// false only when every slot holds some other kind.
    /// </summary>
    public static bool Apply(Combatant* c, StatusKind kind, int magnitude, int turns, int currentTurn) {
      Status* slot = null;
      for (var i = 0; i < c->Statuses.Length; ++i) {
        var status = c->Statuses.GetPointer(i);
        if (status->Kind == kind) {
          slot = status;
          break;
        }
        if (slot == null && status->Kind == StatusKind.None) {
          slot = status;
        }
      }
      if (slot == null) {
        return false;
      }
      slot->Kind = kind;
      slot->Magnitude = magnitude;
      slot->TurnsLeft = turns;
      slot->AppliedOnTurn = currentTurn;
      return true;
    }
  }

  /// <summary>
  /// A combatant's decoy slots; a slot is active while its Kind is not None.
  /// </summary>
  public static unsafe class DecoyHelpers {
    public static int CountActive(Combatant* c) {
      var count = 0;
      for (var i = 0; i < c->Decoys.Length; ++i) {
        if (c->Decoys[i].Kind != DecoyKind.None) {
          count++;
        }
      }
      return count;
    }

    public static int FirstFree(Combatant* c) {
      for (var i = 0; i < c->Decoys.Length; ++i) {
        if (c->Decoys[i].Kind == DecoyKind.None) {
          return i;
        }
      }
      return -1;
    }

    /// <summary>
    /// Returns the index of the first lure placed on that tile, or -1 if there is none; other decoy
    /// kinds on the tile are ignored.
    /// </summary>
    public static int LureAt(Combatant* c, int x, int y) {
      for (var i = 0; i < c->Decoys.Length; ++i) {
        if (c->Decoys[i].Kind == DecoyKind.Lure && c->Decoys[i].PosX == x && c->Decoys[i].PosY == y) {
          return i;
        }
      }
      return -1;
    }
  }

  /// <summary>
  /// The casts of the current turn, logged on the caster.
  /// </summary>
  public static unsafe class SpellLimitsHelper {
    /// <summary>
    /// The stored count belongs to the turn in CastsThisTurnLoggedTurn, so it reads as 0 once the
    /// turn has moved on, without the combatant being reset.
    /// </summary>
    public static int TotalCastsThisTurn(Combatant* c, int currentTurn) {
      return c->CastsThisTurnLoggedTurn == currentTurn ? c->CastsThisTurnCount : 0;
    }

    public static void LogCast(Combatant* c, SpellId spell, int currentTurn) {
      if (c->CastsThisTurnLoggedTurn != currentTurn) {
        c->CastsThisTurnLoggedTurn = currentTurn;
        c->CastsThisTurnCount = 0;
      }
      // The count keeps growing past the log's capacity while the log stops storing entries. With
      // a log of 4 entries, a fifth cast makes the count 5 and writes nothing.
      if (c->CastsThisTurnCount < c->CastsThisTurnLog.Length) {
        c->CastsThisTurnLog[c->CastsThisTurnCount] = spell;
      }
      c->CastsThisTurnCount++;
    }
  }
}
