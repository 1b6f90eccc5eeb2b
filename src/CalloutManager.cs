using UnityEngine;

//##########################################################

public class CalloutManager : Singleton<CalloutManager> {
    // Nothing in the game shows a callout yet.
    public bool calloutIsShowing { get { return false; } }
}
