/*
 * Runs the buying side of the auction: Initialize sets up a customer's item and its texts. When
 * the round ends, the item is bought at the final bid only if the player bid last.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class AuctionBuy : Auction
{
	[SerializeField] private ItemAsset itemAsset = null;
	[SerializeField] private TextMeshProUGUI itemDescriptionText = null;

	public void Initialize(Customer auction)
	{
		this.auction = auction;

		// Default arguments leave isAuctionSell false and the rarity COMMON. Buy mode's max-bid
		// factors ignore the rarity.
		this.InitializeCommonValues(this.auction.EstimatedPrice, this.auction.InventoryItem.Item.FinalPrice);

		this.itemAsset.Initialize(this.auction.InventoryItem.Item, true);
		// The player can open only if their cash covers the starting bid.
		this.bidButton.interactable = GameManager.Instance.Game.Cash >= this.nextBid;
		this.directorText.text = TextService.GetAuctionDirectorStartingSpeech(AuctionType.BUY, this.nextBid, false);
		this.itemDescriptionText.text = this.auction.InventoryItem.Item.Description + "\n\n" + this.auction.InventoryItem.AuctionDetailsDescription;
	}

	public override void EndAuction()
	{
		// Shares the flag with Bid, so the end logic runs once per reset.
		if (this.IsActionAlreadyCalled())
		{
			return;
		}

		this.PerformCommonEndOfAuctionBuyOperations();
		if (this.isPgWinning)
		{
			// currentBid is the player's own last bid here.
			GameManager.Instance.Game.Buy(this.auction.InventoryItem, this.currentBid);

			GameManager.Instance.Game.GameStats.AuctionCompleted(AuctionType.BUY);
		}
	}

	public override void BidButton()
	{
		this.StandardBidButton();
	}

	public override void LeaveAuctionButton()
	{
		this.PauseAuctionBeforeExit();
	}

	public override void ExitAuction()
	{
		FaderCanvas.Instance.Fade(this.gameObject);
	}

	private void ExecuteAfterFade()
	{
		this.GetComponentInParent<AuctionCanvas>().BackToAuctionBuySelection();
	}

	public void ScanButton()
	{
		this.GetComponentInParent<AuctionCanvas>().ScanButton(this.auction.InventoryItem, true);
	}
}
