using UnityEngine;

/// <summary>
/// An item of the ready window: its stock, its lock and its check mark. While update is set the
/// stock shown follows the saved count.
/// </summary>
public class StageItem : MonoBehaviour
{
	public BuyDiamondButton buyButton;
	public UISprite checkSprite;
	public UISprite itemSprite;
	public UISprite lockSprite;
	public UILabel numLabel;
	public bool update = true;

	void Update()
	{
		if (update && !lockSprite.gameObject.activeSelf)
		{
			numLabel.text = "x" + BuyDiamondWindow.GetItemNum(buyButton.itemType);
		}
	}
}
