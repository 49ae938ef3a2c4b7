// Stand-in for NGUI's RealTime: time that the time scale does not slow or stop.
using UnityEngine;

public static class RealTime
{
    /// <summary>Real seconds since the start.</summary>
    public static float time
    {
        get { return Time.realtimeSinceStartup; }
    }

    /// <summary>Real seconds of the last frame.</summary>
    public static float deltaTime
    {
        get { return Time.unscaledDeltaTime; }
    }
}
