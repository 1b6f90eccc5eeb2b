/*
 * Holds the player's numeric stats in a dictionary keyed by PlayerStatType.
 * InitializeCharacter(true) fills in the base values and must run before any stat read or
 * ModifyStat, both of which throw for a missing key. dps scales the stored Dps by a multiplier
 * that TriggerDiggerDamageMultiplierModified recomputes from ClickGame.heroSleeping, so it must be
 * called after that flag changes.
 */
using System.Collections.Generic;

//##########################################################

public class Player {
    private const double SLEEPING_DIGGER_DAMAGE_MULTIPLIER = 0.5d;

    private readonly Dictionary<PlayerStatType, double> mStats = new Dictionary<PlayerStatType, double>();
    private double mDiggerDamageMultiplier = 1d;

    //##########################################################
    // Sets the base stats.
    public void InitializeCharacter(bool resetStats) {
        // With false, existing stats are left untouched.
        if (!resetStats) { return; }
        mStats[PlayerStatType.ClickDamage] = 1d;
        mStats[PlayerStatType.Dps] = 1d;
        mStats[PlayerStatType.CriticalChance] = 0.05d;
        mStats[PlayerStatType.CriticalDamageMultiplier] = 5d;
        mStats[PlayerStatType.NumTapsPerActualTap] = 1d;
        mStats[PlayerStatType.AwayMoneyMultiplier] = 1d;
        mStats[PlayerStatType.RubyDropNumDiamonds] = 1d;
    }

    public double ReadStat(PlayerStatType statType) { return mStats[statType]; }

    //##########################################################
    public void ModifyStat(PlayerStatType statType, double amount) {
        mStats[statType] += amount;
    }

    //##########################################################
    public void TriggerDiggerDamageMultiplierModified() {
        mDiggerDamageMultiplier = Singleton<ClickGame>.Instance.heroSleeping ? SLEEPING_DIGGER_DAMAGE_MULTIPLIER : 1d;
    }

    public double clickDamage { get { return ReadStat(PlayerStatType.ClickDamage); } }
    /// <summary>
    /// With the base stats, a critical click does 1 × 5 = 5 damage.
    /// </summary>
    public double criticalClickDamage { get { return clickDamage * ReadStat(PlayerStatType.CriticalDamageMultiplier); } }
    /// <summary>
    /// A sleeping hero halves it, so a base Dps of 1 gives 0.5.
    /// </summary>
    public double dps { get { return ReadStat(PlayerStatType.Dps) * mDiggerDamageMultiplier; } }
    public double awayMoneyMultiplier { get { return ReadStat(PlayerStatType.AwayMoneyMultiplier); } }
}
