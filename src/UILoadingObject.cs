/*
 * Loading screen that slides a tips texture back and forth across the screen, fades it at each end
 * of a sweep and shows a tip taken from DataManager.
 */
using UnityEngine;
using Dorvotra.UI;


public class UILoadingObject : UIObject {
	
	private float time = 0;
	private float startTime = 0;
	
	public UIAnchor currentAnchor;
	
	public UITexture LoadTipsTexture;
	
	
	public UILabel helpTipsLable;
	
	private void ShowDownLoading()
	{
		// Time advances at half the real time since the last frame, so one sweep from -0.33 to
		// 0.33 takes two real seconds; the first frame after Enter counts from loadingStartTime.
		time+=(Time.realtimeSinceStartup-startTime)*0.5f;
		startTime = Time.realtimeSinceStartup;
		Vector2 offset = currentAnchor.relativeOffset;
		
		float repeat = Mathf.Repeat(time, 1.0f);
		
		offset.x = Mathf.Lerp(-0.33f,0.33f,repeat);
		
		currentAnchor.relativeOffset = offset;
		
		// Alpha rises over the first fifth of a sweep and falls over the last fifth, e.g. repeat
		// 0.1 and 0.9 both give 0.5; in between it keeps its last value.
		if (repeat <= 0.2)
			LoadTipsTexture.alpha = repeat*5;
		else if (repeat >=0.8)
			LoadTipsTexture.alpha = (1-repeat)*5;
	}
	
	void Update () {
		
		ShowDownLoading();
	}
	
	public override void Enter(Dorvotra.UI.UIState state, params object[] objects)
	{
		NGUITools.SetActive(gameObject,true);
		time=0; 
		
		startTime = PlayerDataManager.loadingStartTime;
		
		TipsData tips = DataManager.GetTipsData(true);
		helpTipsLable.text = tips.Content;
	}
	
	public override void Exit(Dorvotra.UI.UIState state, params object[] objects)
	{
		NGUITools.SetActive(gameObject,false);
		Screen.sleepTimeout = 60;
	}
	
	
	
}
