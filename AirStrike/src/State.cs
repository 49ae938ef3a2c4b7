/// <summary>
/// The screens GameManager switches between; UIManager maps each to its prefab.
/// </summary>
public enum State
{
    Menu,
    Option,
    Hangar,
    SelectPlane,
    Level,
    Classic,
    Result,
    Modern,
    Popup,
    Shop
}

/// <summary>
/// How a state is left, and how the state below is marked: CloseUI closes its screen, OpenUI keeps
/// it up under the new one, DestroyUI and BackUI also pop it, None quits.
/// </summary>
public enum EnterExitState
{
    None,
    CloseUI,
    DestroyUI,
    BackUI,
    OpenUI
}

public enum ResultInnerState
{
    Win,
    Lose
}
