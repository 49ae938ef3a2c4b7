using UnityEngine;

/// <summary>
/// Where the next screen goes: nextZ on the z axis, and a camera depth one above the camera of the
/// screen go that opens it (its child "Camera"), or 0 when it has none.
/// </summary>
public class StateParam
{
    public float nextZ;
    public float nextCameraDepth;

    public StateParam(float nextZ, GameObject go)
    {
        this.nextZ = nextZ;
        Transform camera = go.transform.Find("Camera");
        if (camera != null && camera.GetComponent<Camera>() != null)
        {
            nextCameraDepth = camera.GetComponent<Camera>().depth + 1;
        }
    }
}

public class MenuStateParam : StateParam
{
    public MenuStateParam(float nextZ, GameObject go) : base(nextZ, go)
    {
    }
}

public class HangarStateParam : StateParam
{
    public HangarStateParam(float nextZ, GameObject go) : base(nextZ, go)
    {
    }
}

public class LevelStateParam : StateParam
{
    public LevelStateParam(float nextZ, GameObject go) : base(nextZ, go)
    {
    }
}

public class ModernStateParam : StateParam
{
    public ModernStateParam(float nextZ, GameObject go) : base(nextZ, go)
    {
    }
}

/// <summary>
/// The panel the popup shows, and the screen it returns to.
/// </summary>
public class PopupStateParam : StateParam
{
    public string panel_name;
    public Object last_gameobject;

    public PopupStateParam(float nextZ, GameObject go) : base(nextZ, go)
    {
    }
}

public class ResultStateParam : StateParam
{
    public BattleInfo battle_info;
    public ResultInnerState state;

    public ResultStateParam(float nextZ, GameObject go) : base(nextZ, go)
    {
    }
}
