/*
 * Base class for the UI panels that screen states drive. Enter and Exit must be implemented; the
 * Pre steps, Resume, Suspend, OnDoAction, Reset and SendMessage do nothing by default. The helper
 * methods reach UIManager and UITopMenuObject through their singletons, so a panel can change
 * screen, go back or read the current state without holding references.
 */
using Dorvotra.UI;
using UnityEngine;

public abstract class UIObject : MonoBehaviour
{
	public abstract void Enter(UIState state, params object[] objects);
	
	public abstract void Exit(UIState state, params object[] objects);

    public virtual void PreExit(UIState state, params object[] objects)
    {
    }

    public virtual void PreEnter(UIState state, params object[] objects)
    {
    }

    public virtual void Resume(UIState state, params object[] objects)
    {
    }

    public virtual void PreSuspend(UIState state, params object[] objects)
    {
    }
	
	public virtual void Suspend(UIState state, params object[] objects)
	{
	}
	
	public virtual void OnDoAction(UIEventType eventType, UIEvent uiEvent, string eventValue)
	{
	}
	
	public virtual void Reset(bool isEnable)
	{
	}
	
	public virtual void SendMessage(params object[] obejcts)
	{
	}

    /// <summary>
    /// Stored by SetGuideEvent for subclasses to read.
    /// </summary>
    protected bool isGuideEnabel;

    public virtual void SetGuideEvent(bool isEnable)
    {
        isGuideEnabel = isEnable;
    }
	
	/// <summary>
    /// 跳到下个界面
    /// </summary>
    /// <param name="name">界面名字</param>
    /// <param name="objects">切换参数</param>
    public virtual void GoNextState(string name, params object[] objects)
    {
        // Non-parallel move to the state registered under name; nothing happens if the name is
        // unknown.
        SingletonUnity<UIManager>.Instance.GoNext(name, objects);
    }
    /// <summary>
    /// 跳到下个界面
    /// </summary>
    /// <param name="name">界面名字</param>
    /// <param name="isParallel">是否需要保留在堆栈里</param>
    /// <param name="objects">切换参数</param>
    public virtual void GoNextState(string name, bool isParallel, params object[] objects)
    {
        SingletonUnity<UIManager>.Instance.GoNext(name, isParallel, objects);
    }
    /// <summary>
    /// 返回上个界面
    /// </summary>
    /// <param name="objects">切换参数</param>
    public virtual void BackState(params object[] objects)
    {
        // Goes through UIManager.Back, so an open suggest dialog is closed instead of the screen
        // changing.
        SingletonUnity<UIManager>.Instance.Back(objects);
    }
    /// <summary>
    /// 获取当前状态
    /// </summary>
    public virtual UIState getCurrentState()
    {
        return SingletonUnity<UIManager>.Instance.currentState;
    }
    /// <summary>
    /// 获取当前名字
    /// </summary>
    public string getCurrentStateName()
    {
        return SingletonUnity<UIManager>.Instance.currStateName;
    }
    /// <summary>
    /// 设置顶部栏信息
    /// </summary>
    public void SetTopMenu(params object[] objects)
    {
        // Reads currStateName at call time. Inside Enter or Resume this is already the panel's own
        // state, because UIManager updates it first.
        SingletonUnity<UITopMenuObject>.Instance.Enter(getCurrentStateName(), objects);
    }

    /// <summary>
    /// 设置环境光NGUI方法里用
    /// </summary>
    public void SetAmbientColor(bool open)
    {
        // Exists is checked first, so scenes without a LightCullMask simply skip the call.
        if (SingletonUnity<LightCullMask>.Exists)
        {
            SingletonUnity<LightCullMask>.Instance.SetAmbientColor(open);
        }
    }
}
