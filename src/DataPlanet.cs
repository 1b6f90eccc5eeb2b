//##########################################################

[System.Serializable]
public class DataPlanet {
    /// <summary>
    /// PlayerDataManager.Prestige sets this back to 0 and clears currentlyComplete.
    /// </summary>
    public int curLayerId;
    public bool currentlyComplete;
    public int numTimesCompleted;
}
