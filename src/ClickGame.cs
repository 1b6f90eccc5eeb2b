/*
 * Runs the digging scene. Awake builds the helper objects and reads the active planet, and Start
 * sets up the dirt layer and tiles and grants coins for time spent away. Each frame, Update
 * autosaves, rolls up the per-second stats, puts the hero to sleep after idle time, reads touches
 * and applies passive damage. Taps, touches, auto-clicks and instant kills all end in HandleClick
 * or DamageBlock. When a layer's HP runs out, DamageBlock spawns drops, updates stats and asks the
 * tile handler to destroy the layer. The handler's layer-destroyed event comes back through
 * DestroyActiveBlock, which raises OnDirtLayerDestroyed and prepares the next layer.
 */
#define ENABLE_SESSION_LOG

using UnityEngine;

//##########################################################

public class ClickGame : Singleton<ClickGame> {
    /// <summary>
    /// Only enforced in CalculateCoinReward while no pending away coins exist; with coins already
    /// pending, any non-negative elapsed time adds more.
    /// </summary>
    private const int MIN_SECONDS_FOR_COIN_BONUS_WHILE_AWAY = 120;
    private const float BLOCK_START_Y = 360f;
    private const int MIN_COIN_DROPS = 2;
    private const int MAX_COIN_DROPS = 8;
    /// <summary>
    /// mTimeToDestroyLayer is divided by this to get the Lerp factor, and Mathf.Lerp clamps that
    /// factor to 0..1. A layer cleared in 2.5 s gives Lerp(2, 8, 0.5) = 5 coin drops, and anything
    /// at 5 s or more gives 8.
    /// </summary>
    private const float LAYER_DESTROY_TIME_FOR_MAX_COIN_DROPS = 5f;
    private const int MAX_FOSSIL_DROPS = 10;
    /// <summary>
    /// A layer destroyed in under this many seconds of live time counts as fast breaking. That flag
    /// goes to DestroyBlockLayer and makes the dirt sound quieter.
    /// </summary>
    private const float FAST_DIG_THRESHOLD_SECONDS = 0.15f;
    /// <summary>
    /// While the hero sleeps, each real tap uses one of these. The hero wakes when the count
    /// reaches zero, so a sleeping hero needs 2 taps, or 5 with the turbo tapper pack, within one
    /// refill window.
    /// </summary>
    private const int BASE_NUM_ALLOWED_SLEEP_CLICKS = 2;
    /// <summary>
    /// Every 5 s Update resets the sleep-tap count, so taps spread further apart than the window
    /// may never wake the hero.
    /// </summary>
    private const float SLEEP_CLICKS_REFILL_TIMER_DURATION = 5f;
    private const float SECONDS_BETWEEN_AUTO_GAME_SAVES = 120f;
    private const float DAMAGE_NUMBER_OFFSET_Y = 50f;
    private const float HERO_SLEEP_TIME = 30f;
    private const float BLOCK_HP_UPDATES_PER_SECOND = 10f;
    private const float BLOCK_HP_UPDATE_INTERVAL_SECONDS = 0.1f;

    /// <summary>
    /// The argument is mCurPlanetData.curLayerId, which DamageBlock has already advanced before it
    /// asks the tile handler to destroy the layer.
    /// </summary>
    public delegate void DirtLayerDestroyed(int totalBlocksDestroyed);
    public delegate void BuyQuantityModified(int buyQuantity);
    public delegate void PlanetCompleted(DefPlanet planetDef);
    /// <summary>
    /// These events are static, so handlers stay attached across scene reloads until they are
    /// removed.
    /// </summary>
    public static event DirtLayerDestroyed OnDirtLayerDestroyed;
    public static event BuyQuantityModified OnBuyQuantityModified;
    public static event PlanetCompleted OnPlanetCompleted;

    public GameObject objectPoolPrefab;
    public GameObject gameHudPrefab;
    public GameObject dirtTopAreaPrefab;
    public GameObject bigBangAnimationPrefab;
    public MoneyNumber moneyNumberPrefab;
    public DamageNumber damageNumberPrefab;
    public Transform numberLabelsParent;
    public tk2dUIItem dirtBlocksClickAreaUiItem;
    public GameObject prestigeDarknessOverlayPrefab;
    public GameObject buildingManagerPrefab;
    public GameObject adOfferManagerPrefab;
    public DirtLayerLogic dirtLayerLogic;
    public IsoTileHandler isoTileHandler;
    public GameObject itemDropsTweeningParent;
    public GameObject bossManagerPrefab;
    
