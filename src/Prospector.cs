/*
 * Switches the prospector sprite between its dig and sleep frames by sprite name.
 */
using UnityEngine;

//##########################################################

public class Prospector : MonoBehaviour {
    public tk2dSprite sprite;

    public void PlayDigAnimation() {
        sprite.SetSprite("prospector_dig");
    }

    public void PlaySleepAnimation() {
        sprite.SetSprite("prospector_sleep");
    }
}
