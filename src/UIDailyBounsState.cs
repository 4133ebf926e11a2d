/*
 * Connects the daily bonus screen to the UI state machine, each coroutine finding the root object
 * by name and handing it the state and arguments. Exit and Suspend let the root start with its Pre
 * call, wait animTime seconds, then finish, so the root stays up through that wait.
 */
using Dorvotra.UI;
using UnityEngine;
using System.Collections;

/// <summary>
/// Daily bonus screen; forwards to the root object "UIDailyBouns".
/// </summary>
public class UIDailyBounsState : UICoroutineState {

    private string rootObjectName = "UIDailyBouns";

    /// <summary>
    /// Key and rootObjectName are separate literals with the same text, so both must change
    /// together.
    /// </summary>
    public override string Key() {
        return "UIDailyBouns";
    }

    public override IEnumerator Enter(UIState state, params object[] objects) {
        SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).Enter(state, objects);
        yield return null;
    }

    public override IEnumerator Exit(UIState state, params object[] objects) {
        SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).PreExit(state, objects);
        yield return new WaitForSeconds(animTime);
        SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).Exit(state, objects);
    }

    public override IEnumerator Resume(UIState state, params object[] objects) {
        SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).Resume(state, objects);
        yield return null;
    }

    public override IEnumerator Suspend(UIState state, params object[] objects) {
        // Suspend mirrors Exit: the second call on the root comes only after the wait ends.
        SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).PreSuspend(state, objects);
        yield return new WaitForSeconds(animTime);
        SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).Suspend(state, objects);
    }
}