    private GameHud mGameHud;
    private DirtTopArea mDirtTopArea;
    private BigBangAnimation mBigBangAnimation;
    /// <summary>
    /// Set in Prestige and never cleared in this class. While it is set, DamageBlock, the autosave
    /// and the back-button quit all do nothing.
    /// </summary>
    private bool mPlayingBigBangAnimation;
    private Player mPlayer;
    /// <summary>
    /// Starts at the saved layer id and goes to Init for both the layer logic and the tiles. After
    /// that, only AddBlockRow advances it.
    /// </summary>
    private int mNextDirtLayerIndex;
    private int mBlocksCreatedThisGame;
    /// <summary>
    /// Filled by HandleClick and DamageBlock, then pushed to the stats and zeroed once per second
    /// in Update.
    /// </summary>
    private int mClicksThisSecond;
    private double mDamageThisSecond;
    private float mOneSecondCurTimeS;
    private float mTimeSinceLastSaveS;
    /// <summary>
    /// Idle time since the last real tap. Resume adds the time away, so coming back after 30 s or
    /// more puts the hero to sleep on the next frame.
    /// </summary>
    private float mTimeSinceClickS;
    private bool mHeroSleeping;
    private Rect mAutoClickAreaBounds;
    private float mAutoClickX;
    private float mAutoClickY;
    private Rect mTouchAreaBounds;
    private PlanetTimeline mPlanetTimeline;
    private PrestigeDarknessOverlay mPrestigeDarknessOverlay;
    private BuildingManager mBuildingManager;
    private AdOfferManager mAdOfferManager;
	private Camera mGameCamera;
    private int mBuyQuantityTypeIndex;
	private DefPlanet mCurPlanetDef;
	private DataPlanet mCurPlanetData;
	private bool mAllowEarthworms;
    /// <summary>
    /// Counts instant kills requested while a layer was being destroyed. Update uses up one per
    /// frame once the next layer is live.
    /// </summary>
    private int mNumInstantKillLayersPending;
    /// <summary>
    /// Grows only on frames where a layer is live and the planet is not complete. DamageBlock
    /// resets it after each destroyed layer.
    /// </summary>
    private float mTimeToDestroyLayer;
    private int mSleepClicksRemaining = BASE_NUM_ALLOWED_SLEEP_CLICKS;
    private float mUpdateBlockHpCurTimeS;
    private float mCurSleepClickResetTimerS;
    private BossManager mBossManager;
    private bool mAwayCoinsHaveBeenCalculatedAtLeastOnce;
    private PlayerDataManager mPlayerDataManager;
    private PopupManager mPopupManager;
    private ModalDialogManager mDialogManager;
    private CalloutManager mCalloutManager;
    private ErrorHandler mErrorHandler;
    private float mAutoClickCurTimeS;
    private bool mAutoClickEnabled;
    private float mSwipeAutoClickCurTimeS;
    private bool mSwipeAutoClickEnabled;
    private float mAutoClicksPerSecond = 10f;
    private float mSwipeAutoClicksPerSecond = 10f;
    /// <summary>
    /// Last touch point inside the touch area while a touch is held or moved. Swipe auto-clicks
    /// strike here.
    /// </summary>
    private Vector3 mSwipeAutoClickWorldPosition = Vector3.zero;
    /// <summary>
    /// IncrementBuyQuantityType cycles through these in order and wraps from the last entry to the
    /// first. The -1 entry goes to OnBuyQuantityModified listeners unchanged.
    /// </summary>
    private System.Collections.Generic.List<int> mBuyQuantityTypes = new System.Collections.Generic.List<int>() { 1, 10, 25, 100, -1 };
    
	//##########################################################
	private void OnEnable() {
        // These subscriptions mirror the removals in OnDisable. Otherwise the static events would
        // keep calling a disabled or destroyed instance.
        PlayerDataManager.OnApplicationResumed += HandleApplicationResumed;
        IsoTileHandler.OnDirtLayerDestroyed += HandleDirtLayerDestroyed;
        dirtBlocksClickAreaUiItem.OnClick += HandleDirtBlocksClickAreaClicked;
    }
    
	//##########################################################
	private void OnDisable() {
        PlayerDataManager.OnApplicationResumed -= HandleApplicationResumed;
        IsoTileHandler.OnDirtLayerDestroyed -= HandleDirtLayerDestroyed;
        dirtBlocksClickAreaUiItem.OnClick -= HandleDirtBlocksClickAreaClicked;
	}

	//##########################################################
    public override void Awake() {
        base.Awake();

        // The player is built here, before Start, so that damage, DPS and stat reads all have a
        // player.
        mPlayer = new Player();
        mPlayer.InitializeCharacter(true);
        // The active planet def must already be set on the data manager, or the planetData read
        // below throws.
        mCurPlanetDef = Singleton<PlayerDataManager>.Instance.activePlanetDef;
        mCurPlanetData = mCurPlanetDef.planetData;

        Helpers.CreateInstance<ObjectPool>(objectPoolPrefab);
        // GameObject.Find returns null when nothing named Cameras is in the scene, and reading
        // .transform would then throw.
        mGameHud = Helpers.CreateInstance<GameHud>(gameHudPrefab, GameObject.Find("Cameras").transform);
        mDirtTopArea = Helpers.CreateInstance<DirtTopArea>(dirtTopAreaPrefab, isoTileHandler.transform);
        mBigBangAnimation = Helpers.CreateInstance<BigBangAnimation>(bigBangAnimationPrefab, transform);
        // Stays hidden until Prestige or the debug method turns it on.
        mBigBangAnimation.gameObject.SetActive(false);

        mPrestigeDarknessOverlay = Helpers.CreateInstance<PrestigeDarknessOverlay>(prestigeDarknessOverlayPrefab);
        mBuildingManager = Helpers.CreateInstance<BuildingManager>(buildingManagerPrefab, transform);
        mAdOfferManager = Helpers.CreateInstance<AdOfferManager>(adOfferManagerPrefab, transform);
        mPlanetTimeline = new PlanetTimeline(mCurPlanetDef);
        mBossManager = Helpers.CreateInstance<BossManager>(bossManagerPrefab, transform);
        mNextDirtLayerIndex = mCurPlanetData.curLayerId;
		// Touches are converted with this camera, while mouse clicks use
		// tk2dCamera.Instance.ScreenCamera in HandleDirtBlocksClickAreaClicked.
		mGameCamera = tk2dCamera.Instance.GetComponent<Camera>();
    }

