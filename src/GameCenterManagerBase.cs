using UnityEngine;

//##########################################################

// The games sign-in service (leaderboards, achievements); the platform's manager registers itself in Awake.
public abstract class GameCenterManagerBase : MonoBehaviour {
    public static GameCenterManagerBase manager;

    protected virtual void Awake() {
        manager = this;
    }

    public abstract bool gameCenterActive { get; }
    public abstract void ShowLeaderboards();
    public abstract void ShowAchievements();
}
