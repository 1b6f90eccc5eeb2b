/*
 * Waits a fixed three seconds on this component's coroutine, then calls the done callback if one
 * was given.
 */
using UnityEngine;

//##########################################################

public class BigBangAnimation : MonoBehaviour {
    private const float ANIMATION_SECONDS = 3f;

    public void StartAnimation(System.Action done) {
        this.CallActionDelayed(() => {
            if (done != null) { done(); }
        }, ANIMATION_SECONDS);
    }
}
