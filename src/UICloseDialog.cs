using System;
using Dorvotra.SoundScript;
using UnityEngine;

/// <summary>
/// The exit confirmation: Yes quits the game, No closes the dialog and More Game opens the
/// more-games page. On opening, the label and then each button slide in from below.
/// </summary>
public class UICloseDialog : Dialog
{
	/// <summary>
	/// 对话框
	/// </summary>
	public UIAnchor NameLabelAnchor;
	
	public UIAnchor YesAnchor;
	
	public UIAnchor NoAnchor;
	
	public UIAnchor MoreGameAnchor;

	private float startTime;

	private bool isShow = false;

	private void ShowExitScreen()
	{
		isShow = true;
		changeAnim = 0;
		startTime = Time.realtimeSinceStartup;
		anchors = new UIAnchor[] { NameLabelAnchor, YesAnchor, NoAnchor, MoreGameAnchor };
		for (int i = 0; i < anchors.Length; i++)
		{
			anchors[i].relativeOffset = new Vector2(anchors[i].relativeOffset.x, -1f);
		}
	}

	public void CloseScreen()
	{
		isShow = false;
		changeAnim = -1;
		NGUITools.SetActive(gameObject, false);
	}

	/// <summary>
	/// The anchor now sliding in: 0 the label, 1 to 3 the buttons; -1 when none is.
	/// </summary>
	int changeAnim = -1;

	private UIAnchor[] anchors;
	
	/// <summary>
	/// Each anchor takes 0.15 s of real time, so the dialog also opens in a paused game.
	/// </summary>
	void Update()
	{
		if (!isShow || changeAnim < 0)
		{
			return;
		}
		float t = Mathf.Clamp01((Time.realtimeSinceStartup - startTime) / 0.15f);
		anchors[changeAnim].relativeOffset = new Vector2(anchors[changeAnim].relativeOffset.x, t - 1f);
		if (t >= 1f)
		{
			changeAnim++;
			startTime = Time.realtimeSinceStartup;
			if (changeAnim >= anchors.Length)
			{
				changeAnim = -1;
			}
		}
	}

	public override void OpenDialog(System.Action<Dialog> Close, Action<object> Yes, Action<object> No,
		params object[] objects)
	{
		NGUITools.SetActive(gameObject, true);

		TheYes = Yes;
		TheCancel = No;
		TheClose = Close;

		ShowExitScreen();
	}

	public override void CloseDialog()
	{
		if (TheClose != null)
		{
			TheClose(this);
		}
		CloseScreen();
	}

	
	private Action<object> TheYes;
	private Action<object> TheCancel;

	private Action<Dialog> TheClose;
	

	public void ClickMoreGame()
	{
		PlayerDataManager.SetMoreGameTips();
		SingletonDontDestoryUnity<GameManger>.Instance.DirectToMoreGame();
		SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FlurryMoreGameClick);
	}
	
	public void ClickYes()
	{
		if (TheYes != null)
		{
			TheYes(0);
		}
		Application.Quit();
	}

	public void ClickNo()
	{
		if (TheCancel != null)
		{
			TheCancel(0);
		}
		CloseDialog();
	}
}
