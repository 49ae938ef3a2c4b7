// Stand-in for NGUI's NGUITools helpers: adding a prefab's copy under a parent and destroying an
// object after taking it out of its parent.
using UnityEngine;

public static class NGUITools
{
    /// <summary>
    /// A copy of the prefab under parent, with the prefab's local position, rotation and scale;
    /// a root object when parent is null.
    /// </summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = (GameObject)Object.Instantiate(prefab);
        if (parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = prefab.transform.localPosition;
            t.localRotation = prefab.transform.localRotation;
            t.localScale = prefab.transform.localScale;
        }
        return go;
    }

    /// <summary>
    /// Takes the object out of its parent at once (so the parent no longer lists it), then
    /// destroys it.
    /// </summary>
    public static void Destroy(Object obj)
    {
        if (obj == null) return;
        GameObject go = obj as GameObject;
        Transform t = go != null ? go.transform : (obj is Component c ? c.gameObject.transform : null);
        if (t != null) t.parent = null;
        Object.Destroy(obj);
    }
}
