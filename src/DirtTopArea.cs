/*
 * Places item drops on the ground above the dirt. Each drop lies for 1.5 seconds, then its value
 * is credited to PlayerDataManager according to its type and its sprite is destroyed. Drops are
 * scattered across a band around their rest point and move down one row whenever a layer is
 * destroyed. CollectAllItemsImmediately credits everything at once. UpdateSortingOrders keeps
 * drops drawn above ClickGame's top row sprite. The earthworms object starts hidden and only
 * SetAllowEarthworms shows it.
 */
using System.Collections.Generic;
using UnityEngine;

//##########################################################

public class DirtTopArea : MonoBehaviour {
    private const float DROP_LIE_SECONDS = 1.5f;
    private const float DROP_SPREAD_X = 120f;
    private const float ROW_HEIGHT = 16f;

    public Prospector hero;
    public GameObject earthworms;

    private class ItemDrop {
        public ItemDropType type;
        public double value;
        public float timeLeftS;
        public tk2dSprite sprite;
    }

    private readonly List<ItemDrop> mDrops = new List<ItemDrop>();

    //##########################################################
    private void Awake() {
        earthworms.SetActive(false);
    }

    //##########################################################
    public void CreateItemDrops(ItemDropType itemDropType, double value, int maxDrops) {
        CreateItemDrops(itemDropType, value, transform.position, true, maxDrops);
    }

    //##########################################################
    // The value is split over the drops; -1 drops means one.
    public void CreateItemDrops(ItemDropType itemDropType, double value, Vector3 spawnPosition, bool sendTowardsCenterOfDirtTopArea, int maxDrops) {
        // Any value below 1, not only -1, makes a single drop.
        int numDrops = maxDrops < 1 ? 1 : maxDrops;
        for (int i = 0; i < numDrops; i++) {
            GameObject go = new GameObject(itemDropType.ToString());
            go.transform.SetParent(transform);
            tk2dSprite sprite = go.AddComponent<tk2dSprite>();
            sprite.SetSprite("item_" + itemDropType.ToString().ToLower());
            // When sent to the center, spawnPosition is ignored and every drop rests at this
            // area's own position.
            Vector3 restPosition = sendTowardsCenterOfDirtTopArea ? transform.position : spawnPosition;
            // Random.Range(-120, 120) / 2 shifts x by up to 60 either way; y comes from the rest
            // point and z is 0.
            go.transform.position = new Vector3(restPosition.x + Random.Range(-DROP_SPREAD_X, DROP_SPREAD_X) / 2f, restPosition.y);
            // Each drop carries an equal share: a value of 10 over 4 drops gives 2.5 each, so
            // collecting all of them returns the full 10.
            mDrops.Add(new ItemDrop() { type = itemDropType, value = value / numDrops, timeLeftS = DROP_LIE_SECONDS, sprite = sprite });
        }
    }

    //##########################################################
    private void Update() {
        // Loops over a copy because Collect removes drops from mDrops during the loop.
        foreach (ItemDrop drop in mDrops.ToArray()) {
            drop.timeLeftS -= Time.deltaTime;
            if (drop.timeLeftS <= 0f) {
                Collect(drop);
            }
        }
    }

    //##########################################################
    private void Collect(ItemDrop drop) {
        PlayerDataManager playerData = Singleton<PlayerDataManager>.Instance;
        switch (drop.type) {
            case ItemDropType.COIN: playerData.coins += drop.value; break;
            case ItemDropType.PENDING_FOSSIL: playerData.pendingFossils += drop.value; break;
            case ItemDropType.CORE_SAMPLE: playerData.coreSamples += drop.value; break;
            case ItemDropType.RUBY: playerData.diamonds += drop.value; break;
        }
        mDrops.Remove(drop);
        Destroy(drop.sprite.gameObject);
    }

    //##########################################################
    public void CollectAllItemsImmediately() {
        foreach (ItemDrop drop in mDrops.ToArray()) {
            Collect(drop);
        }
    }

    //##########################################################
    // What lies on the ground moves down one row with the surface.
    public void LayerDestroyed() {
        // Only the y of each sprite changes, by ROW_HEIGHT (16); x and z stay as they were.
        foreach (ItemDrop drop in mDrops) {
            Transform t = drop.sprite.transform;
            t.SetPositionY(t.position.y - ROW_HEIGHT);
        }
    }

    //##########################################################
    public void SetAllowEarthworms() {
        earthworms.SetActive(true);
    }

    //##########################################################
    // Drops lying on the ground are drawn above the breaking row.
    public void UpdateSortingOrders() {
        // The top row's order is read at call time, so this must run again whenever that order
        // changes.
        int rowSortingOrder = Singleton<ClickGame>.Instance.isoTileHandler.topRowSprite.SortingOrder;
        foreach (ItemDrop drop in mDrops) {
            drop.sprite.SortingOrder = rowSortingOrder + 1;
        }
    }
}
