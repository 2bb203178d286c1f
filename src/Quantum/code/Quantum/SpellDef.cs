/*
 * Holds the static definitions of the spells: cost, range, targeting and effect, one row per
 * spell. Lookup is positional: TryGet turns an id into a row index by subtracting 1.
 */
namespace Quantum {
  /// <summary>
  /// What a spell costs, where it reaches, what it may target and what it does.
  /// </summary>
  public struct SpellDef {
    public SpellId Id;
    public NymoraClass Class;
    public int PACost;
    public int RangeMin;
    public int RangeMax;
    public TargetingFilter Filter;
    public TargetingShape Shape;
    public SpellEffectKind Effect;
    public int Power;
    public int Cooldown;
  }

  public static class SpellTable {
    /// <summary>The spells, in SpellId order.</summary>
    public static readonly SpellDef[] All = {
      new SpellDef { Id = SpellId.AmeLacee, Class = NymoraClass.Soulrender, PACost = 4, RangeMin = 1, RangeMax = 3, Filter = TargetingFilter.Enemy, Shape = TargetingShape.Single, Effect = SpellEffectKind.Damage, Power = 90, Cooldown = 0 },
      new SpellDef { Id = SpellId.DagueLancee, Class = NymoraClass.Ghostra, PACost = 3, RangeMin = 2, RangeMax = 5, Filter = TargetingFilter.Enemy, Shape = TargetingShape.Single, Effect = SpellEffectKind.Damage, Power = 50, Cooldown = 0 },
      new SpellDef { Id = SpellId.Leurre, Class = NymoraClass.Ghostra, PACost = 2, RangeMin = 1, RangeMax = 3, Filter = TargetingFilter.EmptyTile, Shape = TargetingShape.Single, Effect = SpellEffectKind.SpawnLure, Power = 40, Cooldown = 0 },
      new SpellDef { Id = SpellId.PiegeTuile, Class = NymoraClass.Ghostra, PACost = 3, RangeMin = 1, RangeMax = 6, Filter = TargetingFilter.TileWithLure, Shape = TargetingShape.Single, Effect = SpellEffectKind.PlaceTrap, Power = 0, Cooldown = 4 },
      new SpellDef { Id = SpellId.Venin, Class = NymoraClass.Necram, PACost = 3, RangeMin = 1, RangeMax = 4, Filter = TargetingFilter.Enemy, Shape = TargetingShape.Cross, Effect = SpellEffectKind.ApplyVenin, Power = 2, Cooldown = 2 },
    };

    /// <summary>
    /// An id whose numeric value is 1 maps to All[0], 2 maps to All[1], and so on. This holds only
    /// while All stays in SpellId order with no gaps.
    /// </summary>
    public static bool TryGet(SpellId id, out SpellDef def) {
      var index = (int)id - 1;
      // A value of 0, a negative value or one past the table gives a default SpellDef and a false
      // result.
      def = index >= 0 && index < All.Length ? All[index] : default;
      return index >= 0 && index < All.Length;
    }
  }
}