	//##########################################################
    private void CacheClickAreaBounds() {
        // Both rects come from the collider size, not the sliced sprite's dimensions.
        BoxCollider bc = dirtBlocksClickAreaUiItem.GetComponent<BoxCollider>();
        float x = dirtBlocksClickAreaUiItem.transform.position.x;
        float xMax = dirtBlocksClickAreaUiItem.transform.position.x + bc.size.x;
        float y = dirtBlocksClickAreaUiItem.transform.position.y - 100f;
        float yMax = dirtBlocksClickAreaUiItem.transform.position.y + bc.size.y - 150f;
        // With the item at (40, 300) and collider size (560, 800), the auto rect spans x 40 to 600
        // and y 200 to 950. The bottom is lowered 100 and the top is 150 below the collider's top.
        mAutoClickAreaBounds = new Rect(x, y, xMax - x, yMax - y);
        // Update tests this rect for touches. Rect.Contains on a Vector3 checks only x and y.
        mTouchAreaBounds = new Rect(dirtBlocksClickAreaUiItem.transform.position.x, dirtBlocksClickAreaUiItem.transform.position.y, bc.size.x, bc.size.y);

        // With the rect above, the auto-click point x is 40 + 280 - 15 = 305. Its y is fixed
        // relative to the screen height, not the rect.
        mAutoClickX = mAutoClickAreaBounds.x + mAutoClickAreaBounds.width / 2f - 15f;
        mAutoClickY = Helpers.ScreenExtentsHeight - 255;
    }

	//##########################################################
    private void LocateObjects() {
        // Called first in Start, so every manager cached here is set before the rest of Start and
        // any Update reads it.
        mPlayerDataManager = Singleton<PlayerDataManager>.Instance;
        mPopupManager = Singleton<PopupManager>.Instance;
        mDialogManager = Singleton<ModalDialogManager>.Instance;
        mCalloutManager = Singleton<CalloutManager>.Instance;
        mErrorHandler = Singleton<ErrorHandler>.Instance;
    }

    //##########################################################
    private void Start() {
        LocateObjects();
        // The layer logic is initialized and given its first layer, then hidden. The delayed
        // action below shows it and places it 40 above the HUD's scrollingListsTopY.
        dirtLayerLogic.Init(mNextDirtLayerIndex, mPlanetTimeline);
        dirtLayerLogic.InitNextLayer();
        dirtLayerLogic.gameObject.SetActive(false);

        this.CallActionDelayed(() => {
            dirtLayerLogic.gameObject.SetActive(true);
            dirtLayerLogic.transform.SetPositionY(Singleton<ClickGame>.Instance.gameHud.scrollingListsTopY + 40);
        });

        // The tiles get the same starting index as the layer logic, before the rows below advance
        // it.
        isoTileHandler.Init(mNextDirtLayerIndex, mPlanetTimeline, mDirtTopArea);
        // Each AddBlockRow adds one to the layer index and the block count, so after this loop
        // mNextDirtLayerIndex is the saved layer id plus 5.
        for (int i = 0; i < 5; i++) {
            AddBlockRow();
        }

        // Order matters here. CacheClickAreaBounds reads the click item's position, which the
        // resize has just set.
        ResizeDirtBlocksClickArea();
        CacheClickAreaBounds();
        CheckAllowEarthworms();

        // Turns the time the game was closed into pending away coins before any beta popups are
        // considered.
        CheckForBonusCoinsBasedOnElapsedTime();

        // Both beta steps wait until no popup, dialog or callout is up. At most one of the two
        // runs per launch.
        if (
            mPlayerDataManager.FlagIsSet(FlagType.WAS_BETA_PLAYER) &&
            !mPopupManager.isPopupShowing &&
            !mDialogManager.dialogIsShowing &&
            !mCalloutManager.calloutIsShowing
        ) {
            // check if we've shown the beta player reward, show diamond gift first
            if (!mPlayerDataManager.FlagIsSet(FlagType.BETA_DIAMONDS_GIVEN)) {
                PopupDataBetaPlayerReward popupData = new PopupDataBetaPlayerReward(100, UiTransitionType.None);
                Singleton<PopupManager>.Instance.ShowPopupOnStack<PopupBetaPlayerReward>(popupData, true, 0.8f, 0f);
            }
            // this is the next step after the diamonds popup is shown, they close it shortly so this popup should appear next time they launch
            else if (!mPlayerDataManager.FlagIsSet(FlagType.ASK_FOR_REVIEW_SHOWN_BETA_PLAYER)) {
                // The flag is set before the prompt appears, so the prompt is shown at most once,
                // whatever the player does with it.
                Singleton<PlayerDataManager>.Instance.SetFlag(FlagType.ASK_FOR_REVIEW_SHOWN_BETA_PLAYER);
                Helpers.CheckAndShowReviewPrompt(() => {
                    Constants.OpenUrlRateGame();
                });
            }
        }
    }

	//##########################################################
	// we want the clickable area to start below the top area used for top console stuff
	private void ResizeDirtBlocksClickArea() {
        // Sets the sprite to screen width minus 80 by 80% of the space from yPos to the screen
        // height, centred horizontally. With a 640x1136 screen and list top 400, yPos is 430, the
        // size is 560 by 564.8 and x is 40.
        float yPos = mGameHud.scrollingListsTopY + 30f;
        var sprite = dirtBlocksClickAreaUiItem.GetComponent<tk2dSlicedSprite>();
		sprite.dimensions = new Vector2(Helpers.ScreenExtentsWidth - 80, (Helpers.ScreenExtentsHeight - yPos) * 0.8f );
        sprite.transform.SetPositionXY((Helpers.ScreenExtentsWidth - sprite.dimensions.x) / 2f, yPos);
    }

	//##########################################################
    private void AddBlockRow() {
        // Only counters move here. Building the rows themselves happens elsewhere.
        mNextDirtLayerIndex++;
        mBlocksCreatedThisGame++;
    }

	//##########################################################
    public void Prestige( bool giveDoubleFossils = false ) {
        // The fade, the item collection, the animation, the prestige, the save and the scene
        // reload happen in that order. Prestige data is applied only after the animation finishes,
        // and setting the flag first stops damage and autosaves during the animation.
        mPrestigeDarknessOverlay.FadeOut(() => {
            mDirtTopArea.CollectAllItemsImmediately();
            mPlayingBigBangAnimation = true;
            mBigBangAnimation.gameObject.SetActive(true);

            mBigBangAnimation.StartAnimation(() => {
                Singleton<PlayerDataManager>.Instance.Prestige(giveDoubleFossils);
                Singleton<PlayerDataManager>.Instance.SaveData(true);
                Singleton<SceneManagerBbg>.Instance.ChangeScene(SceneType.ClickGame, false);
            });
        });
    }

