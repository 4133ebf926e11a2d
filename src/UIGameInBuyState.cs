/*
 * Binds the UI state named UIGameInBuy to the UIObject registered under that name and forwards
 * each lifecycle call to it, looking the object up again on every call. Resume calls the object's
 * Enter and Suspend calls its Exit, so a resumed prompt is refilled from its arguments.
 */
using UnityEngine;
using Dorvotra.UI;


public class UIGameInBuyState : UINormalState {

	 private string rootObjectName = "UIGameInBuy";
	 public override string Key()
	{
		return rootObjectName;
	}
	public override void Enter (Dorvotra.UI.UIState state, params object[] objects)
	{
		SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).Enter(state,objects);
	}
	
	public override void Exit (UIState state, params object[] objects)
	{
		SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).Exit(state,objects);
	}
	
	public override void Resume (UIState state, params object[] objects)
	{
		SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).Enter(state, objects);
	}
	
	public override void Suspend (UIState state, params object[] objects)
	{
		SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).Exit(state, objects);
	}

}
