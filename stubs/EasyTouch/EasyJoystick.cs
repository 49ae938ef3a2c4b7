// Stand-in for EasyTouch's EasyJoystick: the on-screen joystick's settings (no touch input here).
using UnityEngine;

public class EasyJoystick : MonoBehaviour
{
    public Texture areaTexture;
    public bool inverseYAxis;
}