	//##########################################################
    public void PlayBigBangAnimationsDebug() {
        // Plays the animation without setting mPlayingBigBangAnimation and with no completion
        // action, so the game keeps running underneath.
        mBigBangAnimation.gameObject.SetActive(true);
        mBigBangAnimation.StartAnimation(null);
    }

    //##########################################################
    private void Update() {
        // handle Android back button
        if (!mPlayingBigBangAnimation && Input.GetKeyDown(KeyCode.Escape) &&
            !Singleton<PopupManager>.Instance.isPopupShowing && 
            !Singleton<ModalDialogManager>.Instance.dialogIsShowing && 
            !Singleton<CalloutManager>.Instance.calloutIsShowing
        ) {
            // Escape is the back button on Android. The app quits only when no prestige animation,
            // popup, dialog or callout is active.
            Application.Quit();
        }

        // autosave the game
        mTimeSinceLastSaveS += Time.deltaTime;
        // The timer resets even when the save is skipped during the animation, so that save waits
        // another full 120 s.
        if (mTimeSinceLastSaveS >= SECONDS_BETWEEN_AUTO_GAME_SAVES) {
            mTimeSinceLastSaveS = 0;
            if (!mPlayingBigBangAnimation) {
                Singleton<PlayerDataManager>.Instance.SaveData(false);
            }
        }

        // track time played
        mOneSecondCurTimeS += Time.deltaTime;
        if (mOneSecondCurTimeS >= 1) {
            // The accumulated time, slightly over 1 s, goes to play time, and then the counter is
            // zeroed rather than reduced, which drops the remainder.
            mPlayerDataManager.ModifyPlayTime(mOneSecondCurTimeS);
            if (mClicksThisSecond > 0) {
                mPlayerDataManager.ModifyStatIfLarger(GameStatType.MAX_TAPS_IN_ONE_SECOND, mClicksThisSecond);
                mPlayerDataManager.ModifyStat(GameStatType.TAPS, mClicksThisSecond);
                mPlayerDataManager.ModifyStat(GameStatType.CUR_GAME_TAPS, mClicksThisSecond);
            }
            if (mDamageThisSecond > 0) {
                mPlayerDataManager.ModifyStatIfLarger(GameStatType.MAX_DAMAGE_IN_ONE_SECOND, mDamageThisSecond);
                mPlayerDataManager.ModifyStat(GameStatType.DAMAGE_DEALT, mDamageThisSecond);
                mPlayerDataManager.ModifyStat(GameStatType.CUR_GAME_DAMAGE_DEALT, mDamageThisSecond);
            }

            mOneSecondCurTimeS = 0;
            mDamageThisSecond = 0;
            mClicksThisSecond = 0;
        }

        // update block hp
        mUpdateBlockHpCurTimeS += Time.deltaTime;
        // Subtracting the interval keeps any overshoot, so the layer UI averages ten refreshes per
        // second even with uneven frame times.
        if (mUpdateBlockHpCurTimeS >= BLOCK_HP_UPDATE_INTERVAL_SECONDS) {
            dirtLayerLogic.RefreshUi();
            mUpdateBlockHpCurTimeS -= BLOCK_HP_UPDATE_INTERVAL_SECONDS;
        }

        mCurSleepClickResetTimerS += Time.deltaTime;
        if (mCurSleepClickResetTimerS >= SLEEP_CLICKS_REFILL_TIMER_DURATION) {
            mCurSleepClickResetTimerS = 0f;
            mSleepClicksRemaining = BASE_NUM_ALLOWED_SLEEP_CLICKS;
            // The refill is 2 taps, or 5 with the turbo tapper pack.
            if (mPlayerDataManager.turboTapperPackPurchased) {
                mSleepClicksRemaining += 3;
            }
        }

        // handle sleeps
        if (!mHeroSleeping) {
            mTimeSinceClickS += Time.deltaTime;
            // After 30 s without a real tap, the hero sleeps and the sleep stat goes up. The
            // player object is told on both the sleep and the wake transitions.
            if (mTimeSinceClickS >= HERO_SLEEP_TIME) {
                mDirtTopArea.hero.PlaySleepAnimation();
                mHeroSleeping = true;
                Singleton<PlayerDataManager>.Instance.ModifyStat(GameStatType.NUM_TIMES_PROSPECTOR_FELL_ASLEEP, 1);
                mPlayer.TriggerDiggerDamageMultiplierModified();
            }
        }

        // handle multi-taps and swipes
        int touchCount = Input.touchCount;
        int touchProcessedCount = 0;
        for (int i = 0; i < touchCount; i++) {
            // Any modal UI or error stops handling of every remaining touch this frame, and also
            // stops swipe auto-clicking for pack owners.
            if (
                mPopupManager.isPopupShowing ||
                mDialogManager.dialogIsShowing ||
                mCalloutManager.calloutIsShowing ||
                mErrorHandler.errorOccurred
            ) {
                if (mPlayerDataManager.turboTapperPackPurchased) {
                    mSwipeAutoClickEnabled = false;
                }
                break;
            }

            Touch t = Input.GetTouch(i);
            // Only a touch that begins inside the touch rect counts as a tap, which is repeated
            // NumTapsPerActualTap times. A held or moved touch, with the pack, only moves the
            // swipe strike point.
            if (t.phase == TouchPhase.Began) {
                Vector3 touchPos = mGameCamera.ScreenToWorldPoint(t.position);
                if (mTouchAreaBounds.Contains(touchPos)) {
                    ProcessRealClickOrTouch(touchPos, (int)mPlayer.ReadStat(PlayerStatType.NumTapsPerActualTap));
                    touchProcessedCount++;
                    if (mPlayerDataManager.turboTapperPackPurchased) {
                        mSwipeAutoClickEnabled = true;
                    }
                }
            } else if (mPlayerDataManager.turboTapperPackPurchased) {
                if (t.phase == TouchPhase.Stationary || t.phase == TouchPhase.Moved) {
                    Vector3 touchPos = mGameCamera.ScreenToWorldPoint(t.position);
                    if (mTouchAreaBounds.Contains(touchPos)) {
                        touchProcessedCount++;
                        mSwipeAutoClickWorldPosition = touchPos;
                    }
                }
            }
        }
        if (mPlayerDataManager.turboTapperPackPurchased) {
            // Swipe auto-clicking stops on any frame with no touch inside the area, so lifting a
            // finger or sliding it out ends it.
            if (touchCount == 0 || touchProcessedCount == 0) {
                if (mSwipeAutoClickEnabled) {
                    mSwipeAutoClickEnabled = false;
                }
            }
        }

        // While a layer is live, each frame uses either one queued instant kill or DPS times frame
        // time. DPS 50 at 60 fps deals about 0.83 per frame. While a layer is being destroyed,
        // sort orders refresh unless digging fast.
        if (isoTileHandler.dirtLayerBeingDestroyed == false) {
            if (mCurPlanetData.currentlyComplete == false) {
                if (mNumInstantKillLayersPending > 0) {
                    ApplyInstantKillLayer();
                    // The queue shrinks even when ApplyInstantKillLayer returns early.
                    mNumInstantKillLayersPending--;
                }
                else {
                    DamageBlock(mPlayer.dps * Time.deltaTime);
                }
                mTimeToDestroyLayer += Time.deltaTime;
            }
        }
        else if (!isoTileHandler.diggingFast) {
            mDirtTopArea.UpdateSortingOrders();
        }

        HandleAutoClicking();
    }

