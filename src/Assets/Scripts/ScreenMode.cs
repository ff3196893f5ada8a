/*
 * Drives the fullscreen toggle and the windowed-resolution arrows in the settings. Fullscreen uses
 * the monitor's current resolution, and windowed mode steps through the GameResolution values.
 * Each change applies the resolution, updates the label and reloads the scene through
 * LevelManager.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ScreenMode : MonoBehaviour
{
	[SerializeField]
	private Toggle fullscreenToggle;
	[SerializeField]
	private TextMeshProUGUI resolutionText;
	[SerializeField]
	private Button prevResolutionButton;
	[SerializeField]
	private Button nextResolutionButton;

	private GameResolution currentGameResolution;

	public void Initialize()
	{
		// Only FullScreenWindow counts as fullscreen here.
		fullscreenToggle.isOn = Screen.fullScreenMode == FullScreenMode.FullScreenWindow;
		currentGameResolution = GameResolutionMethods.GetGameResolutionFromResolution(Screen.width, Screen.height);
		SetResolutionButtons();
		SetResolutionText(Screen.width, Screen.height);
	}

	public void FullscreenToggle()
	{
		if (fullscreenToggle.isOn)
		{
			ChangeResolution(Screen.currentResolution.width, Screen.currentResolution.height);
		}
		else
		{
			currentGameResolution = GameResolutionMethods.GetStartringWindowedResolution();
			ChangeResolution(GameResolutionMethods.GetWidth(currentGameResolution), GameResolutionMethods.GetHeight(currentGameResolution));
		}
		SetResolutionButtons();
	}

	public void WindowedResolutionButton(bool next)
	{
		// Steps the enum value directly, treating GameResolution as a range of values starting at
		// 0.
		currentGameResolution = next ? currentGameResolution + 1 : currentGameResolution - 1;

		if (currentGameResolution == 0)
		{
			prevResolutionButton.interactable = false;
		}
		else
		{
			// The last value is the enum's member count minus one.
			if (currentGameResolution == (GameResolution)System.Enum.GetValues(typeof(GameResolution)).Length - 1)
			{
				nextResolutionButton.interactable = false;
			}
			else
			{
				prevResolutionButton.interactable = true;
				nextResolutionButton.interactable = true;
			}
		}

		ChangeResolution(GameResolutionMethods.GetWidth(currentGameResolution), GameResolutionMethods.GetHeight(currentGameResolution));
	}

	private void ChangeResolution(int width, int height)
	{
		// A size equal to the monitor's current resolution is applied as FullScreenWindow; any
		// other size is applied as windowed.
		Screen.SetResolution(width, height, width == Screen.currentResolution.width && height == Screen.currentResolution.height ? FullScreenMode.FullScreenWindow : FullScreenMode.Windowed);
		SetResolutionText(width, height);
		LevelManager.Instance.ReloadScene();
	}

	private void SetResolutionText(int width, int height)
	{
		resolutionText.text = TextService.GetResolutionText(width, height);
	}

	private void SetResolutionButtons()
	{
		// The arrows are disabled in fullscreen and at either end of the resolution range.
		prevResolutionButton.interactable = !fullscreenToggle.isOn && currentGameResolution != 0;
		nextResolutionButton.interactable = !fullscreenToggle.isOn && currentGameResolution != (GameResolution)System.Enum.GetValues(typeof(GameResolution)).Length - 1;
	}
}
