using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class AuctionDoor : MonoBehaviour
{
	[SerializeField]
	private TextMeshProUGUI reasonText;
	Customer auction;

	// Porta di un'asta: se non si può entrare mostra il motivo
	public void Initialize(Customer auction, bool isInteractable, string reasonWhenNotInteractable)
	{
		this.auction = auction;
		GetComponent<Button>().interactable = isInteractable;
		reasonText.text = reasonWhenNotInteractable;
	}

	// OnClick della porta
	public void DoorButton()
	{
		GetComponentInParent<AuctionBuySelection>().JoinAuction(auction);
	}
}
