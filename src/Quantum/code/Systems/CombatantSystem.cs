/*
 * Spawns the combatants each tick. Slots 0 and 1 each get one as soon as their player data exists
 * and no combatant with that PlayerIndex is found, so a combatant is created once per player. Find
 * is a linear scan of the Combatant components, and other systems use it to reach a combatant by
 * its player index.
 */
namespace Quantum {
  /// <summary>
  /// Spawns the combatant of player 0 or 1 once the host has added that player.
  /// </summary>
  public unsafe class CombatantSystem : SystemMainThread {
    public override void Update(Frame f) {
      for (var player = 0; player < 2; ++player) {
        var data = f.GetPlayerData(player);
        // The Find check keeps a combatant from being created again on every later tick.
        if (data != null && Find(f, player, out _) == null) {
          Spawn(f, player, data.ClassId);
        }
      }
    }

    /// <summary>MaxHP, MaxPA and MaxPM of each class.</summary>
    public static (int HP, int PA, int PM) ClassStats(NymoraClass c) {
      // An unknown class gets zero HP, PA and PM.
      switch (c) {
        case NymoraClass.Soulrender: return (500, 6, 3);
        case NymoraClass.Ghostra: return (420, 6, 4);
        case NymoraClass.Necram: return (460, 6, 3);
        default: return (0, 0, 0);
      }
    }

    public static Combatant* Find(Frame f, int playerIndex, out EntityRef entity) {
      foreach (var pair in f.Unsafe.GetComponentBlockIterator<Combatant>()) {
        if (pair.Component->PlayerIndex == playerIndex) {
          entity = pair.Entity;
          return pair.Component;
        }
      }
      entity = EntityRef.None;
      return null;
    }

    static void Spawn(Frame f, int player, NymoraClass c) {
      var stats = ClassStats(c);
      var entity = f.Create();
      f.Set(entity, new Combatant {
        PlayerIndex = player,
        Class = c,
        HP = stats.HP,
        MaxHP = stats.HP,
        PA = stats.PA,
        MaxPA = stats.PA,
        PM = stats.PM,
        MaxPM = stats.PM,
        GridX = player == 0 ? 2 : 7,
        GridY = player == 0 ? 2 : 7,
        Facing = player == 0 ? IsoFacing.SE : IsoFacing.NW,
      });
      var grid = f.Unsafe.GetPointerSingleton<GridSingleton>();
      var combatant = f.Unsafe.GetPointer<Combatant>(entity);
      // Tile occupancy must be set by hand so that grid checks such as IsFree see the new
      // combatant. With a width of 10, tile (7, 7) is index 77.
      grid->Tiles[GridHelpers.Index(grid, combatant->GridX, combatant->GridY)].Occupant = entity;
    }
  }
}
