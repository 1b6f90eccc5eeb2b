/*
 * Counts play time only while no offer, popup or modal dialog is open. After 60 such seconds it
 * shows PopupSpecialAdOffer with a randomly picked offer definition. The popup's static events
 * drive the rest: a watched ad grants the offer's reward, and closing the popup clears the showing
 * flag and restarts the count. Subscriptions follow enable and disable, so a disabled manager
 * neither counts nor rewards.
 */
using UnityEngine;

//##########################################################

// After a while of play with nothing open, offers a reward for watching a video.
public class AdOfferManager : MonoBehaviour {
    private const float SECONDS_OF_PLAY_BEFORE_OFFER = 60f;

    private float mTimeSinceOfferS;
    private bool mOfferShowing;

    //##########################################################
    private void OnEnable() {
        PopupSpecialAdOffer.OnSpecialAdOfferAdWatched += HandleSpecialAdOfferAdWatched;
        PopupSpecialAdOffer.OnPopupClosed += HandlePopupClosed;
    }

    private void OnDisable() {
        PopupSpecialAdOffer.OnSpecialAdOfferAdWatched -= HandleSpecialAdOfferAdWatched;
        PopupSpecialAdOffer.OnPopupClosed -= HandlePopupClosed;
    }

    //##########################################################
    private void Update() {
        if (mOfferShowing || Singleton<PopupManager>.Instance.isPopupShowing || Singleton<ModalDialogManager>.Instance.dialogIsShowing) {
            return;
        }
        mTimeSinceOfferS += Time.deltaTime;
        if (mTimeSinceOfferS >= SECONDS_OF_PLAY_BEFORE_OFFER) {
            mOfferShowing = true;
            // The integer Random.Range excludes its upper bound, so with the two defined offers
            // defId is 0 or 1.
            int defId = Random.Range(0, Singleton<DefDataManager>.Instance.numAdOfferDefs);
            Singleton<PopupManager>.Instance.ShowPopupOnStack<PopupSpecialAdOffer>(new PopupDataSpecialAdOffer(defId), true, 0f, 0f);
        }
    }

    //##########################################################
    private void HandleSpecialAdOfferAdWatched(DefAdOffer adOfferDef) {
        // A value of -1 marks a diamond reward; any other value is cast to PlayerStatType and the
        // amount is added to that stat.
        if (adOfferDef.playerStatTypeDefId == -1) {
            Singleton<PlayerDataManager>.Instance.diamonds += adOfferDef.amount;
        }
        else {
            Singleton<ClickGame>.Instance.player.ModifyStat((PlayerStatType)adOfferDef.playerStatTypeDefId, adOfferDef.amount);
        }
    }

    //##########################################################
    private void HandlePopupClosed() {
        mOfferShowing = false;
        mTimeSinceOfferS = 0f;
    }
}
