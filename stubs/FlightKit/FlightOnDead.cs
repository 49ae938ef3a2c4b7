// Stand-in for the flight kit's FlightOnDead: what happens when a plane dies. The game's
// PlayerDead and EnemyDead override OnDead and call it last.
using UnityEngine;

public class FlightOnDead : MonoBehaviour
{
    /// <summary>The plane is destroyed.</summary>
    public virtual void OnDead(GameObject killer)
    {
        Destroy(gameObject);
    }
}
