namespace Quantum
{
    using Photon.Deterministic;

    /// <summary>
    /// Stats modifications appliquees par les classes.
    /// </summary>
    public static class EffectiveStats
    {
        /// <summary>
        /// Cout effectif en PA d'un sort pour le caster, en tenant compte :
        ///   - Ghostra : Piege Tuile 0 PA si au moins 3 <c>Decoy/Lure</c> actifs sur la map.
        ///   - Soulrender : -1 PA si cible avec HP &lt; 70% maxHP ET premier cast du tour.
        ///   - Effondrement... : -1 PA si <c>EffondrementActive</c> statut actif (Spellstorm Encore).
        /// </summary>
        public static unsafe int GetPACost(in SpellDef def, Combatant* caster, int targetHPRatio, int currentTurn)
        {
            // The reductions below start from the base cost and stack. Example: a 3-PA spell cast
            // by Soulrender under EffondrementActive costs 1.
            int cost = def.PACost;

            // Ghostra Piege Tuile 0 PA si au moins 3 Decoy actifs sur la map.
            if (def.Filter == TargetingFilter.TileWithLure && caster->Class == NymoraClass.Ghostra)
            {
                // Returns at once, so the other reductions are not applied on top.
                if (DecoyHelpers.CountActive(caster) >= 3)
                {
                    return 0; // gratuit.
                }
            }

            // Soulrender premier cast du tour sur cible HP<70% : -1 PA.
            if (caster->Class == NymoraClass.Soulrender &&
                targetHPRatio < 70 &&
                SpellLimitsHelper.TotalCastsThisTurn(caster, currentTurn) == 0)
            {
                // The ratio must be strictly below 70, so a target at exactly 70% gets no
                // discount.
                cost--;
                if (cost < 1)
                {
                    // A reduction never brings the cost below 1 unless the base cost is already
                    // below 1, so a 1-PA spell stays at 1.
                    cost = System.Math.Min(1, def.PACost);
                }
            }

            // Spellstorm Encore Effondrement : prochains sorts -1 PA tant que actif.
            if (StatusHelper.Has(caster, StatusKind.EffondrementActive))
            {
                cost--;
                if (cost < 1)
                {
                    cost = System.Math.Min(1, def.PACost);
                }
            }

            return cost;
        }

        /// <summary>
        /// Ratio HP en % d'une cible (HP * 100 / MaxHP). Retourne 100 si cible introuvable.
        /// </summary>
        public static unsafe int ResolveTargetHPRatio(Frame f, int targetX, int targetY, int casterPlayerIndex)
        {
            EntityRef occupant = GridHelpers.GetOccupant(f, targetX, targetY);
            if (occupant == EntityRef.None)
            {
                return 100;
            }

            if (!f.Unsafe.TryGetPointer<Combatant>(occupant, out Combatant* target))
            {
                return 100;
            }

            // Allies / propres HP = 100% (Soulrender ne reagit qu'aux ennemis).
            if (target->PlayerIndex == casterPlayerIndex)
            {
                return 100;
            }

            // A MaxHP of zero or less counts as full health instead of dividing by zero.
            if (target->MaxHP <= 0)
            {
                return 100;
            }

            // Integer division rounds down: 139 HP of 200 gives 69, which earns the Soulrender
            // discount.
            return (target->HP * 100) / target->MaxHP;
        }
    }
}