    //###########################################################
    public bool heroSleeping {
        get { return mHeroSleeping; }
    }

    //###########################################################
    private void HandleAutoClicking() {
        if (mAutoClickEnabled) {
            if (!mCurPlanetData.currentlyComplete) {
                // A countdown timer: adding one interval keeps overshoot, and at most one batch
                // fires per frame. A 0.25 s frame with 0.05 left leaves -0.1, so the next frame
                // fires again to catch up.
                mAutoClickCurTimeS -= Time.deltaTime;
                if (mAutoClickCurTimeS <= 0f) {
                    mAutoClickCurTimeS += 1f / mAutoClicksPerSecond;
                    // Only the first click of each batch plays a sound. The extra
                    // NumTapsPerActualTap clicks are silent.
                    HandleClick(true, Vector3.zero, true);
                    int moreClicks = (int)mPlayer.ReadStat(PlayerStatType.NumTapsPerActualTap);
                    if (moreClicks > 1) {
                        for (int i = 1; i < moreClicks; i++) {
                            HandleClick(true, Vector3.zero, false);
                        }
                    }
                }
            }
        }

        if (mPlayerDataManager.turboTapperPackPurchased) {
            if (mSwipeAutoClickEnabled) {
                if (!mCurPlanetData.currentlyComplete) {
                    mSwipeAutoClickCurTimeS -= Time.deltaTime;
                    if (mSwipeAutoClickCurTimeS <= 0f) {
                        mSwipeAutoClickCurTimeS += 1f / mSwipeAutoClicksPerSecond;
                        // Swipe auto-clicks go through the real-tap path, so they also wake the
                        // hero and reset the idle timer.
                        ProcessRealClickOrTouch(mSwipeAutoClickWorldPosition, (int)mPlayer.ReadStat(PlayerStatType.NumTapsPerActualTap));
                    }
                }
            }
        }
    }

    //###########################################################
    public void EnableAutoClick(bool enable, int autoClicksPerSecond = 10) {
        // After the complete-planet check, the rate and one full interval are set, and HandleClick
        // runs once right away whatever enable is.
        if (mCurPlanetData.currentlyComplete) { return; }
        mAutoClickEnabled = enable;
        mAutoClicksPerSecond = autoClicksPerSecond;
        mAutoClickCurTimeS = 1f / mAutoClicksPerSecond;
        HandleClick(true, Vector3.zero);
    }

    //##########################################################
    public void CreateItemDrops(ItemDropType itemDropType, double value = 0, int maxDrops = -1) {
        mDirtTopArea.CreateItemDrops(itemDropType, value, maxDrops);
    }

    //##########################################################
    public void CreateItemDrops(ItemDropType itemDropType, double value, Vector3 spawnPosition, bool sendTowardsCenterOfDirtTopArea) {
        mDirtTopArea.CreateItemDrops(itemDropType, value, spawnPosition, sendTowardsCenterOfDirtTopArea, -1);
    }
    
