/// <summary>
/// Why a rewarded ad was shown; sent to analytics as rewarded_ad_reason.
/// </summary>
public enum RewardedAdReason {
    SpecialAdOffer
}
