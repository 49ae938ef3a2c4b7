/// <summary>
/// Sets state to Popup before the base Enter runs; the enter mode defaults to CloseUI.
/// </summary>
public class PopupState : IGameState
{
    public PopupState(EnterExitState enterState = EnterExitState.CloseUI) : base(enterState)
    {

    }
    public override void Enter(StateParam stateParam)
    {
        state = State.Popup;
        base.Enter(stateParam);
    }
}
