using UnityEngine;

/// <summary>
/// The battle scene's object tagged "Terrains": the terrain prefab of each level, level 1 first.
/// </summary>
public class Terrains : MonoBehaviour {

    public GameObject[] terrains;

    public GameObject Init(int level_id)
    {
        return terrains[level_id - 1];
    }
}
