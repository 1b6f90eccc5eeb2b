/*
 * Holds a current and a maximum amount and shows them as text; SetAmounts stores both and redraws
 * the label at once.
 */
using TMPro;
using UnityEngine;

//##########################################################

public class ProgressBarHorizontal : MonoBehaviour {
    public TextMeshPro label;

    protected float mMaxAmount;
    protected float mCurAmount;

    //##########################################################
    public void SetAmounts(float maxAmount, float curAmount) {
        mMaxAmount = maxAmount;
        mCurAmount = curAmount;
        UpdateLabel();
    }

    //##########################################################
    protected virtual void UpdateLabel() {
        // Both floats are widened to double for SpecialFormat; subclasses can override this to
        // draw more than the text.
        label.text = ((double)mCurAmount).SpecialFormat() + " / " + ((double)mMaxAmount).SpecialFormat();
    }
}
