/*
 * Shows a text either as a fixed label or as a looping marquee. In scroll mode the text is
 * repeated until it is long enough and copied into a second label. A coroutine then moves the
 * first label left every frame, wrapping the offset at the label's preferred width.
 */
using System.Collections;
using TMPro;
using UnityEngine;

public class ContinuousScrollingText : MonoBehaviour
{
	[SerializeField]
	private float scrollSpeed = 150f;

	[SerializeField]
	private TextMeshProUGUI fixedText;
	[SerializeField]
	private TextMeshProUGUI scrollingText;
	[SerializeField]
	private TextMeshProUGUI scrollingTextCopy;

	private const int MIN_CHAR_LIMIT = 20;
	private const string SPACE_BETWEEN_DUPLICATES = "          ";

	private RectTransform textRectTransform;

	public void Initialize(string text, bool scrollText)
	{
		textRectTransform = scrollingText.GetComponent<RectTransform>();
		UpdateText(text, scrollText);
	}

	private void UpdateText(string text, bool scrollText)
	{
		fixedText.gameObject.SetActive(!scrollText);
		scrollingText.gameObject.SetActive(scrollText);

		if (scrollText)
		{
			// Appends a ten-space gap and the current text until there are at least 20 characters.
			// For "abc" the first pass gives 3 + 10 + 3 = 16 characters and the second gives 16 +
			// 10 + 16 = 42.
			for (; text.Length < MIN_CHAR_LIMIT; text += SPACE_BETWEEN_DUPLICATES + text)
			{
				//do nothing
			}

			scrollingText.text = text;
			scrollingTextCopy.text = scrollingText.text;
			StartCoroutine(ScrollText());
		}
		else
		{
			fixedText.text = text;
			StopCoroutine(ScrollText());
		}
	}

	private IEnumerator ScrollText()
	{
		var scrollPosition = 0f;

		while (true)
		{
			if (textRectTransform != null)
			{
				// The modulo by preferredWidth keeps the label's shift between zero and minus one
				// full text width, so the offset wraps instead of growing without bound.
				textRectTransform.localPosition = new Vector3(-scrollPosition % scrollingText.preferredWidth, textRectTransform.localPosition.y, textRectTransform.localPosition.z);

				scrollPosition += scrollSpeed * Time.deltaTime;
			}

			yield return null;
		}
	}

	private void OnDisable() => StopCoroutine(ScrollText());

	private void OnDestroy() => StopCoroutine(ScrollText());
}
