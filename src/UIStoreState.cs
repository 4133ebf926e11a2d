/*
 * Forwards the store screen's state callbacks, as coroutines, to the UI object named "UIStore",
 * which it looks up through the object manager on every call. Enter and Resume pass the call on
 * and then yield a single frame. Exit and Suspend first run the object's pre-step, then wait
 * animTime seconds so the outgoing animation can play, and only then finish the step.
 */
using Dorvotra.IO;
using Dorvotra.Resource;
using Dorvotra.UI;
using UnityEngine;
using System.Collections;

public class UIStoreState : UICoroutineState {

    /// <summary>
    /// Must match the name of the root object registered with the object manager. Each callback
    /// looks the object up again instead of caching it.
    /// </summary>
    private string rootObjectName = "UIStore";

    public UIStoreState()
        : base() {

    }

    public override string Key() {
        return "UIStore";
    }

    public override IEnumerator Enter(UIState state, params object[] objects) {
        SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).Enter(state, objects);
        yield return null;
    }

    public override IEnumerator Exit(UIState state, params object[] objects) {
        SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).PreExit(state, objects);
        // WaitForSeconds counts scaled game time, so the length of this pause follows
        // Time.timeScale.
        yield return new WaitForSeconds(animTime);
        SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).Exit(state, objects);
    }

    public override IEnumerator Resume(UIState state, params object[] objects) {
        SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).Resume(state, objects);
        yield return null;
    }

    public override IEnumerator Suspend(UIState state, params object[] objects) {
        SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).PreSuspend(state, objects);
        yield return new WaitForSeconds(animTime);
        SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).Suspend(state, objects);
    }
}
