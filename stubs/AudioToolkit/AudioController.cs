// Stand-in for the Audio Toolkit's AudioController: plays sounds by id and sets category volumes.
// There is no sound device: it keeps what is playing and the category volumes, and logs.
using System.Collections.Generic;
using UnityEngine;

public static class AudioController
{
    /// <summary>The ids of the sounds playing, oldest first.</summary>
    public static readonly List<string> Playing = new List<string>();

    private static readonly Dictionary<string, float> mCategoryVolumes = new Dictionary<string, float>();

    public static void Play(string audioID)
    {
        Play(audioID, false);
    }

    public static void Play(string audioID, bool loop)
    {
        Playing.Add(audioID);
        Debug.Log("AudioController: play " + audioID + (loop ? " (loop)" : ""));
    }

    /// <summary>Stops every sound.</summary>
    public static void Stop()
    {
        Playing.Clear();
        Debug.Log("AudioController: stop");
    }

    public static void SetCategoryVolume(string category, float volume)
    {
        mCategoryVolumes[category] = volume;
        Debug.Log("AudioController: " + category + " volume " + volume);
    }

    /// <summary>The category's volume; 1 (full) until set.</summary>
    public static float GetCategoryVolume(string category)
    {
        float volume;
        return mCategoryVolumes.TryGetValue(category, out volume) ? volume : 1f;
    }
}
