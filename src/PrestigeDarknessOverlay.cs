/*
 * Runs a callback after FADE_SECONDS through CallActionDelayed; a null callback is allowed and
 * simply skipped.
 */
using UnityEngine;

//##########################################################

public class PrestigeDarknessOverlay : MonoBehaviour {
    private const float FADE_SECONDS = 1f;

    public void FadeOut(System.Action done) {
        this.CallActionDelayed(() => {
            if (done != null) { done(); }
        }, FADE_SECONDS);
    }
}
