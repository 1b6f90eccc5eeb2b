/*
 * Static helpers and extension methods used across the game. Delayed calls run as coroutines on
 * the given MonoBehaviour, so they stop if its GameObject is deactivated or destroyed. Number
 * formatting follows the player's scientific-notation choice stored in PlayerDataManager.
 */
using UnityEngine;

//##########################################################

public static class Helpers {
    private static readonly string[] LARGE_NUMBER_SUFFIXES = { "M", "B", "T" };

    //##########################################################
    public static T CreateInstance<T>(GameObject prefab, Transform parent = null) where T : Component {
        GameObject go = Object.Instantiate(prefab, parent);
        return go.GetComponent<T>();
    }

    public static float ScreenExtentsWidth { get { return Screen.width; } }
    public static float ScreenExtentsHeight { get { return Screen.height; } }

    //##########################################################
    public static bool ChanceRoll(double chance) {
        // The chance is a fraction, not a percent: 0.05 succeeds on about one roll in twenty.
        return Random.value < chance;
    }

    //##########################################################
    public static void CheckAndShowReviewPrompt(System.Action onYes) {
        // Yes closes the dialog before calling onYes; No has no action of its own.
        DialogDataYesNo dialogData = new DialogDataYesNo(L.Get("DialogLeaveReviewTitle"), L.Get("DialogLeaveReview"), null, () => {
            Singleton<ModalDialogManager>.Instance.CloseDialog();
            onYes();
        }, L.Get("ButtonNo"), L.Get("ButtonYes"), UiTransitionType.Grow);
        Singleton<ModalDialogManager>.Instance.ShowDialog<DialogYesNo>("Review prompt", dialogData);
    }

    //##########################################################
    // "1d 2h 3m 4s", leading zero units left out, "0s" for 0
    public static string FormatTimeDaysHoursMinutesAndSeconds(int seconds) {
        // For example, 90061 gives 1, 1, 1, 1, printed as "1d 1h 1m 1s", while 3600 prints "1h 0m
        // 0s": once a unit has been shown, all zero units after it are shown too.
        int[] amounts = { seconds / 86400, seconds / 3600 % 24, seconds / 60 % 60, seconds % 60 };
        string[] units = { "d", "h", "m", "s" };
        string text = "";
        for (int i = 0; i < amounts.Length; i++) {
            if (text.Length > 0 || amounts[i] > 0 || i == amounts.Length - 1) {
                text += (text.Length > 0 ? " " : "") + amounts[i] + units[i];
            }
        }
        return text;
    }

    //##########################################################
    public static void CallActionDelayed(this MonoBehaviour behaviour, System.Action action, float delaySeconds = 0f) {
        behaviour.StartCoroutine(CallActionDelayedRoutine(action, delaySeconds));
    }

    private static System.Collections.IEnumerator CallActionDelayedRoutine(System.Action action, float delaySeconds) {
        // A zero delay still waits one frame, so the action never runs inside the method that
        // called CallActionDelayed.
        if (delaySeconds > 0f) {
            yield return new WaitForSeconds(delaySeconds);
        }
        else {
            yield return null;
        }
        action();
    }

    //##########################################################
    public static void SetPositionY(this Transform transform, float y) {
        transform.position = new Vector3(transform.position.x, y, transform.position.z);
    }

    public static void SetPositionXY(this Transform transform, float x, float y) {
        transform.position = new Vector3(x, y, transform.position.z);
    }

    //##########################################################
    // Scientific notation ("1.23e5") from a thousand up when the player chose it, else grouped digits below a
    // million and M/B/T above.
    public static string SpecialFormat(this double value) {
        System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.InvariantCulture;
        // Values below 1 use exponent 0. For 1234567, Log10 is about 6.09, so the exponent is 6
        // and group is 0.
        int exponent = value < 1d ? 0 : (int)System.Math.Floor(System.Math.Log10(value));
        int group = exponent / 3 - 2;
        // Group 3 or more, meaning exponent 15 and up, has no suffix and always takes the
        // scientific form, so 1e15 prints "1.00e15". With the player's setting on, 1234 prints
        // "1.23e3".
        if ((Singleton<PlayerDataManager>.Instance.useScientificNotation && exponent >= 3) || group >= LARGE_NUMBER_SUFFIXES.Length) {
            return (value / System.Math.Pow(10, exponent)).ToString("0.00", culture) + "e" + exponent;
        }
        // A negative group means an exponent below 6, so 999999 prints as "999,999".
        if (group < 0) {
            return value.ToString("#,0", culture);
        }
        // Divides by 1000^(group+2): 1234567 / 1000² prints "1.23M".
        return (value / System.Math.Pow(1000, group + 2)).ToString("0.00", culture) + LARGE_NUMBER_SUFFIXES[group];
    }

    //##########################################################
    public static T Spawn<T>(this T prefab, Transform parent) where T : Component {
        return Singleton<ObjectPool>.Instance.Spawn(prefab, parent);
    }
}
