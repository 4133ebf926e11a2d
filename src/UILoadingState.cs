/*
 * Binds the UI state named UILoading to the loading UIObject, found by that name on each call, and
 * forwards the lifecycle to it. Resume reuses the object's Enter and Suspend its Exit, so a
 * resumed screen resets its timer and fetches a tip again.
 */
using UnityEngine;
using Dorvotra.UI;


public class UILoadingState : UINormalState {

	 private string rootObjectName = "UILoading";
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
