/*
 * Thin wrappers that send named events through AnalyticsService, each carrying a definition id
 * and, where given, a completion count, the accept choice or the rewarded-ad reason.
 */
using UnityEngine;

//##########################################################

public class AnalyticsManager : Singleton<AnalyticsManager> {
    public void LogPlanetComplete(DefPlanet planetDef) {
        // The count is read from planetData, so the definition must already have its saved data
        // attached.
        AnalyticsService.SendEvent("planet_complete", planetDef.defId, planetDef.planetData.numTimesCompleted);
    }

    public void LogPlanetCompleteFirstTime(DefPlanet planetDef) {
        AnalyticsService.SendEvent("planet_complete_first_time", planetDef.defId);
    }

    public void LogSpecialAdOffer(DefAdOffer adOfferDef, bool accepted) {
        AnalyticsService.SendEvent("special_ad_offer", adOfferDef.defId, accepted);
    }

    public void LogRewardedAdReason(RewardedAdReason reason) {
        AnalyticsService.SendEvent("rewarded_ad_reason", reason);
    }
}
