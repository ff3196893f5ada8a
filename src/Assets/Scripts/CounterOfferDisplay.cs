/*
 * Holds the counter offer the player is entering and keeps the numeric input field and the
 * currency text matched to it. Start launches six coroutines. Two key watchers set the increment
 * and decrement hold flags, and two loops step the offer faster the longer a flag stays set. The
 * last two send the deal and no-deal keys to MainGameCanvas. The arrow buttons' pointer listeners
 * set the same flags. Selecting the field clears it, typing shows a live currency preview, and
 * deselecting commits the typed value, or restores the earlier one if the field is empty.
 */
using System;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CounterOfferDisplay : MonoBehaviour
{
	[SerializeField]
	private MainGameCanvas mainGameCanvas;
	[SerializeField]
	private TMP_InputField inputField;
	[SerializeField]
	private TextMeshProUGUI displayText;
	[SerializeField]
	private Button arrowButtonUp;
	[SerializeField]
	private Button arrowButtonDown;
	[SerializeField]
	private Image displayHighlightPanel;
	[SerializeField]
	private Button nopeButton;
	[SerializeField]
	private Button dealButton;
	[SerializeField]
	private Image nopeButtonHighlightPanel;
	[SerializeField]
	private Image dealButtonHighlightPanel;

	private bool incrementOfferButton;
	private bool decrementOfferButton;

	/// <summary>
	/// A value of -1 means there is no upper limit; otherwise the increment loop stops once
	/// counterOffer has reached this value.
	/// </summary>
	private long maxOffer;
	private long counterOffer;

	/// <summary>
	/// The value shown when the field was selected; it is restored if the player leaves the field
	/// empty.
	/// </summary>
	private long startingDisplayedNumber;

	private CustomerType customerType;

	private void Start()
	{
		inputField.keyboardType = TouchScreenKeyboardType.NumbersAndPunctuation;
		StartCoroutine(IEIncrementButton());
		StartCoroutine(IEDecrementButton());
		StartCoroutine(IncrementOfferKeyWatcher());
		StartCoroutine(DecrementOfferKeyWatcher());
		StartCoroutine(DealKeyWatcher());
		StartCoroutine(NoDealKeyWatcher());
	}

	private void OnDestroy()
	{
		StopCoroutine(IEIncrementButton());
		StopCoroutine(IEDecrementButton());
		StopCoroutine(IncrementOfferKeyWatcher());
		StopCoroutine(DecrementOfferKeyWatcher());
		StopCoroutine(DealKeyWatcher());
		StopCoroutine(NoDealKeyWatcher());
	}

	public void Inizialize(CustomerType customerType, long initialPrice, long maxOffer = -1)
	{
		this.maxOffer = maxOffer;
		// The starting price goes through the same rounding helper the arrow steps use, called
		// with false as for a decrement.
		counterOffer = Utils.GetPriceRoundedByIncrement(initialPrice, false);
		inputField.text = counterOffer.ToString();
		displayText.text = MonoSingleton<Localization.LocalizationManager>.Instance.GetLocalizedStringForCurrency(counterOffer);
		this.customerType = customerType;
	}

	public void CleanCounterOfferDisplay()
	{
		inputField.text = "";
		displayText.text = "";
	}

	private IEnumerator IncrementOfferKeyWatcher()
	{
		while (true)
		{
			// Waits for a fresh press, then keeps the flag set until the key is released or the up
			// arrow stops being interactable.
			yield return new WaitUntil(() => arrowButtonUp.interactable && ControlsService.GetIncrementOfferKeyPressed(true));
			incrementOfferButton = true;

			yield return new WaitWhile(() => arrowButtonUp.interactable && ControlsService.GetIncrementOfferKeyPressed(false));
			incrementOfferButton = false;

			yield return null;
		}
	}

	private IEnumerator DecrementOfferKeyWatcher()
	{
		while (true)
		{
			yield return new WaitUntil(() => arrowButtonDown.interactable && ControlsService.GetDecrementOfferKeyPressed(true));
			decrementOfferButton = true;

			yield return new WaitWhile(() => arrowButtonDown.interactable && ControlsService.GetDecrementOfferKeyPressed(false));
			decrementOfferButton = false;

			yield return null;
		}
	}
	private IEnumerator DealKeyWatcher()
	{
		while (true)
		{
			yield return new WaitUntil(() => dealButton.interactable && ControlsService.GetDealKeyPressed());

			// Clearing the selection and committing the field first makes any typed value the
			// counterOffer before the deal is sent.
			EventSystem.current.SetSelectedGameObject(null);
			OnInputFieldDeselect();
			mainGameCanvas.DealButton();

			yield return null;
		}
	}
	private IEnumerator NoDealKeyWatcher()
	{
		while (true)
		{
			yield return new WaitUntil(() => nopeButton.interactable && ControlsService.GetNoDealKeyPressed());

			mainGameCanvas.NoDealButton();

			yield return null;
		}
	}

	private IEnumerator IEIncrementButton()
	{
		while (true)
		{
			yield return new WaitUntil(() => arrowButtonUp.interactable && incrementOfferButton);
			// loopNumber grows with each step and chooses the wait through GetSecondsToWait, so
			// the longer the hold, the faster the steps.
			int loopNumber = 1;

			while (incrementOfferButton)
			{
				float lastLoopTime = Time.time;

				// Checked before each step, so the hold stops once the offer has reached maxOffer.
				if (maxOffer != -1)
				{
					if (counterOffer >= maxOffer)
					{
						break;
					}
				}

				ExecuteOfferUpdate(true);

				loopNumber++;
				// Waits out the step interval but ends early when the button is released, so a
				// release takes effect at once.
				yield return new WaitWhile(() => incrementOfferButton && Time.time - lastLoopTime < GetSecondsToWait(loopNumber));
			}
		}
	}

	private IEnumerator IEDecrementButton()
	{
		while (true)
		{
			yield return new WaitUntil(() => arrowButtonDown.interactable && decrementOfferButton);
			int loopNumber = 1;

			while (decrementOfferButton)
			{
				float lastLoopTime = Time.time;

				// Decrementing stops once the offer is zero or below.
				if (counterOffer <= 0)
				{
					break;
				}

				ExecuteOfferUpdate(false);

				loopNumber++;
				yield return new WaitWhile(() => decrementOfferButton && Time.time - lastLoopTime < GetSecondsToWait(loopNumber));
			}
		}
	}

	private void ExecuteOfferUpdate(bool increment)
	{
		// An offer already on a step boundary moves by one step. An offer between steps, such as a
		// typed value, is first rounded to a boundary by the helper, which is given the direction
		// of travel.
		if (counterOffer == Utils.GetPriceRoundedByIncrement(counterOffer, true))
		{
			counterOffer += increment ? Utils.GetIncrementToIncreasePrice(counterOffer) : Utils.GetDecrementToDecreasePrice(counterOffer);
		}
		else counterOffer = Utils.GetPriceRoundedByIncrement(counterOffer, increment);

		displayText.text = MonoSingleton<Localization.LocalizationManager>.Instance.GetLocalizedStringForCurrency(counterOffer);
		inputField.text = counterOffer.ToString();

		SoundManager.Instance.PlayShopTableButtonSound(GameManager.Instance.Game.Shop.BaseShop.District);
	}

	private float GetSecondsToWait(int loopNumber)
	{
		// loopNumber is raised before each wait, so the first wait uses 2. That gives two waits of
		// 0.3 s, three of 0.2 s, six of 0.1 s, and 0.05 s after that.
		if (loopNumber <= 3) return 0.3f;
		if (loopNumber <= 6) return 0.2f;
		if (loopNumber <= 12) return 0.1f;

		return 0.05f;
	}

	public void OnInputFieldSelect()
	{
		// An empty field counts as 0.
		startingDisplayedNumber = long.Parse(string.IsNullOrEmpty(inputField.text) ? "0" : inputField.text);
		inputField.text = "";
	}

	public void OnInputFieldValueChanged()
	{
		try
		{
			// An empty field blanks the preview instead of being parsed.
			if (string.IsNullOrEmpty(inputField.text))
			{
				displayText.text = "";
				return;
			}

			displayText.text = MonoSingleton<Localization.LocalizationManager>.Instance.GetLocalizedStringForCurrency(long.Parse(inputField.text));
		}
		catch (Exception exception)
		{
			// Text that long.Parse rejects, such as a number too large for a long, is logged and
			// the field is cleared.
			Debug.LogException(exception);
			inputField.text = "";
		}
	}

	public void OnInputFieldDeselect()
	{
		try
		{
			if (string.IsNullOrEmpty(inputField.text))
			{
				// Leaving the field empty restores the value it held when it was selected.
				SetOfferValue(startingDisplayedNumber);
				return;
			}

			long offerValue = long.Parse(inputField.text);

			SetOfferValue(offerValue);
		}
		catch (Exception exception)
		{
			Debug.LogException(exception);
		}
	}

	public void SetOfferValue(long value)
	{
		displayText.text = MonoSingleton<Localization.LocalizationManager>.Instance.GetLocalizedStringForCurrency(value);
		inputField.text = value.ToString();
		counterOffer = value;
    }

	public void SetOfferValueToOriginalValue()
	{
		SetOfferValue(startingDisplayedNumber);
	}

	public bool IncrementOfferButton { get => incrementOfferButton; set=> incrementOfferButton = value; }
	public bool DecrementOfferButton { get => decrementOfferButton; set=> decrementOfferButton = value; }
	public long CounterOffer { get => counterOffer; }

	public void HighlightCounterOfferDisplay()
	{
		if (inputField.IsInteractable())
		{
			displayHighlightPanel.gameObject.SetActive(true);
		}
	}

	public void StopHighlightingCounterOfferDisplay()
	{
		displayHighlightPanel.gameObject.SetActive(false);
	}

	public void HighlightNopeButton()
	{
		if (nopeButton.IsInteractable())
		{
			nopeButtonHighlightPanel.gameObject.SetActive(true);
		}
	}

	public void StopHighlightingNopeButton()
	{
		nopeButtonHighlightPanel.gameObject.SetActive(false);
	}

	public void HighlightDealButton()
	{
		if (dealButton.IsInteractable())
		{
			dealButtonHighlightPanel.gameObject.SetActive(true);
		}
	}

	public void StopHighlightingDealButton()
	{
		dealButtonHighlightPanel.gameObject.SetActive(false);
	}

	public void StopHighlithingAll()
	{
		StopHighlightingCounterOfferDisplay();
		StopHighlightingNopeButton();
		StopHighlightingDealButton();
		// Reaches every StopHighlightingButton method on this object and its children.
		BroadcastMessage("StopHighlightingButton");
	}

	public void StopHighlithingAllButDealNopeButtons()
	{
		StopHighlightingCounterOfferDisplay();
		BroadcastMessage("StopHighlightingButton");
	}
}
