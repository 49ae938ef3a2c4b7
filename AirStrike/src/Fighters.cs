using UnityEngine;

/// <summary>
/// The battle scene's object tagged "Fighters": the fighter prefabs, plane 1 at index 0.
/// </summary>
public class Fighters : MonoBehaviour {

    public GameObject[] fighters;

    public GameObject getFighter(int index)
    {
        return fighters[index];
    }
}
