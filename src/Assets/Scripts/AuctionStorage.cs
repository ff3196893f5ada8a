/*
 * Runs a storage auction in which up to four generated items are bid on together as one lot.
 * Initialize fills the item slots, sums the items' estimated and actual prices for the shared
 * Auction values, and enables the door button. Opening the door plays the state change and
 * announces the starting price. When the player wins, EndAuction splits the winning bid over the
 * items in proportion to their actual prices and buys each item at its share.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AuctionStorage : Auction
{
	[SerializeField]
	private Transform itemsOnAuctionBlock;

	[SerializeField]
	private Button storageDoorButton;

	/// <summary>
	/// Matches the number of ItemAsset slots under itemsOnAuctionBlock that the loop fills or
	/// hides.
	/// </summary>
	private const int MAX_ITEMS_IN_STORAGE = 4;

	private List<Customer> itemsInStorageList = new List<Customer>();

	public void Initialize(int itemsNumber)
	{
		itemsInStorageList = CustomerGeneratorService.GenerateAuctionSellerCustomers(itemsNumber, AuctionType.STORAGE, GameManager.Instance.Game.FameLevel, GameManager.Instance.Game.Difficulty, GameManager.Instance.Game.Shop, GameManager.Instance.Game.GetActualPlayerSkillValue(PlayerSkill.COMPETENCE), GameManager.Instance.Game.GetActiveEncounterEffectItemPriceModifier());

		ItemAsset[] itemsInStorage = itemsOnAuctionBlock.GetComponentsInChildren<ItemAsset>();

		long totalEstimatedPrice = 0;
		long totalActualPrice = 0;

		// Slots past the generated items are hidden. With 2 items, slots 0 and 1 show them, slots
		// 2 and 3 are invisibilized, and the totals include only those 2 items.
		for (int i = 0; i < MAX_ITEMS_IN_STORAGE; i++)
		{
			if (itemsInStorageList.Count > i)
			{
				itemsInStorage[i].Initialize(itemsInStorageList[i].InventoryItem.Item, true);
				totalEstimatedPrice += itemsInStorageList[i].EstimatedPrice;
				totalActualPrice += itemsInStorageList[i].InventoryItem.Item.FinalPrice;
			}
			else
			{
				itemsInStorage[i].Invisibilize();
			}
		}

		InitializeCommonValues(totalEstimatedPrice, totalActualPrice, false, Rarity.COMMON);

		directorText.text = TextService.GetAuctionDirectorStartingSpeech(AuctionType.STORAGE, 0, false);

		storageDoorButton.interactable = true;
	}

	public void StorageDoorButton()
	{
		storageDoorButton.interactable = false;
		StateChange("storageOpen");
		SoundManager.Instance.PlayAuctionStorageDoorSound();
		directorText.text = TextService.GetAuctionDirectorStartingPriceSpeech(nextBid);
	}

	public void EnableBidButton()
	{
		// Bidding is allowed only while the player's cash covers the next bid.
		bidButton.interactable = GameManager.Instance.Game.Cash >= nextBid;
	}

	public override void EndAuction()
	{
		if (IsActionAlreadyCalled())
		{
			return;
		}

		PerformCommonEndOfAuctionBuyOperations();

		if (isPgWinning)
		{
			long totalActualPrices = 0;
			foreach (Customer customer in itemsInStorageList)
			{
				totalActualPrices += customer.InventoryItem.Item.FinalPrice;
			}
			// Scales each item's actual price by the ratio of the bid to the lot total. With a bid
			// of 450 on items priced 100 and 200, the multiplier is 450 / 300 = 1.5, so the items
			// are bought at 150 and 300.
			var priceMultiplier = (float)currentBid / (float)totalActualPrices;

			foreach (Customer customer in itemsInStorageList)
			{
				// Mathf.Ceil rounds each share up, so the item prices together can come to
				// slightly more than the bid.
				long itemAuctionPrice = System.Convert.ToInt64(Mathf.Ceil(priceMultiplier * customer.InventoryItem.Item.FinalPrice));
				GameManager.Instance.Game.Buy(customer.InventoryItem, itemAuctionPrice);
			}
			GameManager.Instance.Game.GameStats.AuctionCompleted(AuctionType.STORAGE);
		}
	}

	public override void BidButton()
	{
		StandardBidButton();
	}

	public override void LeaveAuctionButton()
	{
		PauseAuctionBeforeExit();
	}

	public override void ExitAuction()
	{
		FaderCanvas.Instance.Fade(gameObject);
	}

	private void ExecuteAfterFade()
	{
		GetComponentInParent<AuctionCanvas>().ReadyToExit();
	}

	public void ScanItem(int index)
	{
		// The index is the slot position, which follows the order of itemsInStorageList set up in
		// Initialize.
		GetComponentInParent<AuctionCanvas>().ScanButton(itemsInStorageList[index].InventoryItem, false);
	}
}
