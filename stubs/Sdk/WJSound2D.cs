// Stand-in for the studio's 2D audio player WJSound2D: the mute flags are kept in PlayerPrefs and the Mute setter
// raises OnMuteCallback; effects and music are not played, only logged (and not even that while muted).
using UnityEngine;

public static class WJSound2D
{
    public delegate void EventMute(bool isMute);
    public static event EventMute OnMuteCallback;

    static bool Get(string key) { return PlayerPrefs.GetInt("WJSound2D." + key, 0) != 0; }
    static void Set(string key, bool value) { PlayerPrefs.SetInt("WJSound2D." + key, value ? 1 : 0); }

    /// <summary>Mutes everything.</summary>
    public static bool Mute
    {
        get { return Get("Mute"); }
        set { Set("Mute", value); OnMuteCallback?.Invoke(value); }
    }

    public static bool MuteBackground { get { return Get("MuteBackground"); } set { Set("MuteBackground", value); } }

    public static bool MuteSoundEffect { get { return Get("MuteSoundEffect"); } set { Set("MuteSoundEffect", value); } }

    static bool EffectsOn => !Mute && !MuteSoundEffect;

    public static void PlayEffect(AudioClip clip, bool loop)
    {
        if (EffectsOn) Debug.Log("WJSound2D.PlayEffect(" + (clip != null ? clip.name : "null") + ", loop " + loop + ")");
    }

    /// <summary>Plays the effect with that "group:name" key.</summary>
    public static void PlayEffect(string key)
    {
        if (EffectsOn) Debug.Log("WJSound2D.PlayEffect(" + key + ")");
    }

    public static void PlayBackgroundMusic(string name, float volume)
    {
        if (!Mute && !MuteBackground) Debug.Log("WJSound2D.PlayBackgroundMusic(" + name + ", " + volume + ")");
    }

    public static void StopAllEffect() { Debug.Log("WJSound2D.StopAllEffect()"); }
}
