/*
 * Game-wide constant values plus one static method per outside page. Each method passes its fixed
 * address to Application.OpenURL and returns without waiting for anything.
 */
using UnityEngine;

//##########################################################

public static class Constants {
    public const bool LOG_ANALYTICS = true;
    public const string GAME_VERSION = "1.0.0";

    // The real addresses are not in the sources; these are placeholders.
    public static void OpenUrlRateGame() { Application.OpenURL("https://example.com/rate-game"); }
    public static void OpenUrlMoreGames() { Application.OpenURL("https://example.com/more-games"); }
    public static void OpenUrlFacebook() { Application.OpenURL("https://example.com/facebook"); }
    public static void OpenUrlTwitter() { Application.OpenURL("https://example.com/twitter"); }
    public static void OpenUrlTransferToBriteLixGamesInstructions() { Application.OpenURL("https://example.com/transfer-instructions"); }
}
