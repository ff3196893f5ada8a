/*
 * Keeps a cash label in step with the game's cash. Start writes the currency symbol and the
 * current amount, and each cash change while the component is enabled plays the cash sound and
 * redraws the amount.
 */
using TMPro;
using UnityEngine;

public class ShopCash : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI cashCurrency;
    [SerializeField] private TextMeshProUGUI cashText;

	private void Start()
	{
        cashCurrency.text = TextService.GetCurrencyCharacter();
        ShowCash();
    }

	private void OnEnable() {
        GameManager.Instance.Game.OnChangeCash += InventoryCashUpdater;
	}

	private void OnDisable()
	{
        GameManager.Instance.Game.OnChangeCash -= InventoryCashUpdater;
    }

    private void InventoryCashUpdater(long difference)
    {
        SoundManager.Instance.PlayCashSound();
        ShowCash();
    }

    private void ShowCash()
    {
        cashText.text = Localization.LocalizationManager.Instance.GetLocalizedStringForNumber(GameManager.Instance.Game.Cash);
    }
}