    //##########################################################
    private bool DamageBlock( double damage ) {
        // Zero or negative damage, a layer already being destroyed, the prestige animation and an
        // error state all leave the layer untouched and return false.
        if( damage <= 0d || isoTileHandler.dirtLayerBeingDestroyed || mPlayingBigBangAnimation || mErrorHandler.errorOccurred ) { return false; }
        // The full damage counts toward the per-second stats, including any overkill beyond the
        // layer's remaining HP.
        mDamageThisSecond += damage;
        // A true result from TakeDamage means the layer is finished. Everything below then runs
        // once for that layer.
        if( dirtLayerLogic.TakeDamage( damage ) ) {
            if (dirtLayerLogic.isCoreSample == false) {
                int dropAmount = (int)Mathf.Lerp(MIN_COIN_DROPS, MAX_COIN_DROPS, mTimeToDestroyLayer / LAYER_DESTROY_TIME_FOR_MAX_COIN_DROPS);
                // Mathf.Lerp between 2 and 8 never gives less than 2, so this floor only matters
                // if those bounds change.
                if (dropAmount < 1) { dropAmount = 1; }
                CreateItemDrops(ItemDropType.COIN, dirtLayerLogic.money, dropAmount);
            }

            if (dirtLayerLogic.dropsFossils) {
                CreateItemDrops(ItemDropType.PENDING_FOSSIL, dirtLayerLogic.fossils, MAX_FOSSIL_DROPS);
            }

            if (dirtLayerLogic.dropsCoreSamples) {
                CreateItemDrops(ItemDropType.CORE_SAMPLE, dirtLayerLogic.coreSamples);
                this.CallActionDelayed(() => {
                    Singleton<PopupManager>.Instance.ShowPopupOnStack<PopupCoreSampleComic>(new PopupDataCoreSampleComic(UiTransitionType.None), true, 0.5f, 0);
                });
            }

            if (mBossManager.allowRubies && mBossManager.dirtShouldDropRuby) {
                double numDiamonds = mPlayer.ReadStat(PlayerStatType.RubyDropNumDiamonds);
                CreateItemDrops(ItemDropType.RUBY, numDiamonds);
            }

            if (dirtLayerLogic.isObsidian) {
				mPlayerDataManager.ModifyStat(GameStatType.OBSIDIAN_LAYERS_DESTROYED, 1);
                mPlayerDataManager.ModifyStat(GameStatType.CUR_GAME_OBSIDIAN_LAYERS_DESTROYED, 1);
            }
            else if(dirtLayerLogic.isCoreSample){
				DefPlanet planetDef = mPlayerDataManager.activePlanetDef;
				DataPlanet planetData = mPlayerDataManager.activePlanetData;
                // Marking the planet complete stops taps, auto-clicks, passive damage and instant
                // kills, which all check currentlyComplete.
                planetData.currentlyComplete = true;
                planetData.numTimesCompleted++;
                Singleton<PlayerDataManager>.Instance.ModifyStat(GameStatType.NUM_TIMES_PLANET_COMPLETED, 1);
				if( planetDef.defId == 0 ) {
					Singleton<PlayerDataManager>.Instance.ModifyStat(GameStatType.NUM_TIMES_PLANET_0_COMPLETED, 1);
				}

                if (Constants.LOG_ANALYTICS) {
                    Singleton<AnalyticsManager>.Instance.LogPlanetComplete(planetDef);
                    if (planetData.numTimesCompleted == 1) {
                        Singleton<AnalyticsManager>.Instance.LogPlanetCompleteFirstTime(planetDef);
                    }
                }

                Session.Log("Player destroyed the core sample layer on planet {0} ({1}), this planet has been completed {2} times", planetDef.defId, planetDef.planetName, planetData.numTimesCompleted);
                
                dirtLayerLogic.HideHpBar();
				// The event carries the def captured in Awake, not the local planetDef read above.
				if( OnPlanetCompleted != null ) {
					OnPlanetCompleted( mCurPlanetDef );
				}
            }
            else {
                mPlayerDataManager.ModifyStat(GameStatType.NORMAL_GROUND_LAYERS_DESTROYED, 1);
                mPlayerDataManager.ModifyStat(GameStatType.CUR_GAME_NORMAL_GROUND_LAYERS_DESTROYED, 1);
            }

			mPlayerDataManager.ModifyStat(GameStatType.TOTAL_GROUND_LAYERS_DESTROYED, 1);
            mPlayerDataManager.ModifyStat(GameStatType.CUR_GAME_TOTAL_GROUND_LAYERS_DESTROYED, 1);
            // Advanced for every destroyed layer before the earthworm check, so that check sees
            // the new layer id.
            mCurPlanetData.curLayerId++;

            if ( !mAllowEarthworms ) {
                CheckAllowEarthworms();
            }

            bool fastBreaking = mTimeToDestroyLayer < FAST_DIG_THRESHOLD_SECONDS;
            // Layer destruction is handed to the tile handler. The handler's OnDirtLayerDestroyed
            // later calls DestroyActiveBlock, which loads the next layer.
            isoTileHandler.DestroyBlockLayer(fastBreaking);
            if (!mPlayingBigBangAnimation) {
                if (dirtLayerLogic.isObsidian) {
                    SoundEffect.Play("layer_destroyed_obsidian");
                }
                else if( dirtLayerLogic.isCoreSample ) {
                    SoundEffect.Play("layer_destroyed_dirt");
                }
                else if (fastBreaking) {
                    SoundEffect.Play("layer_destroyed_dirt", 0.4f);
                }
                else {
                    SoundEffect.Play("layer_destroyed_dirt");
                }
            }
            mDirtTopArea.LayerDestroyed();
            // Resetting here starts the timing and the coin-drop count for the next layer from
            // zero.
            mTimeToDestroyLayer = 0;
            return true;
        }
        return false;
    }

    //##########################################################
    private void CheckAllowEarthworms() {
        // Once worms are allowed they stay allowed, and later calls do nothing. The prestige stat
        // is a double, so the 0.9 and 0.01 comparisons stand for at least one prestige and none.
        if( mAllowEarthworms == false ) {
            bool allowEarthwormsOnCurrentPlanet = false;
            
			if( mCurPlanetDef.defId > 0 ) {
                allowEarthwormsOnCurrentPlanet = true;
            }
			// on planet 0, allow worms at later areas
			else if( mCurPlanetDef.defId == 0 ) {
                if (mPlayerDataManager.ReadStat(GameStatType.NUM_TIMES_PRESTIGED) > 0.9) {
                    // at least 1 prestige, allow worms right away
                    allowEarthwormsOnCurrentPlanet = true;
                }
                else {
                    // no prestige yet, don't allow worms until layer 10
                    if (mCurPlanetData.curLayerId >= 10 && mPlayerDataManager.ReadStat(GameStatType.NUM_TIMES_PRESTIGED) < 0.01) {
                        allowEarthwormsOnCurrentPlanet = true;
                    }
                }
			}

            if( allowEarthwormsOnCurrentPlanet ) {
                mAllowEarthworms = true;
                mDirtTopArea.SetAllowEarthworms();
            }
        }
    }

