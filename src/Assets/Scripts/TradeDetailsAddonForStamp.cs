/*
 * Sets a stamp's background to the haggle-board addon sprite for the given district.
 */
using UnityEngine;
using UnityEngine.UI;

public class TradeDetailsAddonForStamp : MonoBehaviour
{
	[SerializeField]
	private Image background;

	public void Initialize(District district)
	{
		background.sprite = AssetBundleManager.Instance.GetHaggleBoardSpriteAddon(district);
	}
}
