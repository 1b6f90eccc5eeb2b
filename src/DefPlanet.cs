//##########################################################

public class DefPlanet {
    public int defId;
    public string planetName;
    public int numLayers;
    /// <summary>
    /// PlayerDataManager.Awake sets this to the saved activePlanet object, so both share it.
    /// </summary>
    public DataPlanet planetData;
}
