/// <summary>
/// Player stats that ModifyStat changes, such as click damage and taps per tap.
/// </summary>
public enum PlayerStatType {
    ClickDamage,
    Dps,
    CriticalChance,
    CriticalDamageMultiplier,
    NumTapsPerActualTap,
    AwayMoneyMultiplier,
    RubyDropNumDiamonds
}
