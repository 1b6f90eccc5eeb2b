using UnityEngine;

//##########################################################

// The rewarded-video ad network; the platform's manager registers itself in Awake.
public abstract class AdMediationManagerBase : MonoBehaviour {
    public static AdMediationManagerBase manager;

    protected virtual void Awake() {
        manager = this;
    }

    // Reports through done whether the video was watched to the end.
    public abstract void PlayIncentivizedVideo(System.Action<bool> done);

    // With the no-ads pack there is no video: it counts as watched at once.
    public void NoAdsPackFakeAdFinished(System.Action<bool> done) {
        done(true);
    }
}
