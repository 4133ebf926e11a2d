/*
 * Coin shop screen state that forwards each transition to the UIMoneyMenu panel as a coroutine.
 * Enter and Resume show the panel at once. Exit and Suspend start its out animation, wait, and
 * then hide it.
 */
using System.Collections;
using Dorvotra.UI;
using UnityEngine;

/// <summary>
/// Moneymenu界面
/// </summary>
public class UIMoneyMenuState : UICoroutineState
{
    private string rootObjectName = "UIMoneyMenu";

    public UIMoneyMenuState()
        : base()
    {
    }

    /// <summary>
    /// The string written to currStateName when this state becomes current.
    /// </summary>
    public override string Key()
    {
        return "UIMoneyMenu";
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

        // WaitForSeconds counts scaled time, so animTime is multiplied by Time.timeScale. At
        // timeScale 0.5 and animTime 0.4 the wait is 0.2 scaled seconds, which is 0.4 real
        // seconds, so the real delay matches animTime.
        yield return new WaitForSeconds(animTime * Time.timeScale);

        SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).Exit(state, objects);
    }

    public override IEnumerator Resume(UIState state, params object[] objects)
    {
        SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).Resume(state, objects);

        yield return null;
    }

    public override IEnumerator Suspend(UIState state, params object[] objects)
    {
        SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).PreSuspend(state, objects);

        yield return new WaitForSeconds(animTime * Time.timeScale);

        SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).Suspend(state, objects);
    }

    #endregion
}
