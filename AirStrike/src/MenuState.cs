/// <summary>
/// Sets state to Menu before the base Enter runs, so the base already sees Menu.
/// </summary>
public class MenuState : IGameState
{
    public MenuState(EnterExitState enterState = EnterExitState.CloseUI) : base(enterState)
    {

    }
    public override void Enter(StateParam stateParam)
    {
        state = State.Menu;
        base.Enter(stateParam);
    }
}
