/*
 * Fills the trade panel for an item with its details text, the current offer line and the estimate
 * and fake stamps. SetHaggleBoardSprite separately switches the board and all three stamp
 * backgrounds to the art for the shop's district.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TradeDetails : MonoBehaviour
{
	[SerializeField]
	private TextMeshProUGUI itemDetails;
	[SerializeField]
	private TextMeshProUGUI currentOffer;
	[SerializeField]
	private Image haggleBoard;

	[SerializeField]
	private TradeDetailsAddonForStamp estimateStamp;
	[SerializeField]
	private TradeDetailsAddonForStamp fakeStamp;
	[SerializeField]
	private TradeDetailsAddonForStamp stolenStamp;

	public void Initialize(InventoryItem inventoryItem, long currentOffer)
	{
		itemDetails.text = inventoryItem.FullDetailsDescription;
		UpdateCurrentOffer(currentOffer);

		estimateStamp.gameObject.SetActive(inventoryItem.EstimatedByExpert);
		fakeStamp.gameObject.SetActive(inventoryItem.IdentifiedAsFake);
	}

	public void SetHaggleBoardSprite()
	{
		haggleBoard.sprite = AssetBundleManager.Instance.GetHaggleBoardSprite(GameManager.Instance.Game.Shop.BaseShop.District);
		estimateStamp.Initialize(GameManager.Instance.Game.Shop.BaseShop.District);
		fakeStamp.Initialize(GameManager.Instance.Game.Shop.BaseShop.District);
		stolenStamp.Initialize(GameManager.Instance.Game.Shop.BaseShop.District);
	}

	private string GetCurrentOfferText(long currentOffer)
	{
		// An offer of -1 or below marks an unknown offer and shows the unknown-value text with the
		// "now" label instead of an amount.
		if (currentOffer > -1)
		{
			return TextService.GetLabelAndValue(MonoSingleton<Localization.LocalizationManager>.Instance.GetTextByKey("now"), MonoSingleton<Localization.LocalizationManager>.Instance.GetLocalizedStringForCurrency(currentOffer), false, true);
		}
		else return TextService.GetLabelAndValue(MonoSingleton<Localization.LocalizationManager>.Instance.GetTextByKey("now"), TextService.UnkownValue(), false, true);
	}

	public void UpdateCurrentOffer(long newCurrentOffer)
	{
		currentOffer.text = GetCurrentOfferText(newCurrentOffer);
	}
}
