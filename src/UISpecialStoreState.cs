/*
 * Passes every transition on to the UI object registered as rootObjectName, which UIOjectManager
 * looks up each time. Enter and Resume forward immediately and finish one frame later. Exit and
 * Suspend run in two steps, PreExit or PreSuspend and then Exit or Suspend, with animTime seconds
 * between them, so the object is told to leave before it finally leaves.
 */
using Dorvotra.UI;
using UnityEngine;
using System.Collections;

/// <summary>
/// Weapon sales of the week; forwards to the root object "UISpecialStore".
/// </summary>
public class UISpecialStoreState : UICoroutineState {

    private string rootObjectName = "UISpecialStore";

    /// <summary>
    /// Returns the same text as rootObjectName.
    /// </summary>
    public override string Key() {
        return "UISpecialStore";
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
        SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).PreSuspend(state, objects);
        yield return new WaitForSeconds(animTime);
        SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).Suspend(state, objects);
    }
}
