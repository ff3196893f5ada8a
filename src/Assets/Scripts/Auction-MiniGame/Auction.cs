/*
 * Runs the shared logic of an animated auction round in which the player and generated customers
 * bid against each other. Subclasses supply the button handlers and the end of the round.
 * InitializeCommonValues must run first: it draws the customer ceiling and the opening bid, resets
 * state and builds the bidder names. The Animator clock drives the customers: CustomerBidCheck
 * compares the time spent in the current state with bidTime, while Bid, EvaluateNextBid and the
 * pause methods move that threshold or freeze the clock. Bid and the subclass end handlers share
 * the actionAlreadyCalled flag, so only one action runs until it is reset.
 */
using Localization;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public abstract class Auction : MonoBehaviour
{
	[SerializeField] protected TextMeshProUGUI directorText;
	[SerializeField] private TextMeshProUGUI actualOfferText;
	[SerializeField] protected Button bidButton;
	[SerializeField] protected Button leaveAuctionButton;

	/// <summary>
	/// Factors for the starting bid are drawn from these ranges and applied to the item's final
	/// price. Selling opens higher than buying.
	/// </summary>
	private const float AUCTION_BUY_STARTING_BID_MODIFIER_MIN = 0.45f;
	private const float AUCTION_BUY_STARTING_BID_MODIFIER_MAX = 0.6f;

	private const float AUCTION_SELL_STARTING_BID_MODIFIER_MIN = 0.55f;
	private const float AUCTION_SELL_STARTING_BID_MODIFIER_MAX = 0.7f;

	/// <summary>
	/// Factors for the highest bid customers will reach, applied to the estimated price. In sell
	/// mode the rarity modifier is added to both ends.
	/// </summary>
	private const float AUCTION_BUY_MAX_BID_MODIFIER_MIN = 0.80f;
	private const float AUCTION_BUY_MAX_BID_MODIFIER_MAX = 0.95f;

	private const float AUCTION_SELL_MAX_BID_MODIFIER_MIN = 0.95f;
	private const float AUCTION_SELL_MAX_BID_MODIFIER_MAX = 1.05f;

	/// <summary>
	/// Each new bid adds five pricing increments to the current one.
	/// </summary>
	private const int AUCTION_BID_MULTIPLIER = 5;

	/// <summary>
	/// Customer reaction delays are a drawn count of these half-second units, taken over seven
	/// windows.
	/// </summary>
	private const float CUSTOMER_BID_TIME_UNIT = 0.5f;
	private const int CUSTOMER_BID_TIME_WINDOWS_NUMBER = 7;

	private const int GENERATED_CUSTOMER_NAMES_MIN = 4;
	private const int GENERATED_CUSTOMER_NAMES_MAX = 6;

	/// <summary>
	/// Makes the first Bid play the start sound instead of the offer sound.
	/// </summary>
	private bool isStartingBid = true;

	protected List<string> usersList = new List<string>();
	protected Customer auction;
	/// <summary>
	/// Ceiling for customer bids. Once nextBid exceeds it, EvaluateNextBid stops scheduling early
	/// customer bids.
	/// </summary>
	protected long maxBid;

	protected long currentBid;
	protected string currentBidder;

	protected long nextBid;
	/// <summary>
	/// Seconds into the current animator state at which CustomerBidCheck lets a customer bid.
	/// </summary>
	private float bidTime;

	protected bool isPgWinning;


	private bool isAuctionPaused;

	private bool isAuctionSell;

	/// <summary>
	/// Set by IsActionAlreadyCalled. While it is true, Bid and the guarded end handlers return at
	/// once.
	/// </summary>
	protected bool actionAlreadyCalled;

	protected void InitializeCommonValues(long estimatedPrice, long finalPrice, bool isAuctionSell = false, Rarity itemRarity = Rarity.COMMON)
	{
		this.isAuctionSell = isAuctionSell;

		// Speed goes back to 1 because PauseAuctionBeforeExit sets it to 0.
		this.GetComponent<Animator>().speed = 1;
		// maxBid comes from the estimated price, but the opening nextBid comes from the final
		// price. Example, buying at an estimate of 10000: ceil(10000 × a factor in 0.80–0.95)
		// gives 8000–9500 before increment rounding.
		this.maxBid = GetMaxBid(estimatedPrice, this.isAuctionSell, itemRarity);
		this.nextBid = GetStartingBid(finalPrice, this.isAuctionSell);
		this.isStartingBid = true;
		this.isAuctionPaused = false;
		this.actionAlreadyCalled = false;

		this.actualOfferText.color = Color.white;
		// Shows a zero offer and sets currentBid to 0. Passing false for setColor keeps the white
		// set just above.
		this.UpdateActualOffer(0, false, false);
		this.GenerateAuctionUsersList();
	}

	/// <summary>
	/// Sets currentBid as well as the label, so Bid must call this before it derives nextBid. In
	/// sell mode green means the offer is above what the player paid. In buy mode green means the
	/// player leads.
	/// </summary>
	protected void UpdateActualOffer(long newOffer, bool isPlayer, bool setColor = true)
	{
		this.currentBid = newOffer;
		this.actualOfferText.text = TextService.GetLabelAndValue(MonoSingleton<LocalizationManager>.Instance.GetTextByKey("now"),
											MonoSingleton<LocalizationManager>.Instance.GetLocalizedStringForCurrency(newOffer), false, true);

		if (setColor)
		{
			if (this.isAuctionSell)
			{
				this.actualOfferText.color = this.currentBid > this.auction.InventoryItem.Paid ? TextService.GREEN_TEXT_COLOR : TextService.RED_TEXT_COLOR;
			}
			else
			{
				this.actualOfferText.color = isPlayer ? TextService.GREEN_TEXT_COLOR : TextService.RED_TEXT_COLOR;
			}
		}
	}

	protected void GenerateAuctionUsersList()
	{
		this.usersList.Clear();

		// Random.Range with ints excludes the upper bound, so the +1 gives four to six names.
		int numberOfUsers = UnityEngine.Random.Range(GENERATED_CUSTOMER_NAMES_MIN, GENERATED_CUSTOMER_NAMES_MAX + 1);
		for (int i = 0; i < numberOfUsers; i++)
		{
			this.usersList
			    .Add(DatabaseManager.Instance.DataService
			                        .FindRandomGenerality(null).GetFullName());
		}
	}

	/// <summary>
	/// Example, buying with a final price of 1000: a factor of 0.45–0.6 gives 450–600, ceiled, then
	/// passed through Utils.GetPriceRoundedByIncrement.
	/// </summary>
	public static long GetStartingBid(long itemFinalPrice, bool isAuctionSell)
	{
		float minModifier = isAuctionSell ? AUCTION_SELL_STARTING_BID_MODIFIER_MIN : AUCTION_BUY_STARTING_BID_MODIFIER_MIN;
		float maxModifier = isAuctionSell ? AUCTION_SELL_STARTING_BID_MODIFIER_MAX : AUCTION_BUY_STARTING_BID_MODIFIER_MAX;

		return Utils.GetPriceRoundedByIncrement(Convert.ToInt64(Mathf.Ceil(itemFinalPrice * UnityEngine.Random.Range(minModifier, maxModifier))), true);
	}

	public static long GetMaxBid(long customerFinalPrice, bool isAuctionSell, Rarity itemRarity)
	{
		float minModifier = isAuctionSell ? AUCTION_SELL_MAX_BID_MODIFIER_MIN + itemRarity.GetPriceModifierForAuctionSell() : AUCTION_BUY_MAX_BID_MODIFIER_MIN;
		float maxModifier = isAuctionSell ? AUCTION_SELL_MAX_BID_MODIFIER_MAX + itemRarity.GetPriceModifierForAuctionSell() : AUCTION_BUY_MAX_BID_MODIFIER_MAX;

		return Utils.GetPriceRoundedByIncrement(Convert.ToInt64(Mathf.Ceil(customerFinalPrice * UnityEngine.Random.Range(minModifier, maxModifier))), true);
	}

	/// <summary>
	/// If the increment for the current offer is i, the raw next bid is currentOffer + 5i before
	/// rounding.
	/// </summary>
	public static long GetNextBid(long currentOffer)
	{
		return Utils.GetPriceRoundedByIncrement(currentOffer + (Utils.GetIncrementToIncreasePrice(currentOffer) * AUCTION_BID_MULTIPLIER), true);
	}

	#region Keyboard watchers

	private void OnEnable()
	{
		this.StartCoroutine(this.BidKeyWatcher());
		this.StartCoroutine(this.LeaveAuctionKeyWatcher());
	}

	/// <summary>
	/// Started from OnEnable and runs while the bid button is active. It acts only when the auction
	/// isn't paused and the button is interactable, so the key can never bid when the button
	/// couldn't.
	/// </summary>
	public IEnumerator BidKeyWatcher()
	{
		while(this.bidButton.gameObject.activeSelf)
		{
			yield return new WaitUntil(() => !this.isAuctionPaused && this.bidButton.interactable && ControlsService.GetDealKeyPressed());

			this.BidButton();
			// Yields a frame before waiting for the next press.
			yield return null;
		}
	}

	public IEnumerator LeaveAuctionKeyWatcher()
	{
		while(this.leaveAuctionButton.gameObject.activeSelf)
		{
			// Unlike the bid watcher, this one doesn't check interactable. Only the pause flag
			// blocks it.
			yield return new WaitUntil(() => !this.isAuctionPaused && ControlsService.GetNoDealKeyPressed());

			this.LeaveAuctionButton();
			yield return null;
		}
	}

	private void OnDisable()
	{
		this.StopCoroutine(this.BidKeyWatcher());
		this.StopCoroutine(this.LeaveAuctionKeyWatcher());
	}

	private void OnDestroy()
	{
		this.StopCoroutine(this.BidKeyWatcher());
		this.StopCoroutine(this.LeaveAuctionKeyWatcher());
	}

	#endregion

	/// <summary>
	/// Elapsed time in the current state (normalizedTime × length) is compared with bidTime divided
	/// by speed. In buy mode, after a customer bid the threshold becomes the whole clip, so
	/// customers answer again only after the player's StandardBidButton reschedules them. In sell
	/// mode EvaluateNextBid reschedules at once, so customers keep outbidding each other until
	/// nextBid passes maxBid.
	/// </summary>
	public void CustomerBidCheck()
	{
		if(this.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime *
			this.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length >= this.bidTime / this.GetComponent<Animator>().speed)
		{
			this.Bid(false);

			if (!this.isAuctionSell)
			{
				this.bidTime = this.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length * this.GetComponent<Animator>().speed;
			}
			else
			{
				this.EvaluateNextBid();
			}
		}
	}

	/// <summary>
	/// Example: a draw of 3 gives a bidTime of 1.5 s. When nextBid is above maxBid the threshold
	/// becomes the clip length, so the check passes only after the whole clip has played.
	/// </summary>
	protected void EvaluateNextBid()
	{
		Debug.Log("Valutazione - nexBid: " + this.nextBid + " / maxBid: " + this.maxBid);
		if (this.nextBid <= this.maxBid)
		{
			this.bidTime = Utils.GetRandomIndexForTable(CUSTOMER_BID_TIME_WINDOWS_NUMBER) * CUSTOMER_BID_TIME_UNIT;
		}
		else
		{
			this.bidTime = this.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length * this.GetComponent<Animator>().speed;
		}
	}

	public void ExecuteTimerSound()
	{
		SoundManager.Instance.PlayAuctionTimerSound();
	}

	/// <summary>
	/// Consumes the actionAlreadyCalled flag. A second Bid or EndAuction returns early until
	/// ResetActionAlreadyCalled or InitializeCommonValues clears it.
	/// </summary>
	protected void Bid(bool isPlayer)
	{
		if (this.IsActionAlreadyCalled())
		{
			return;
		}

		this.UpdateActualOffer(this.nextBid, isPlayer);

		this.isPgWinning = isPlayer;

		// Reads the currentBid that UpdateActualOffer just set.
		this.nextBid = GetNextBid(this.currentBid);

		// After a customer bid, the player may bid only if their cash covers nextBid. After the
		// player's own bid the button is disabled, so they can't outbid themselves.
		if (!isPlayer)
		{
			this.bidButton.interactable = GameManager.Instance.Game.Cash >= this.nextBid;
		}
		else
		{
			this.bidButton.interactable = false;
		}

		// currentBidder still holds the previous bidder when GetNewBidderName runs, which lets it
		// exclude that name.
		this.currentBidder = isPlayer ? GameManager.Instance.Game.Player.Nickname : this.GetNewBidderName();
		this.directorText.text = TextService.GetAuctionDirectorNewOfferSpeech(this.currentBidder, this.currentBid, this.nextBid);

		this.StateChange("bid");

		if (this.isStartingBid)
		{
			SoundManager.Instance.PlayAuctionStartSound();
			this.isStartingBid = false;
		}
		else
		{
			SoundManager.Instance.PlayAuctionOfferSound();
		}
	}

	/// <summary>
	/// Works on a copy so usersList keeps every name. Remove drops only the first matching entry,
	/// so a customer never follows themselves.
	/// </summary>
	private string GetNewBidderName()
	{
		List<string> newUsersList = this.usersList.ToList();
		newUsersList.Remove(this.currentBidder);

		return newUsersList[Utils.GetRandomIndexForList(newUsersList.Count)];
	}

	/// <summary>
	/// A player bid followed by a fresh customer reaction time, which gives customers their chance
	/// to answer.
	/// </summary>
	protected void StandardBidButton()
	{
		this.Bid(true);
		this.EvaluateNextBid();
	}

	/// <summary>
	/// Speed 0 freezes the state time that CustomerBidCheck measures, and the flag blocks both key
	/// watchers. ReturnToAuction undoes both.
	/// </summary>
	protected void PauseAuctionBeforeExit()
	{
		this.GetComponent<Animator>().speed = 0;
		this.isAuctionPaused = true;
		AllWindowsCanvas.Instance.ShowAuctionInterruptedWindow(this);
		SoundManager.Instance.PlayAlertSound();
	}

	public void ReturnToAuction()
	{
		this.GetComponent<Animator>().speed = 1;
		this.isAuctionPaused = false;
	}

	protected void StateChange(string triggerName)
	{
		this.GetComponent<Animator>().SetTrigger(triggerName);
	}

	/// <summary>
	/// Test-and-set: the first call after a reset returns false and sets the flag. Later calls
	/// return true.
	/// </summary>
	protected bool IsActionAlreadyCalled()
	{
		if (this.actionAlreadyCalled)
		{
			return true;
		}

		this.actionAlreadyCalled = true;
		return false;
	}

	/// <summary>
	/// Shows the result window with the last bidder and bid. The win or lose sound depends on
	/// whether the player bid last.
	/// </summary>
	protected void PerformCommonEndOfAuctionBuyOperations()
	{
		AllWindowsCanvas.Instance.ShowEndAuctionWindow(this, this.currentBidder, this.currentBid);
		if (this.isPgWinning)
		{
			SoundManager.Instance.PlayAuctionWinSound();
		}
		else
		{
			SoundManager.Instance.PlayAuctionLoseSound();
		}
	}

	public void ResetActionAlreadyCalled()
	{
		this.actionAlreadyCalled = false;
	}

	public abstract void BidButton();
	public abstract void EndAuction();
	public abstract void LeaveAuctionButton();
	public abstract void ExitAuction();
}
