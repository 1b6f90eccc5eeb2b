/*
 * Plays a Resources clip by name at the given volume, and does nothing while the player has sound
 * turned off.
 */
using UnityEngine;

//##########################################################

public static class SoundEffect {
    public static void Play(string name, float volume = 1f) {
        if (Singleton<PlayerDataManager>.Instance.soundEnabled) {
            AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>(name), Vector3.zero, volume);
        }
    }
}
