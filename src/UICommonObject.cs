using Dorvotra.UI;

/// <summary>
/// Root of a screen: it shows and hides itself, sets the top bar and listens for events. The
/// screens whose content is art only use it as it is and handle none of the events.
/// </summary>
public class UICommonObject : UIObject
{
    public override void Enter(UIState state, params object[] objects)
    {
        NGUITools.SetActive(gameObject, true);
        SetTopMenu(objects);
        SingletonUnity<UIEventHandler>.Instance.RegisterAction(OnDoAction);
    }

    public override void Resume(UIState state, params object[] objects)
    {
        Enter(state, objects);
    }

    public override void Exit(UIState state, params object[] objects)
    {
        NGUITools.SetActive(gameObject, false);
        SingletonUnity<UIEventHandler>.Instance.UnRegisterAction(OnDoAction);
    }

    public override void Suspend(UIState state, params object[] objects)
    {
        Exit(state, objects);
    }
}
