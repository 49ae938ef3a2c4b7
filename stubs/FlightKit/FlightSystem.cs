// Stand-in for the flight kit's FlightSystem: the plane's flight core, through which the game
// reaches the plane's weapons.
using UnityEngine;

public class FlightSystem : MonoBehaviour
{
    /// <summary>The WeaponController on the same plane.</summary>
    public WeaponController WeaponControl
    {
        get { return GetComponent<WeaponController>(); }
    }
}
