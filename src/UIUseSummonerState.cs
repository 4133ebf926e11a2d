/*
 * Forwards the UIUseSummoner state's Enter, Exit and Resume straight to the root UI object of that
 * name. Suspend calls the object's Exit, so suspending this state unregisters its handler and
 * hides it. A later Resume then sets the whole screen up again.
 */
using Dorvotra.IO;
using Dorvotra.Resource;
using Dorvotra.UI;
using UnityEngine;

public class UIUseSummonerState : UINormalState {

    private string rootObjectName = "UIUseSummoner";

    public UIUseSummonerState()
        : base() {

    }

    public override string Key() {
        return "UIUseSummoner";
    }

    public override void Enter(UIState state, params object[] objects) {
        SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).Enter(state, objects);
    }

    public override void Exit(UIState state, params object[] objects) {
        SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).Exit(state, objects);
    }

    public override void Resume(UIState state, params object[] objects) {
        SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).Resume(state, objects);
    }

    public override void Suspend(UIState state, params object[] objects) {
        SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).Exit(state, objects);
    }
}
