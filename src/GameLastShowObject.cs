/*
 * A screen that activates itself and registers its OnDoAction handler on Enter, then deactivates
 * and unregisters on Exit. The handler ignores every event.
 */
using UnityEngine;

public class GameLastShowObject : UIObject {
	public override void Enter(Dorvotra.UI.UIState state, params object[] objects)
	{
		NGUITools.SetActive(this.gameObject,true);
		
		SetTopMenu(objects);
		
		SingletonUnity<UIEventHandler>.Instance.RegisterAction(OnDoAction);
		
	}
	
	public override void Exit(Dorvotra.UI.UIState state, params object[] objects)
	{
		NGUITools.SetActive(this.gameObject,false);
		
		SingletonUnity<UIEventHandler>.Instance.UnRegisterAction(OnDoAction);
	}
	
	public override void OnDoAction(Dorvotra.UI.UIEventType eventType, UIEvent uiEvent, string eventValue){
		
	}
}
