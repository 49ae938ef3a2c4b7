// Stand-in for the flight kit's small plane components: AIController (AI pilot), RadarSystem,
// PlayerController (player's control options) and Indicator (HUD indicator, cockpit cameras).
// There is no flight or AI simulation: they only hold their settings.
using UnityEngine;

public class AIController : MonoBehaviour
{
}

public class RadarSystem : MonoBehaviour
{
}

public class PlayerController : MonoBehaviour
{
    public bool SimpleControl;
    /// <summary>Steering by the device's tilt.</summary>
    public bool Acceleration;
}

public class Indicator : MonoBehaviour
{
    public Camera[] CockpitCamera = new Camera[0];
}
