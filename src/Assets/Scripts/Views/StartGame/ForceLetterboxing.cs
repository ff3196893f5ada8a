/*
 * Enlarges the orthographic camera size at start when the screen is narrower than the target
 * aspect ratio, so that the target width still fits.
 */
using UnityEngine;

public class ForceLetterboxing : MonoBehaviour
{
    [SerializeField] private float targetWidth;
    [SerializeField] private float targetHeight;

    private const float DEFAULT_ORTHOGRAPHINC_SIZE = 5.4f;

	private void Start()
	{
		ExecuteLetterboxing(Screen.width, Screen.height);
	}

	private void ExecuteLetterboxing(int width, int height)
	{
		float windowaspect = (float)width / (float)height;
		float scaleheight = windowaspect / (targetWidth / targetHeight);
		Camera camera = GetComponent<Camera>();
		// For example, with a 16:9 target a 4:3 screen gives 1.333 / 1.778 = 0.75, so the size
		// becomes 5.4 / 0.75 = 7.2. Screens as wide as the target or wider keep the current size.
		// The aspect ratio is read once in Start, so later resizes are not followed.
		if (scaleheight < 1.0f)
		{
			camera.orthographicSize = DEFAULT_ORTHOGRAPHINC_SIZE / scaleheight;
		}
	}
}
