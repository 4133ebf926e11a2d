using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Dorvotra.UI;

public class UIGoldMenuState : UICoroutineState {

	 private string rootObjectName = "UIGoldMenu";
	 public override string Key()
	{
		return rootObjectName;
	}
	
	public override IEnumerator Enter (Dorvotra.UI.UIState state, params object[] objects)
	{
		SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).Enter(state,objects);
		yield return null;
	}
	
	public override IEnumerator Exit (UIState state, params object[] objects)
	{
		SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).PreExit(state,objects);
		// The wait is multiplied by timeScale, so it lasts about animTime of real time, as the top
		// bar's out animation does, and a scale of 0 waits no time at all.
		yield return new WaitForSeconds(animTime*Time.timeScale);
		SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).Exit(state,objects);
	}
	
	public override IEnumerator Resume (UIState state, params object[] objects)
	{
		SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).Resume(state, objects);
		yield return null;
	}
	
	public override IEnumerator Suspend (UIState state, params object[] objects)
	{
		SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).PreSuspend(state, objects);
		yield return new WaitForSeconds(animTime*Time.timeScale);
		SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).Suspend(state, objects);
	}
	
	
}
