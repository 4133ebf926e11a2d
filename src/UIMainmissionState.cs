/*
 * Mission screen state that drives the UIMainMission panel the same way the main menu state drives
 * its panel. Enter and Resume forward at once. Exit and Suspend start the out animation, wait
 * animTime seconds of scaled time, and then hide the panel.
 */
using System.Collections;
using Dorvotra.UI;
using UnityEngine;

/// <summary>
/// Mainmission界面
/// </summary>
public class UIMainmissionState : UICoroutineState
{
	private string rootObjectName = "UIMainMission";
	
	public UIMainmissionState()
		: base()
	{
	}
	
	/// <summary>
	/// The string written to currStateName when this state becomes current.
	/// </summary>
	public override string Key()
	{
		return "UIMainMission";
	}
	
	#region implemented abstract members of UIState
	
	public override IEnumerator Enter(UIState state, params object[] objects)
	{
		SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).Enter(state, objects);
		yield return null;
	}
	
	public override IEnumerator Exit(UIState state, params object[] objects)
	{
        SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).PreExit(state, objects);
		
		// The panel is hidden only after this wait, so the out animation started by PreExit plays
		// on a visible panel.
		yield return new WaitForSeconds(animTime);
		
		SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).Exit(state, objects);
	}

    /// <summary>
    /// Forwards isEnable straight to the panel.
    /// </summary>
    public override void Reset(bool isEnable)
    {
        SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).Reset(isEnable);
    }
	
	public override IEnumerator Resume(UIState state, params object[] objects)
	{
        SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).Resume(state, objects);
        
		yield return null;
	}
	
	public override IEnumerator Suspend(UIState state, params object[] objects)
	{
		SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).PreSuspend(state, objects);
		
		yield return new WaitForSeconds(animTime);
		
		SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).Suspend(state, objects);
	}
	
	#endregion
}
