/// <summary>
/// Scenes the game can load; only the click game scene is listed.
/// </summary>
public enum SceneType {
    ClickGame
}
