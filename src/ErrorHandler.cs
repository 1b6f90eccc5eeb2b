/*
 * Listens to Unity's log while enabled and sets errorOccurred once any exception is logged.
 * Nothing here ever clears it, and errors or asserts logged with other types do not set it.
 */
using UnityEngine;

//##########################################################

public class ErrorHandler : Singleton<ErrorHandler> {
    private bool mErrorOccurred;

    private void OnEnable() {
        Application.logMessageReceived += HandleLogMessageReceived;
    }

    private void OnDisable() {
        Application.logMessageReceived -= HandleLogMessageReceived;
    }

    //##########################################################
    private void HandleLogMessageReceived(string condition, string stackTrace, LogType type) {
        if (type == LogType.Exception) {
            mErrorOccurred = true;
        }
    }

    public bool errorOccurred { get { return mErrorOccurred; } }
}
