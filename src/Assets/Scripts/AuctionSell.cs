/*
 * Runs an auction in which the player sells one of their own items, built on the shared Auction
 * base. Initialize fills the item view, the description and the director's opening speech, and
 * shows only the start button. Starting opens the bidding, swaps in the fast-forward button and
 * sets the Animator speed; fast-forwarding only raises that speed. A fake item opens a warning
 * window instead of bidding, and SeizeAndExit then removes the item and applies the reputation
 * penalty. EndAuction sells the item for the current bid.
 */
using TMPro;
using UnityEngine;

public class AuctionSell : Auction
{
	[SerializeField]
	private ItemAsset itemAsset;

	[SerializeField]
	private TextMeshProUGUI itemDescriptionText;

	[SerializeField]
	private GameObject startAuctionButton;
	[SerializeField]
	private GameObject fastForwardButton;

	private const float STANDARD_SPEED = 1.5f;
	private const float FAST_FORWARD_SPEED = 15f;

	/// <summary>
	/// Passed to the warning window and also applied in SeizeAndExit, so the penalty shown is the
	/// penalty charged.
	/// </summary>
	private const int FAKE_ITEM_REPUTATION_CHANGE = -15;

	public void Initialize(Customer auction)
	{
		this.auction = auction;

		InitializeCommonValues(this.auction.EstimatedPrice, this.auction.InventoryItem.Item.FinalPrice, true, this.auction.InventoryItem.Item.FinalRarity);

		//Item
		itemAsset.Initialize(this.auction.InventoryItem.Item, true);

		directorText.text = TextService.GetAuctionDirectorStartingSpeech(AuctionType.SELL, nextBid, this.auction.InventoryItem.Item.Fake);

		itemDescriptionText.text = this.auction.InventoryItem.Item.Description + "\n\n" + this.auction.InventoryItem.AuctionDetailsDescription;

		startAuctionButton.GetComponent<UnityEngine.UI.Button>().interactable = true;
		startAuctionButton.SetActive(true);
		fastForwardButton.SetActive(false);
	}
	public override void BidButton()
	{
		StartAuctionButton();
	}

	public override void LeaveAuctionButton()
	{
		FastForwardButton();
	}

	private void StartAuctionButton()
	{
		// A fake item never reaches the bidding; the warning window decides how the auction ends.
		if (auction.InventoryItem.Item.Fake)
		{
			AllWindowsCanvas.Instance.ShowAuctionSellFakeItemWindow(this, FAKE_ITEM_REPUTATION_CHANGE);
			return;
		}

		Bid(false);
		EvaluateNextBid();

		startAuctionButton.SetActive(false);
		fastForwardButton.SetActive(true);

		// Sets the Animator speed to 1.5 for normal bidding; FastForwardButton later raises it to
		// 15.
		GetComponent<Animator>().speed = STANDARD_SPEED;
	}

	public override void EndAuction()
	{
		// Returns early on a repeated call so the same item is not sold twice.
		if (IsActionAlreadyCalled())
		{
			return;
		}

		GameManager.Instance.Game.Sell(auction.InventoryItem, currentBid);
		GameManager.Instance.Game.GameStats.AuctionCompleted(AuctionType.SELL);
		AllWindowsCanvas.Instance.ShowEndAuctionWindow(this, currentBidder, currentBid);
		SoundManager.Instance.PlayAuctionWinSound();
	}

	private void FastForwardButton()
	{
		GetComponent<Animator>().speed = FAST_FORWARD_SPEED;
	}

	public void SeizeAndExit()
	{
		GameManager.Instance.Game.Shop.RemoveItem(auction.InventoryItem.Id);
		GameManager.Instance.Game.Player.ChangeReputation(FAKE_ITEM_REPUTATION_CHANGE);

		ExitAuction();
	}

	public override void ExitAuction()
	{
		FaderCanvas.Instance.Fade(gameObject);
	}

	private void ExecuteAfterFade()
	{
		GetComponentInParent<AuctionCanvas>().ReadyToExit();
	}

	public void ScanButton()
	{
		GetComponentInParent<AuctionCanvas>().ScanButton(auction.InventoryItem, true);
	}
}
