// Stand-in for the flight kit's EnemySpawner: how many planes a side keeps in the air and in all.
// Spawning itself is done by the host code.
using UnityEngine;

public class EnemySpawner : MonoBehaviour
{
    /// <summary>Planes in the air at a time.</summary>
    public int enemyCount;
    /// <summary>Planes over the whole battle.</summary>
    public int totalEnemyCount;
}
