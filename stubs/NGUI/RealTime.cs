// Stand-in for NGUI's RealTime: time that the time scale does not slow or stop, sampled once a
// frame.
using System;
using UnityEngine;

public static class RealTime
{
    private static bool mSampled;
    private static float mTime;
    private static float mDelta;

    /// <summary>Real seconds since the start, as of this frame.</summary>
    public static float time
    {
        get { Sample(); return mTime; }
    }

    /// <summary>Real seconds since the previous frame.</summary>
    public static float deltaTime
    {
        get { Sample(); return mDelta; }
    }

    // A new frame is told by the real clock having moved on. The frame's real length is its scaled
    // length unscaled, and at most the time since the last sample (the same when read each frame);
    // while time is stopped only the time since the last sample is known.
    private static void Sample()
    {
        float now = Time.realtimeSinceStartup;
        if (mSampled && now == mTime) return;
        float sinceLastSample = now >= mTime ? now - mTime : now;
        mDelta = Time.timeScale > 0f ? Math.Min(Time.deltaTime / Time.timeScale, sinceLastSample) : sinceLastSample;
        mTime = now;
        mSampled = true;
    }
}
