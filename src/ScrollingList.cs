using System.Collections.Generic;
using TMPro;
using UnityEngine;

//##########################################################

// A list of text items, one below the other; items past the visible area are hidden.
public class ScrollingList : MonoBehaviour {
    private const float ITEM_HEIGHT = 20f;

    public float itemGapVertical = 10f;

    private readonly List<TextMeshPro> mItems = new List<TextMeshPro>();
    private float mVisibleAreaLength;

    //##########################################################
    public void SetVisibleAreaLength(float length) {
        mVisibleAreaLength = length;
        UpdateItemVisibility();
    }

    //##########################################################
    // Sets the text of item index, making it if the list is shorter.
    protected void SetItemText(int index, string itemName, string text) {
        if (index == mItems.Count) {
            GameObject go = new GameObject(itemName);
            go.transform.SetParent(transform, false);
            go.transform.localPosition = new Vector3(0f, -index * (ITEM_HEIGHT + itemGapVertical));
            mItems.Add(go.AddComponent<TextMeshPro>());
            UpdateItemVisibility();
        }
        mItems[index].text = text;
    }

    //##########################################################
    private void UpdateItemVisibility() {
        for (int i = 0; i < mItems.Count; i++) {
            mItems[i].gameObject.SetActive(i * (ITEM_HEIGHT + itemGapVertical) + ITEM_HEIGHT <= mVisibleAreaLength);
        }
    }
}
