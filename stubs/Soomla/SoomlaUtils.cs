// Stand-in for the Soomla plug-in's logging helper: writes to the engine log.
using UnityEngine;

namespace Soomla
{
    public static class SoomlaUtils
    {
        public static void LogError(string tag, string message)
        {
            Debug.LogError(tag + ": " + message);
        }
    }
}
