/*
 * A coroutine UI state under the key "GameOver" that drives the result screen object. Enter and
 * Resume call the object's Enter and Resume directly. Exit and Suspend first call PreExit or
 * PreSuspend to start the out-animations, wait for them, and only then call Exit or Suspend, which
 * deactivate the object.
 */
using UnityEngine;
using Dorvotra.UI;
using System.Collections;

public class GameOverState : UICoroutineState {
	private string rootObjectName = "GameOver";
	
	public override string Key()
	{
		return "GameOver";
	}
	
	public override IEnumerator Enter(Dorvotra.UI.UIState state, params object[] objects)
	{
		SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).Enter(state,objects);
		yield return null;
	}
	
	public override IEnumerator Exit(Dorvotra.UI.UIState state, params object[] objects)
	{
		SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).PreExit(state,objects);
		// WaitForSeconds runs on scaled time, so scaling by timeScale makes the real wait about
		// animTime. For example, at timeScale 0.5, animTime × 0.5 scaled seconds takes animTime
		// real seconds. At timeScale 0 the wait is zero.
		yield return new WaitForSeconds(animTime * Time.timeScale);
		SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).Exit(state,objects);
	}
	
	public override IEnumerator Resume (Dorvotra.UI.UIState state, params object[] objects)
	{
		SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).Resume(state,objects);
		yield return null;
	}
	
	public override IEnumerator Suspend(Dorvotra.UI.UIState state, params object[] objects)
	{
		SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).PreSuspend(state,objects);
		yield return new WaitForSeconds(animTime * Time.timeScale);
		SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).Suspend(state,objects);
	}
}
