/*
 * Turns presses and releases on an arrow button into the hold flags on CounterOfferDisplay, whose
 * coroutines keep stepping the offer while a flag stays set. Also shows and hides this button's
 * own highlight panel.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CounterOfferArrowPointerListener : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
	[SerializeField]
	private CounterOfferDisplay counterOfferDisplay;
	[SerializeField]
	private Image highlightPanel;
	/// <summary>
	/// Chooses which of the two hold flags this button sets and clears.
	/// </summary>
	[SerializeField]
	private bool isIncrementButton;
	/// <summary>
	/// When false, presses and releases on this button are ignored.
	/// </summary>
	[SerializeField]
	private bool isButtonActive;

	public void OnPointerDown(PointerEventData eventData)
	{
		if (isButtonActive)
		{
			if (isIncrementButton)
			{
				counterOfferDisplay.IncrementOfferButton = true;
			}
			else counterOfferDisplay.DecrementOfferButton = true;
		}
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		if (isButtonActive)
		{
			if (isIncrementButton)
			{
				counterOfferDisplay.IncrementOfferButton = false;
			}
			else counterOfferDisplay.DecrementOfferButton = false;
		}
	}

	public void HighlightButton()
	{
		// The highlight is shown only while the button is interactable.
		if (GetComponent<Button>().IsInteractable())
		{
			highlightPanel.gameObject.SetActive(true);
		}
	}

	public void StopHighlightingButton()
	{
		highlightPanel.gameObject.SetActive(false);
	}
}
