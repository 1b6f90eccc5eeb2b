using UnityEngine;
using UnityEngine.SceneManagement;

//##########################################################

public class SceneManagerBbg : Singleton<SceneManagerBbg> {
    // Loads the scene of that name; there is no transition art to show, whatever showTransition asks.
    public void ChangeScene(SceneType sceneType, bool showTransition) {
        SceneManager.LoadScene(sceneType.ToString());
    }
}
