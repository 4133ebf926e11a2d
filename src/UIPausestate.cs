/*
 * Pause screen state that runs synchronously through UINormalState and forwards each transition to
 * the UIPause panel.
 */
using Dorvotra.UI;
using UnityEngine;

/// <summary>
/// 暂停界面
/// </summary>
public class UIPausestate : UINormalState
{
    private string rootObjectName = "UIPause";


    public override string Key()
    {
        return "UIPause";
    }

    #region implemented abstract members of UIState

    public override void Enter(UIState state, params object[] objects)
    {
        SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).Enter(state, objects); 
    }

    public override void Exit(UIState state, params object[] objects)
    { 
        SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).Exit(state, objects);
    }

    public override void Resume(UIState state, params object[] objects)
    {
        // Resume calls the panel's Enter and Suspend calls its Exit, so returning to the pause
        // screen runs the full setup again, including the timeScale change and the fade check.
        SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).Enter(state, objects);
    }

    public override void Suspend(UIState state, params object[] objects)
    {
        SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).Exit(state, objects);
    }

    #endregion
}
