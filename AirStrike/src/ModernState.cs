/// <summary>
/// Sets state to Modern, then hands over to IGameState's Enter; the enter mode defaults to CloseUI.
/// </summary>
public class ModernState : IGameState
{
    public ModernState(EnterExitState enterState = EnterExitState.CloseUI) : base(enterState)
    {

    }
    public override void Enter(StateParam stateParam)
    {
        state = State.Modern;
        base.Enter(stateParam);
    }
}
