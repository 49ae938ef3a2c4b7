// Stand-in for the flight kit's WeaponController: the plane's weapon selection, firing the
// launchers that are the plane's children, named after the equipment.
using UnityEngine;

public class WeaponController : MonoBehaviour
{
    /// <summary>The index of the current weapon.</summary>
    public int WeaponIndex;

    public void SwitchWeapon(int index)
    {
        WeaponIndex = index;
    }

    /// <summary>Fires the launcher on the plane's child named after the equipment.</summary>
    public void LaunchWeapon(Equipment equipment)
    {
        if (equipment == null) return;
        Transform child = transform.Find(equipment.name);
        WeaponLauncher launcher = child != null ? child.GetComponent<WeaponLauncher>() : null;
        if (launcher == null)
        {
            Debug.Log("WeaponController: no launcher " + equipment.name + " on " + name);
            return;
        }
        launcher.Shoot();
    }
}
