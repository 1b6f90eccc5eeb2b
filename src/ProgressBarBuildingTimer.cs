/*
 * Shows the time left on a building timer as formatted text in the bar's label.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ProgressBarBuildingTimer : ProgressBarHorizontal 
{
	protected override void UpdateLabel ()
	{
		// Remaining is max minus current, rounded to the nearest whole number: 90.6 - 30 gives 61.
		label.text = Helpers.FormatTimeDaysHoursMinutesAndSeconds( Mathf.RoundToInt(mMaxAmount - mCurAmount) );
	}
}
