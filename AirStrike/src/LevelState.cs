/// <summary>
/// Sets state to Level before IGameState's Enter runs; the enter mode defaults to CloseUI.
/// </summary>
public class LevelState : IGameState
{
    public LevelState(EnterExitState enterState = EnterExitState.CloseUI) : base(enterState)
    {

    }
    public override void Enter(StateParam stateParam)
    {
        state = State.Level;
        base.Enter(stateParam);
    }
}