	//##########################################################
    private void DestroyActiveBlock() {
        if (OnDirtLayerDestroyed != null) {
            // Listeners receive the already advanced layer id. HandleRowDestroyed then sets up the
            // next layer.
            OnDirtLayerDestroyed(mCurPlanetData.curLayerId);
        }
        HandleRowDestroyed();
    }

    //##########################################################
    private void HandleRowDestroyed() {
        AddBlockRow();
        dirtLayerLogic.InitNextLayer();
    }

    //##########################################################
    private void HandleDirtBlocksClickAreaClicked() {
        // Mouse clicks use the screen camera, while touches in Update use mGameCamera.
        Vector3 clickWorldPos = tk2dCamera.Instance.ScreenCamera.ScreenToWorldPoint(Input.mousePosition);
        ProcessRealClickOrTouch(clickWorldPos, (int)mPlayer.ReadStat(PlayerStatType.NumTapsPerActualTap));
    }

    //##########################################################
    private void ProcessRealClickOrTouch(Vector3 clickWorldPosition, int numClicksToDo = 1) {
        // Taps on a completed planet do nothing, including waking the hero.
        if (mCurPlanetData.currentlyComplete) { return; }

        if( mHeroSleeping ) {
            // A tap on a sleeping hero still deals damage below, even when it does not wake the
            // hero.
            mSleepClicksRemaining--;
            if (mSleepClicksRemaining <= 0) {
                mDirtTopArea.hero.PlayDigAnimation();
                mTimeSinceClickS = 0;
                mHeroSleeping = false;
                mPlayer.TriggerDiggerDamageMultiplierModified();
            }
        }
        else {
            mDirtTopArea.hero.PlayDigAnimation();
            mTimeSinceClickS = 0;
        }

        HandleClick(false, clickWorldPosition);
        if (numClicksToDo > 1) {
            // The first click plays the hit sound, and each of the extra numClicksToDo - 1 clicks
            // is silent.
            for (int i = 1; i < numClicksToDo; i++) {
                HandleClick(false, clickWorldPosition, false);
            }
        }
    }

    //##########################################################
    private void HandleApplicationResumed(float elapsedTimeS, System.DateTime curDateTime) {
        // Time away counts as idle, so the hero may fall asleep at once, and it is also turned
        // into away coins.
        mTimeSinceClickS += elapsedTimeS;
        CalculateCoinReward(elapsedTimeS);
    }

    //##########################################################
    private void HandleDirtLayerDestroyed() {
        DestroyActiveBlock();
    }

    //##########################################################
    private void CheckForBonusCoinsBasedOnElapsedTime() {
        float elapsedTimeS = mPlayerDataManager.secondsElapsedWhileGameClosed;
        Session.Log("ClickGame.CheckForBonusCoinsBasedOnElapsedTime: game was closed for {0} seconds", elapsedTimeS);
        
        CalculateCoinReward(elapsedTimeS);
    }

    //###########################################################
    public bool awayCoinsHaveBeenCalculatedAtLeastOnce {
        get { return mAwayCoinsHaveBeenCalculatedAtLeastOnce; }
    }

    //###########################################################
    private void CalculateCoinReward(float elapsedSeconds) {
        Session.Log("CalculateCoinReward elapsedSeconds: {0:0.00}, DateTime.UtcNow: {1}", elapsedSeconds, System.DateTime.UtcNow);

        mAwayCoinsHaveBeenCalculatedAtLeastOnce = true;

        // check if player already has pending away coins that haven't been collected
        // player may have left the game with pending away coins and then will create another pending away coin amount immediately
        // allow player to reopen the game and generate new pending coins
        if (mPlayerDataManager.pendingAwayCoins < 0.1d) {

            if (elapsedSeconds < MIN_SECONDS_FOR_COIN_BONUS_WHILE_AWAY) { 
                return; 
            }

            if (player.dps <= 0.1d) {
                return;
            }

            if (dirtLayerLogic.isCoreSample) {
                return;
            }
        }
        
        // player set the clock time BACK, return 
        if( elapsedSeconds < 0 ) {
            Session.Log("ClickGame.CalculateCoinReward - Player set their clock back, elapsed seconds: {0}, not adding any pending away coins", elapsedSeconds);
            return;
        }

        double coinReward = CalculateCoinsEarnedFromTimePeriod(elapsedSeconds);
        // The away multiplier is applied and the result rounded to whole coins.
        double multipliedCoins = System.Math.Round(coinReward * player.awayMoneyMultiplier);

        // this can happen because non-scaled money is used above, its possible to have a small dps and the numbers will round together
        if( multipliedCoins < 0.1d && Singleton<PlayerDataManager>.Instance.pendingAwayCoins < 0.1d ) { 
            return; 
        }

        mPlayerDataManager.AddPendingAwayCoins(multipliedCoins);
        // The award button is not shown while the away-coins popup is already open.
        if (!mGameHud.awayCoinsPopupShowing) {
            mGameHud.ShowPendingCoinsAwardButton(true);
        }
    }

	/// <summary>
	/// Like CalculateCoinsEarnedFromTimePeriod, but a DPS under 0.1 is replaced by 5. For 600 s
	/// with raw layer HP 100, DPS 5 and 10 raw money per layer, each layer takes 20 + 0.8 s, about
	/// 28.85 layers pass, and the reward is 288.
	/// </summary>
	public double CalculateCoinsEarnedFromTimePeriodWithMinDpsForBossRewards( double seconds ) {
		double layerMaxHp = dirtLayerLogic.maxHpRawValueNoObsidianOrFinalLayerInAreaMultipliers;
		double noBonusCoinsPerLayer = dirtLayerLogic.moneyRawValueNoObsidianOrFinalLayerInAreaMultipliers;
		double dpsToUse = player.dps < 0.1d ? 5d : player.dps;
		double instantKillTimeNeeded = layerMaxHp / dpsToUse;
        double layersDestroyed = seconds / (instantKillTimeNeeded + 0.8f);
        double coinReward = System.Math.Round(layersDestroyed * noBonusCoinsPerLayer);
		return coinReward;
	}

