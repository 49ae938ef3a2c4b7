// Stand-in for the flight kit's DamageManager: the plane's hit points; a plane whose HP runs out
// dies through its FlightOnDead.
using UnityEngine;

public class DamageManager : MonoBehaviour
{
    public int HP = 100;

    private bool mDead;

    /// <summary>
    /// Takes damage unless the battle protects this plane; at 0 HP the plane dies, once.
    /// </summary>
    public void ApplyDamage(int damage, GameObject killer)
    {
        if (mDead || !BattleData.Instance.shouldPlaneBeShoot(gameObject.name)) return;
        HP -= damage;
        Game.Instance.EventMgr.SendEvent(new AirStrike.OnPlaneDamageEvent(name, damage));
        if (HP <= 0)
        {
            mDead = true;
            FlightOnDead onDead = GetComponent<FlightOnDead>();
            if (onDead != null) onDead.OnDead(killer);
        }
    }
}
