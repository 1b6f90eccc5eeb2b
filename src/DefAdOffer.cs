//##########################################################

public class DefAdOffer {
    public int defId;
    public string description;
    public string spriteName;
    public int playerStatTypeDefId;     // -1: the reward is diamonds
    /// <summary>
    /// Either the diamonds added or the amount passed to Player.ModifyStat, depending on
    /// playerStatTypeDefId.
    /// </summary>
    public double amount;
}
