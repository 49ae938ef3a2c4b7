/*
 * Keeps static stacks of game states and their parameters, and calls Update on the current state
 * each frame. SwitchTo first calls Exit on the current state with the same mode, then either
 * pushes and enters the new state or re-enters the state underneath. IGameState.Exit pops both
 * stacks for DestroyUI and BackUI, so the two classes share stack_state and stack_stateparam and
 * must push and pop them in step. SetEnterState marks the state being left with how it should act
 * when entered again.
 */
using UnityEngine;
using System.Collections;
using System.Diagnostics;
using System.Collections.Generic;

public class GameManager
{
	public static bool isRunning = true;
	
	public static IGameState current_state;//当前状态
	public static StateParam current_stateparam;//需要传递的数据

	/// <summary>
	/// SwitchTo and IGameState.Exit keep this stack in step with stack_stateparam. The Push and Pop
	/// methods below touch only this stack.
	/// </summary>
	public static Stack<IGameState> stack_state = new Stack<IGameState>();
	public static Stack<StateParam> stack_stateparam = new Stack<StateParam>();
	
	public static GameManager Instance = new GameManager();
	
	public void Start()
	{
		current_state = null;
		current_stateparam = null;
	}
	
	public void Update()
	{
		if(current_state != null)
		{
			current_state.Update();
		}
	}
	
	/// <summary>
	/// 进入下个状态
	/// </summary>
	/// <param name="newState">新状态.</param>
	/// <param name="newStateParam">新状态传递的参数.</param>
	/// <param name="exitState">上一个状态的退出方式</param>
	public void SwitchTo(IGameState newState, StateParam newStateParam,EnterExitState exitState = EnterExitState.CloseUI)
	{
		if(current_state != null)
		{//退出上一个状态
			current_state.Exit(newState,newStateParam,exitState);
		}
		switch(exitState)
		{
			case EnterExitState.CloseUI:
			if(newState != null)
			{
				// Marks the state being left, which is still on top, so IGameState.Enter shows its
				// UI again when it is returned to. The OpenUI case marks it so Enter skips that.
				SetEnterState(EnterExitState.CloseUI);
				stack_state.Push(newState);//入栈
				stack_stateparam.Push(newStateParam);
				current_state = newState ;//设置下一个状态
				current_stateparam = newStateParam ;//设置下一个状态携带的参数
				current_state.Enter(current_stateparam);//进入下一个状态
			}else{
				
				UnityEngine.Debug.Log("SwitchTo CloseUI,but newState is null");
			}
			break;
			case EnterExitState.OpenUI:
			if(newState != null)
			{
				SetEnterState(EnterExitState.OpenUI);
				stack_state.Push(newState);//入栈
				stack_stateparam.Push(newStateParam);
				current_state = newState ;//设置下一个状态
				current_stateparam = newStateParam ;//设置下一个状态携带的参数
				current_state.Enter(current_stateparam);//进入下一个状态
			}else{
				UnityEngine.Debug.Log("SwitchTo OpenUI,but newState is null");
			}
			
			break;
			case EnterExitState.DestroyUI:
			if(newState != null)
			{
				stack_state.Push(newState);//入栈
				stack_stateparam.Push(newStateParam);
				current_state = newState ;//设置下一个状态
				current_stateparam = newStateParam ;//设置下一个状态携带的参数
				current_state.Enter(current_stateparam);//进入下一个状态
			}else{
				// A null target with DestroyUI means go back: its Exit has already popped this
				// state, so it is not exited again and this recursion re-enters the one below.
				current_state = null;
				Instance.SwitchTo(null,null,EnterExitState.BackUI);
			}
			break;
			case EnterExitState.BackUI:
			// Re-enters the state now on top without popping it. The stack must not be empty here,
			// because Stack.Peek throws InvalidOperationException when it is.
			current_state = stack_state.Peek();
			current_stateparam = stack_stateparam.Peek();
			current_state.Enter(current_stateparam);//进入下一个状态
			break;
			case EnterExitState.None:
			// With None, the previous state's Exit has already called Application.Quit before this
			// push.
			if(newState != null)
			{
				stack_state.Push(newState);//入栈
				stack_stateparam.Push(newStateParam);
				current_state = newState ;//设置下一个状态
				current_stateparam = newStateParam ;//设置下一个状态携带的参数
				current_state.Enter(current_stateparam);//进入下一个状态
			}
			break;
			default:
			break;
		}

	}
	
	public void Push(IGameState state)
	{//入栈
		stack_state.Push(state);
	}
	
	public IGameState Pop()
	{//弹栈
		return stack_state.Pop();
	}

	public static void SetEnterState(EnterExitState enterState)
	{
		// Pops the top, sets its enter mode and pushes it back, so the stack order is unchanged.
		// An empty stack is left as it is.
		if(stack_state.Count > 0)
		{
			IGameState state = stack_state.Pop();
			state.enter_state = enterState;
			stack_state.Push(state);
		}
	}
	
}
