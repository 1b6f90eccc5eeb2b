/*
 * Shows the top dirt row for the current layer and times its break. DestroyBlockLayer marks a
 * break as in progress. After 0.3 seconds, or 0.1 when fast, it advances the top layer id, updates
 * the row sprite from the timeline's layer type, and raises the static OnDirtLayerDestroyed event.
 */
using UnityEngine;

//##########################################################

public class IsoTileHandler : MonoBehaviour {
    private const float LAYER_DESTROY_SECONDS = 0.3f;
    private const float FAST_LAYER_DESTROY_SECONDS = 0.1f;

    public static event System.Action OnDirtLayerDestroyed;

    public tk2dSprite topRowSprite;

    private int mTopLayerId;
    private PlanetTimeline mPlanetTimeline;
    private bool mDirtLayerBeingDestroyed;
    private bool mDiggingFast;

    //##########################################################
    public void Init(int startLayerId, PlanetTimeline timeline, DirtTopArea topArea) {
        mTopLayerId = startLayerId;
        mPlanetTimeline = timeline;
        UpdateTopRow();
    }

    //##########################################################
    // The break takes a short time, shorter when digging fast; then the next layer is on top.
    public void DestroyBlockLayer(bool fast) {
        // Each call starts its own timer, and every timer that finishes advances the layer by one.
        mDirtLayerBeingDestroyed = true;
        mDiggingFast = fast;
        this.CallActionDelayed(() => {
            mDirtLayerBeingDestroyed = false;
            mTopLayerId++;
            UpdateTopRow();
            if (OnDirtLayerDestroyed != null) {
                OnDirtLayerDestroyed();
            }
        }, fast ? FAST_LAYER_DESTROY_SECONDS : LAYER_DESTROY_SECONDS);
    }

    //##########################################################
    private void UpdateTopRow() {
        // The sprite name is "tile_" followed by the enum name of the layer type.
        topRowSprite.SetSprite("tile_" + mPlanetTimeline.GetLayerType(mTopLayerId));
    }

    public bool dirtLayerBeingDestroyed { get { return mDirtLayerBeingDestroyed; } }
    public bool diggingFast { get { return mDiggingFast; } }
}
