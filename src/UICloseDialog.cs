using System;
using Dorvotra.SoundScript;

/// <summary>
/// An exit-confirmation dialog. Every method body is empty, so opening, closing and the Yes, No and
/// More Game buttons do nothing.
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
		
	}

	public void CloseScreen()
	{
		
	}

	int changeAnim = -1;
	
	void Update()
	{
		
	}

	public override void OpenDialog(System.Action<Dialog> Close, Action<object> Yes, Action<object> No,
		params object[] objects)
	{
		
	}

	public override void CloseDialog()
	{
		
	}

	
	private Action<object> TheYes;
	private Action<object> TheCancel;

	private Action<Dialog> TheClose;
	

	public void ClickMoreGame()
	{
		
	}
	
	public void ClickYes()
	{
		
	}

	public void ClickNo()
	{
		
	}
}
