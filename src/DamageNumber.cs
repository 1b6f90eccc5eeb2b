/*
 * Shows a formatted damage value at a point, adding "!" for a critical hit, then hands itself back
 * to ObjectPool after 0.75 seconds. It must have come from ObjectPool.Spawn, because Recycle looks
 * up its prefab.
 */
using TMPro;
using UnityEngine;

//##########################################################

public class DamageNumber : MonoBehaviour {
    private const float LIFE_SECONDS = 0.75f;

    public TextMeshPro label;

    //##########################################################
    public void Init(double value, float x, float y, bool isCritical) {
        label.text = value.SpecialFormat() + (isCritical ? "!" : "");
        transform.position = new Vector3(x, y);
        this.CallActionDelayed(() => Singleton<ObjectPool>.Instance.Recycle(this), LIFE_SECONDS);
    }
}
