using UnityEngine;
using System.Collections;
using System;

public abstract class IGameState {

	public State state;
	public EnterExitState enter_state;
	public Hashtable args;
	public float depth;
	
	public IGameState(EnterExitState enterState = EnterExitState.CloseUI)
	{
		enter_state = enterState;
	}
	
	/// <summary>
	/// The empty delegate means the event can be raised without a null check.
	/// </summary>
	public static event Action<State> onEnterStateChange = delegate {};
	
	public virtual void Enter(StateParam stateParam)
	{//初始化状态
		onEnterStateChange(state);
		switch(enter_state)
		{
			case EnterExitState.None:
			break;
			case EnterExitState.OpenUI:
			// An opener re-entered after an OpenUI switch kept its screen up, so it is not shown
			// again.
			break;
			default:
			// Any other enter mode shows the UI, so stateParam must be non-null for those modes.
			UIManager.UIManagerScript.ShowUI(state,stateParam.nextZ,stateParam.nextCameraDepth);
			break;
		}
	}
	
	public virtual void Update()
	{
	}
	
	public virtual void Exit(IGameState nextState = null, StateParam nextStateParam = null,EnterExitState exitState = EnterExitState.CloseUI)
	{//退出状态

		switch(exitState)
		{
			case EnterExitState.CloseUI:
			UIManager.UIManagerScript.CloseAndPopUI();
			break;
			case EnterExitState.DestroyUI:
			UIManager.UIManagerScript.CloseAndPopUI();
			GameManager.stack_state.Pop();
			GameManager.stack_stateparam.Pop();
			break;
			case EnterExitState.BackUI:
			UIManager.UIManagerScript.CloseAndPopUI();
			GameManager.stack_state.Pop();
			GameManager.stack_stateparam.Pop();
			break;	
			case EnterExitState.OpenUI://这货需要跳转到不同场景，所以需要打开一个新的UI
			break;	
			case EnterExitState.None:
			UnityEngine.Debug.Log("Quit");
			// Exit with None quits the application. SwitchTo's None path therefore ends the app
			// whenever a state is current.
			Application.Quit();
			break;
			default:
			break;
		}
	}
	
	public virtual void Draw()
	{
		
	}
}
