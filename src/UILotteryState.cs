/*
 * Connects the UILottery state to the screen object of that name, which it finds through
 * UIOjectManager on every call. Enter and Resume forward at once. Exit and Suspend first call
 * PreExit or PreSuspend, wait animTime so the out-animation can play, and only then call Exit or
 * Suspend, which hide the screen.
 */
using System.Collections;
using UnityEngine;
using Dorvotra.UI;

public class UILotteryState : UICoroutineState
{
    private string rootObjectName = "UILottery";
    /// <summary>
    /// Must match the key UIMainMenuManager registers this state under.
    /// </summary>
    public override string Key()
    {
        return "UILottery"; 
    }

    public override IEnumerator Enter(UIState state, params object[] objects)
    {
        SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).Enter(state, objects);
        yield return null;
    }

    public override IEnumerator Exit(UIState state, params object[] objects)
    {
        SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).PreExit(state, objects);
        yield return new WaitForSeconds(animTime);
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
        yield return new WaitForSeconds(animTime);
        SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).Suspend(state, objects);

    }
}
