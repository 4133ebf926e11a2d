/*
 * Main menu screen state whose transitions run as coroutines and are forwarded to the UIMainMenu
 * panel found through UIOjectManager. Enter and Resume act at once and yield one frame. Exit and
 * Suspend first start the panel's out animation with PreExit or PreSuspend, wait animTime seconds
 * of game time, and then hide the panel.
 */
using System.Collections;
using Dorvotra.UI;
using UnityEngine;

/// <summary>
/// Main界面
/// </summary>
public class UIMainState : UICoroutineState
{
    private string rootObjectName = "UIMainMenu";

    public UIMainState()
        : base()
    {
    }

    /// <summary>
    /// The string written to currStateName when this state becomes current.
    /// </summary>
    public override string Key()
    {
        return "UIMainMenu";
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

        // WaitForSeconds counts scaled time, so with Time.timeScale at 0.5 an animTime of 0.4
        // lasts 0.8 real seconds.
        yield return new WaitForSeconds(animTime);

        SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).Exit(state, objects);
    }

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
