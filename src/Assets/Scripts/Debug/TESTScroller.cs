/*
 * Fills a text with one of two fixed strings, resets the scrollbar, and enables vertical scrolling
 * only when the scrollbar shows the content doesn't fit.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TESTScroller : MonoBehaviour
{
	[SerializeField] private Scrollbar scrollbar = null;
	[SerializeField] private TextMeshProUGUI text = null;

	[SerializeField] private bool useShortText = true;
	private string text1 = "dsadajd dajsdajsd asdjda dasd asdias dsaikd asdias ";
	private string text2 = "dsadajd dajsdajsd asdjda dasd asdias dsaikd asdias dsadajd dajsdajsd asdjda dasd asdias dsaikd asdias";

	private void Start()
	{
		this.text.text = this.useShortText ? this.text1 : this.text2;
		this.scrollbar.value = 0.0f;
		Debug.Log("this.scrollbar.size: " + this.scrollbar.size);
		// Scrollbar size is the visible fraction of the content, so a value below 1 means there is
		// more to scroll.
		this.GetComponent<ScrollRect>().vertical = this.scrollbar.size < 1;
	}
}
