/*
 * One row of the result list. InitItem fills the name, reward and count labels, picks an icon by
 * type, and starts the row dimmed at alpha 0.2 until SetItemAlpha raises it to 1.
 */
using UnityEngine;

public class GameOverItem : MonoBehaviour {
	public UIWidget ItemWidget;
	public UILabel ItemName;
	public UILabel ItemReward;
	public UILabel ItemRewardNum;

	public UISprite ItemIcon;

	public void InitItem(string name,int reward, int rewardNum, int type)
	{
		ItemWidget.alpha = 0.2f;
		ItemName.text = name;
		ItemReward.text = reward.ToString();
		ItemRewardNum.text = rewardNum.ToString();

		// Types 0 to 5 each set an icon and write the count as "x" plus the number. For example,
		// InitItem("Brain Reward", 40, 1, 2) gives "40", "x1" and the brain sprite. Any other type
		// keeps the current icon and the bare count text set above.
		switch(type)
		{
		case 0:
			ItemIcon.spriteName = "UI_MissionResult_MissionComplete";
			ItemReward.text = reward + "";
			ItemRewardNum.text = "x" + rewardNum;
			break;
			
		case 1:
			ItemIcon.spriteName = "UI_MissionResult_MissionFail";
			ItemReward.text = reward + "";
			ItemRewardNum.text = "x" + rewardNum;
			break;
		case 2:
			ItemIcon.spriteName = "UI_MissionResult_Brain";
			ItemReward.text = reward + "";
			ItemRewardNum.text = "x" + rewardNum;
			break;

		case 3:
			ItemIcon.spriteName = "UI_MissionResult_Heart";
			ItemReward.text = reward + "";
			ItemRewardNum.text = "x" + rewardNum;
			break;

		case 4:
			ItemIcon.spriteName = "UI_MissionResult_Lung";
			ItemReward.text = reward + "";
			ItemRewardNum.text = "x" + rewardNum;
			break;
		case 5:
			ItemIcon.spriteName = "EF_Highlight_quality";
			ItemReward.text = reward + "";
			ItemRewardNum.text = "x" + rewardNum;
			break;
		}
	}

	public void SetItemAlpha()
	{
		ItemWidget.alpha = 1.0f;
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
