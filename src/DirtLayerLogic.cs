/*
 * Keeps the hit points of the dirt layer being dug and what breaking it yields. Init sets the
 * starting layer id and the timeline, and each InitNextLayer then reads the next layer's type,
 * refills hp and advances the id, so Init must come first. TakeDamage lowers hp. The read-only
 * properties derive coins, fossils and core samples from the layer type and the raw hp.
 */
using UnityEngine;

//##########################################################

public class DirtLayerLogic : MonoBehaviour {
    private const double BASE_HP = 10d;
    private const double HP_GROWTH_PER_LAYER = 1.15d;
    private const double HP_PER_COIN = 4d;
    private const double OBSIDIAN_MULTIPLIER = 3d;
    private const double FINAL_LAYER_IN_AREA_MULTIPLIER = 5d;
    private const double FOSSILS_PER_FINAL_LAYER = 10d;
    private const double CORE_SAMPLES_PER_CORE_LAYER = 1d;

    public ProgressBarHorizontal hpBar;

    private PlanetTimeline mTimeline;
    private int mNextLayerId;
    private PlanetTimeline.LayerType mLayerType;
    private double mHp;
    private double mMaxHp;
    private double mMaxHpRaw;

    //##########################################################
    public void Init(int startLayerId, PlanetTimeline timeline) {
        mNextLayerId = startLayerId;
        mTimeline = timeline;
    }

    //##########################################################
    public void InitNextLayer() {
        mLayerType = mTimeline.GetLayerType(mNextLayerId);
        // Hp grows 15% per layer: layer 0 has 10, and layer 2 has 10 × 1.15² = 13.225 before the
        // type multiplier.
        mMaxHpRaw = BASE_HP * System.Math.Pow(HP_GROWTH_PER_LAYER, mNextLayerId);
        mMaxHp = mMaxHpRaw * multiplier;
        mHp = mMaxHp;
        mNextLayerId++;
        RefreshUi();
    }

    //##########################################################
    // True once, when hp reaches 0.
    public bool TakeDamage(double damage) {
        if (mHp <= 0d) { return false; }
        mHp -= damage;
        // Overkill is clamped, so hp never reads below 0, and any later hit returns false; the
        // caller sees the break only once.
        if (mHp > 0d) { return false; }
        mHp = 0d;
        return true;
    }

    //##########################################################
    public void RefreshUi() {
        // Both values are cast to float for the bar only; the stored values stay double.
        hpBar.SetAmounts((float)mMaxHp, (float)mHp);
    }

    public void HideHpBar() {
        hpBar.gameObject.SetActive(false);
    }

    /// <summary>
    /// Obsidian triples both hp and money, the last layer of an area multiplies them by 5, and
    /// other layers use 1. One layer has only one type, so these never combine.
    /// </summary>
    private double multiplier { get { return isObsidian ? OBSIDIAN_MULTIPLIER : dropsFossils ? FINAL_LAYER_IN_AREA_MULTIPLIER : 1d; } }

    public double hp { get { return mHp; } }
    public double maxHp { get { return mMaxHp; } }
    /// <summary>
    /// A core-sample layer gives no coins. Any other layer gives raw hp / 4 times the multiplier;
    /// an obsidian layer 0 gives 10 / 4 × 3 = 7.5.
    /// </summary>
    public double money { get { return isCoreSample ? 0d : moneyRawValueNoObsidianOrFinalLayerInAreaMultipliers * multiplier; } }
    public double fossils { get { return dropsFossils ? FOSSILS_PER_FINAL_LAYER : 0d; } }
    public double coreSamples { get { return dropsCoreSamples ? CORE_SAMPLES_PER_CORE_LAYER : 0d; } }
    public bool isObsidian { get { return mLayerType == PlanetTimeline.LayerType.Obsidian; } }
    public bool isCoreSample { get { return mLayerType == PlanetTimeline.LayerType.CoreSample; } }
    public bool dropsFossils { get { return mLayerType == PlanetTimeline.LayerType.FinalLayerInArea; } }
    public bool dropsCoreSamples { get { return isCoreSample; } }
    public double maxHpRawValueNoObsidianOrFinalLayerInAreaMultipliers { get { return mMaxHpRaw; } }
    public double moneyRawValueNoObsidianOrFinalLayerInAreaMultipliers { get { return mMaxHpRaw / HP_PER_COIN; } }
}
