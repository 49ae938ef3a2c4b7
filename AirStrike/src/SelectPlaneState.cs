/// <summary>
/// Sets state to SelectPlane before the base Enter runs, which then sees that value.
/// </summary>
public class SelectPlaneState : IGameState
{
    public SelectPlaneState(EnterExitState enterState = EnterExitState.CloseUI) : base(enterState)
    {

    }
    public override void Enter(StateParam stateParam)
    {
        state = State.SelectPlane;
        base.Enter(stateParam);
    }
}
