using UnityEngine;

/// <summary>
/// The icon of the stage in view on the map (the current stage); a tap opens its ready window.
/// </summary>
public class StageIcon : MonoBehaviour
{
	public StageSelectManager stageSelectManager;
	public UILabel numLabel;
	public bool catFlag;
	public bool treasureFlag;
	public BuyDiamondWindow.Category treasureCategory;
	public int treasureNum;

	void Update()
	{
		SetStageData();
	}

	void OnClick()
	{
		stageSelectManager.OpenReadyWindow(this);
	}

	/// <summary>Shows the current stage on the icon.</summary>
	public void SetStageData()
	{
		numLabel.text = WorldManager.GetStageNumber().ToString();
	}
}
