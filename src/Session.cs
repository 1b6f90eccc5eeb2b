/*
 * Logs formatted session messages; calls, including their argument evaluation, are dropped unless
 * ENABLE_SESSION_LOG is defined.
 */
using UnityEngine;

//##########################################################

public static class Session {
    [System.Diagnostics.Conditional("ENABLE_SESSION_LOG")]
    public static void Log(string format, params object[] args) {
        Debug.Log(string.Format(format, args));
    }
}
