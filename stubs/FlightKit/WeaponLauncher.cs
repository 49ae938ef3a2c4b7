// Stand-in for the flight kit's WeaponLauncher: one gun or missile rack of a plane, a child
// object named after its equipment. A shot is counted and logged; no projectile is simulated.
using UnityEngine;
using AirStrike;

public class WeaponLauncher : MonoBehaviour
{
    /// <summary>Missiles loaded.</summary>
    public int Ammo;
    /// <summary>Missiles the rack holds; 0 for a gun, which fires without limit.</summary>
    public int AmmoMax;
    /// <summary>The player's stock of this missile, as the HUD shows it.</summary>
    public int AmmoTotal;
    /// <summary>Seconds to reload an emptied rack.</summary>
    public float ReloadTime = 1f;
    /// <summary>Shots fired.</summary>
    public int Shots;

    private bool mReloading;
    private float mReloadTimer;

    /// <summary>
    /// Fires one shot. A missile takes one from Ammo and from the player's stock; an emptied rack
    /// reloads while stock remains.
    /// </summary>
    public void Shoot()
    {
        if (AmmoMax > 0 && Ammo <= 0) return;
        Shots++;
        Debug.Log("WeaponLauncher: " + name + " fires");
        if (AmmoMax <= 0) return;

        Ammo--;
        Equipment missile = PlaneConfig.Instance.getEquipmentByPlaneIdAndName(UserData.Instance.getSelectedPlaneId(), name);
        if (missile != null) UserData.Instance.subUserMissile(missile.id, 1);
        Game.Instance.EventMgr.SendEvent(new OnChangeAmmoEvent(name, OPState.SUBTRACT, 1));
        if (Ammo == 0 && missile != null && UserData.Instance.getUserMissileNum(missile.id) > 0)
        {
            mReloading = true;
            mReloadTimer = 0f;
            Game.Instance.EventMgr.SendEvent(new OnReloadMissileEvent(OPState.DEACTIVATE, name));
        }
    }

    /// <summary>Reports the reload's progress each frame, from 0 to 1, then its end.</summary>
    void Update()
    {
        if (!mReloading) return;
        float progress = ReloadTime > 0f ? System.Math.Min(1f, mReloadTimer / ReloadTime) : 1f;
        Game.Instance.EventMgr.SendEvent(new OnReloadingMissileEvent(name, progress));
        if (progress < 1f)
        {
            mReloadTimer += Time.deltaTime;
            return;
        }
        mReloading = false;
        Game.Instance.EventMgr.SendEvent(new OnReloadMissileEvent(OPState.ACTIVATE, name));
        Game.Instance.EventMgr.SendEvent(new OnReloadingMissileEvent(name, -1f));
    }
}
