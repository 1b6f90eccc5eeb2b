//##########################################################

public class SettingsStatsScrollingList : ScrollingList {
    // One line a stat, its name and current value.
    public void UpdateStats() {
        PlayerDataManager playerData = Singleton<PlayerDataManager>.Instance;
        // The list follows the enum's declaration order, so item i always shows the i-th
        // GameStatType.
        GameStatType[] statTypes = (GameStatType[])System.Enum.GetValues(typeof(GameStatType));
        for (int i = 0; i < statTypes.Length; i++) {
            // The item key is the stat's enum name, and the text reads as NAME: value, with the
            // value passed through SpecialFormat.
            SetItemText(i, statTypes[i].ToString(), statTypes[i] + ": " + playerData.ReadStat(statTypes[i]).SpecialFormat());
        }
    }
}
