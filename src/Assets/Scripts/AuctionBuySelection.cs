/*
 * Builds the list of buy-auction sellers, shows one door per seller, and hands the chosen seller
 * to the parent AuctionCanvas. Initialize generates the sellers from the current game state and
 * fills the doors. JoinAuction records the seller as completed and starts a fade. ExecuteAfterFade
 * then reads the exitAuctionAfterFade flag, set just before that fade, to choose between starting
 * the chosen auction and leaving. Sellers already joined stay on their doors but are marked sold,
 * and while the object is enabled a coroutine lets the no-deal key act as the exit button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AuctionBuySelection : MonoBehaviour
{
	[SerializeField]
	private Transform auctionDoorsGroup;
	List<Customer> auctionList = new List<Customer>();
	List<Customer> completedAuctionList = new List<Customer>();
	/// <summary>
	/// Set before each Fade call so ExecuteAfterFade can tell whether the fade was for leaving or
	/// for joining an auction.
	/// </summary>
	bool exitAuctionAfterFade;
	Customer currentAuction;

	public void Initialize(int itemsNumber)
	{
		auctionList = new List<Customer>();
		completedAuctionList = new List<Customer>();
		auctionList = CustomerGeneratorService.GenerateAuctionSellerCustomers(itemsNumber, AuctionType.BUY, GameManager.Instance.Game.FameLevel, GameManager.Instance.Game.Difficulty, GameManager.Instance.Game.Shop, GameManager.Instance.Game.GetActualPlayerSkillValue(PlayerSkill.COMPETENCE), GameManager.Instance.Game.GetActiveEncounterEffectItemPriceModifier());
		PopulateScene();
	}

	public void PopulateScene()
	{
		// Counts down the sellers still to place. Doors are filled in child order, so door i shows
		// auctionList[i] and every door after the last seller is hidden; with 3 sellers and 5
		// doors, doors 0 to 2 are shown and doors 3 and 4 are hidden.
		int customersNumber = auctionList.Count;

		for (int i = 0; i < auctionDoorsGroup.childCount; i++)
		{
			if (customersNumber > 0)
			{
				auctionDoorsGroup.GetChild(i).gameObject.SetActive(true);
				// An empty string means the door can be used; any other text is the reason shown
				// on the disabled door.
				string checkAuctionInteractability = CheckAuctionInteractability(auctionList[i]);
				auctionDoorsGroup.GetChild(i).GetComponent<AuctionDoor>().Initialize(auctionList[i], string.IsNullOrEmpty(checkAuctionInteractability), checkAuctionInteractability);
				customersNumber--;
			}
			else auctionDoorsGroup.GetChild(i).gameObject.SetActive(false);
		}
	}

	private string CheckAuctionInteractability(Customer auctionToCheck)
	{
		// A seller that was already joined is checked first, so its door reads as sold even when
		// the inventory is also full.
		if (completedAuctionList.Find(x => x == auctionToCheck) != null)
		{
			return MonoSingleton<Localization.LocalizationManager>.Instance.GetTextByKey("sold");
		}
		if (GameManager.Instance.Game.Shop.IsInventoryFull)
		{
			return TextService.InsufficientSomething(TextService.InventorySlots());
		}
		return "";
	}

	public void JoinAuction(Customer auction)
	{
		currentAuction = auction;
		exitAuctionAfterFade = false;
		FaderCanvas.Instance.Fade(gameObject);
		// Added here so that a later PopulateScene shows this door as sold.
		completedAuctionList.Add(auction);
		SoundManager.Instance.PlayAuctionSelectSound();
	}

	public void ExitButton()
	{
		exitAuctionAfterFade = true;
		FaderCanvas.Instance.Fade(gameObject);
	}

	private void ExecuteAfterFade()
	{
		if (exitAuctionAfterFade)
		{
			SoundManager.Instance.PlayAuctionExitSound();
			transform.GetComponentInParent<AuctionCanvas>().ReadyToExit();
		}
		else transform.GetComponentInParent<AuctionCanvas>().ReadyToStartAuctionBuy(currentAuction);
	}

	private IEnumerator LeaveAuctionKeyWatcher()
	{
		while (true)
		{
			yield return new WaitUntil(() => ControlsService.GetNoDealKeyPressed());

			ExitButton();

			yield return null;
		}
	}

	private void OnEnable() => StartCoroutine(LeaveAuctionKeyWatcher());

	private void OnDisable() => StopCoroutine(LeaveAuctionKeyWatcher());

	private void OnDestroy() => StopCoroutine(LeaveAuctionKeyWatcher());
}
