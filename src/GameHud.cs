/*
 * Wires the HUD's away-coins and settings buttons while the HUD is enabled. The away-coins button
 * starts hidden, and ShowPendingCoinsAwardButton shows or hides it. Clicking it opens a one-button
 * dialog with the pending amount; the dialog's OK action collects the coins, hides the button and
 * clears awayCoinsPopupShowing. The settings button opens PopupSettings on the popup stack. On
 * start, a one-time notice popup appears if its flag is not yet set.
 */
using UnityEngine;

//##########################################################

public class GameHud : MonoBehaviour {
    private const float SCROLLING_LISTS_TOP_Y = 200f;

    public tk2dUIItem awayCoinsAwardButton;
    public tk2dUIItem settingsButton;

    private bool mAwayCoinsPopupShowing;

    //##########################################################
    private void Awake() {
        awayCoinsAwardButton.gameObject.SetActive(false);
    }

    private void OnEnable() {
        awayCoinsAwardButton.OnClick += HandleAwayCoinsAwardButtonClicked;
        settingsButton.OnClick += HandleSettingsButtonClicked;
    }

    private void OnDisable() {
        awayCoinsAwardButton.OnClick -= HandleAwayCoinsAwardButtonClicked;
        settingsButton.OnClick -= HandleSettingsButtonClicked;
    }

    //##########################################################
    // At the game's first start the transfer notice shows, once.
    private void Start() {
        PlayerDataManager playerData = Singleton<PlayerDataManager>.Instance;
        // SetFlag changes only the in-memory save; it reaches disk when SaveData next runs.
        if (!playerData.FlagIsSet(FlagType.TRANSFER_TO_BRITELIX_GAMES_SHOWN)) {
            playerData.SetFlag(FlagType.TRANSFER_TO_BRITELIX_GAMES_SHOWN);
            Singleton<PopupManager>.Instance.ShowPopupOnStack<PopupTransferToBriteLixGames>(null, true, 0f, 0f);
        }
    }

    //##########################################################
    public void ShowPendingCoinsAwardButton(bool show) {
        awayCoinsAwardButton.gameObject.SetActive(show);
    }

    //##########################################################
    private void HandleAwayCoinsAwardButtonClicked() {
        // The amount is read when the button is clicked, formatted with SpecialFormat, and put in
        // place of "[coins]" in the localized text.
        string text = L.Get("AwayCoinsCollect").Replace("[coins]", Singleton<PlayerDataManager>.Instance.pendingAwayCoins.SpecialFormat());
        mAwayCoinsPopupShowing = true;
        DialogDataMessageOneButton dialogData = new DialogDataMessageOneButton(text, UiTransitionType.Grow, () => {
            // Coins are collected on OK, not on click, so coins added while the dialog is open are
            // collected too, even though the text shows the older amount.
            Singleton<PlayerDataManager>.Instance.CollectPendingAwayCoins();
            ShowPendingCoinsAwardButton(false);
            mAwayCoinsPopupShowing = false;
        });
        Singleton<ModalDialogManager>.Instance.ShowDialog<DialogMessageOneButton>("Away coins", dialogData);
    }

    //##########################################################
    private void HandleSettingsButtonClicked() {
        Singleton<PopupManager>.Instance.ShowPopupOnStack<PopupSettings>(null, true, 0f, 0f);
    }

    public float scrollingListsTopY { get { return SCROLLING_LISTS_TOP_Y; } }
    public bool awayCoinsPopupShowing { get { return mAwayCoinsPopupShowing; } }
}