    /// <summary>
    /// Uses the current layer's raw HP and money, without the obsidian or final-layer multipliers,
    /// plus 0.8 s per layer. Player DPS is used as given.
    /// </summary>
    public double CalculateCoinsEarnedFromTimePeriod(double seconds) {
        double layerMaxHp = dirtLayerLogic.maxHpRawValueNoObsidianOrFinalLayerInAreaMultipliers;
        double noBonusCoinsPerLayer = dirtLayerLogic.moneyRawValueNoObsidianOrFinalLayerInAreaMultipliers;
        double dpsToUse = player.dps;
        double instantKillTimeNeeded = layerMaxHp / dpsToUse;
        double layersDestroyed = seconds / (instantKillTimeNeeded + 0.8f);
        double coinReward = System.Math.Round(layersDestroyed * noBonusCoinsPerLayer);
        return coinReward;
    }

    //##########################################################
    private void HandleClick(bool isAutoClick, Vector3 worldPosition, bool playSound = true) {
        if (mErrorHandler.errorOccurred) { return; }
        // The tap counts toward the stats even when the layer is mid-destruction and takes no
        // damage.
        mClicksThisSecond++;
        if (playSound) {
            SoundEffect.Play("dirt_hit_1");
        }
        // Each click rolls its own critical chance.
        bool isCriticalHit = Helpers.ChanceRoll(mPlayer.ReadStat(PlayerStatType.CriticalChance));
        float clickX = 0f;
        float clickY = 0f;
        if (isAutoClick) {
            clickX = mAutoClickX;
            clickY = mAutoClickY;
        }
        else {
            clickX = worldPosition.x;
            clickY = worldPosition.y;
        }
        
        // While a layer is being destroyed, only the damage number appears, and no damage is
        // applied.
        if (isoTileHandler.dirtLayerBeingDestroyed) {
            DamageNumber dn = damageNumberPrefab.Spawn<DamageNumber>(numberLabelsParent);
            dn.Init(isCriticalHit ? mPlayer.criticalClickDamage : mPlayer.clickDamage, clickX, clickY + DAMAGE_NUMBER_OFFSET_Y, isCriticalHit);
            return;
        }

        if (isCriticalHit) {
            DamageBlock(mPlayer.criticalClickDamage);
            DamageNumber dn = damageNumberPrefab.Spawn<DamageNumber>(numberLabelsParent);
            dn.Init(mPlayer.criticalClickDamage, clickX, clickY + DAMAGE_NUMBER_OFFSET_Y, true);
        }
        else {
            DamageBlock(mPlayer.clickDamage);
            DamageNumber dn = damageNumberPrefab.Spawn<DamageNumber>(numberLabelsParent);
            dn.Init(mPlayer.clickDamage, clickX, clickY + DAMAGE_NUMBER_OFFSET_Y, false);
        }

        // Refreshed after every click so the HP bar does not wait for the 0.1 s timer.
        dirtLayerLogic.RefreshUi();
    }
    
    //##########################################################
    public Player player { get { return mPlayer; } }

    //##########################################################
    public GameHud gameHud { get { return mGameHud; } }

    //##########################################################
    public BuildingManager buildingManager { get { return mBuildingManager; } }

    //##########################################################
    public AdOfferManager adOfferManager { get { return mAdOfferManager; } }

    //###########################################################
    public PlanetTimeline planetTimeline { get { return mPlanetTimeline; } }

    //##########################################################
	public BossManager bossManager { get { return mBossManager; } }

    //##########################################################
	public int curLayerId { get { return mCurPlanetData.curLayerId; } }

    //##########################################################
    public int buyQuantityAmount { get { return mBuyQuantityTypes[mBuyQuantityTypeIndex]; } }

    //###########################################################
    public int IncrementBuyQuantityType() {
        // Moving from index 3 (100) gives index 4 (-1), and the next call wraps to index 0 (1).
        // Listeners and the caller get the new amount.
        mBuyQuantityTypeIndex++;
        if ( mBuyQuantityTypeIndex >= mBuyQuantityTypes.Count ) {
            mBuyQuantityTypeIndex = 0;
        }

        if (OnBuyQuantityModified != null) {
            OnBuyQuantityModified(buyQuantityAmount);
        }

        return buyQuantityAmount;
    }

    //##########################################################
    public void InstantKillLayer() {
        // Requests made during a layer's destruction are queued, and Update applies them one per
        // frame afterwards.
        if( isoTileHandler.dirtLayerBeingDestroyed ) {
            // this is for spammers, store up the layer instant kills to perform
            mNumInstantKillLayersPending++;
        }
        else {
            ApplyInstantKillLayer();
        }
    }
    
    //##########################################################
    private void ApplyInstantKillLayer() {
        if (mCurPlanetData.currentlyComplete) { return; }
        SoundEffect.Play("dirt_hit_1");
        // One more than the layer's max HP, so a single hit clears it when the current HP is at
        // most max HP. The number shows at the auto-click point as a critical hit.
        double damage = dirtLayerLogic.maxHp + 1d;
        DamageBlock(damage);
        DamageNumber dn = damageNumberPrefab.Spawn<DamageNumber>(numberLabelsParent);
        dn.Init(damage, mAutoClickX, mAutoClickY + DAMAGE_NUMBER_OFFSET_Y, true);
    }

    //##########################################################
    private void OnDestroy() {
    }
}
