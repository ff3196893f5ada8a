// Stand-in for Unity's UI, media and scene modules (UnityEngine.UI, TMPro, UnityEngine.EventSystems,
// UnityEngine.SceneManagement, Sprite/AudioClip/Texture2D, AudioSource, Animator, Canvas, Camera): the
// components hold their state (text, sprite, colour, interactable, value, trigger set, clip played) and
// draw or play nothing. SceneManager.LoadScene does what Unity does to the objects: the scene's objects go,
// the DontDestroyOnLoad ones stay, then sceneLoaded is raised.
using System;
using System.Linq;

namespace UnityEngine
{
	public class Texture2D : Object
	{
		/// <summary>A blank image has no pixels worth encoding here: an empty PNG signature.</summary>
		public byte[] EncodeToPNG() => new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
	}

	/// <summary>A blank placeholder: the art is missing.</summary>
	public class Sprite : Object { }

	/// <summary>A silent placeholder: the sound is missing.</summary>
	public class AudioClip : Object
	{
		public float length => 1f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool isPlaying { get; private set; }
		/// <summary>The last clip played by PlayOneShot (the stand-in keeps it; nothing sounds).</summary>
		public AudioClip lastOneShot { get; private set; }

		public void Play() => isPlaying = clip != null;
		public void Stop() => isPlaying = false;
		public void PlayOneShot(AudioClip clip, float volumeScale = 1f) => lastOneShot = clip;
	}

	public struct AnimatorStateInfo
	{
		internal string stateName;

		public bool IsName(string name) => stateName == name;
		public float length => 1f;
		public float normalizedTime => 1f;
	}

	/// <summary>No animation runs: the state is the last trigger set or state played.</summary>
	public class Animator : Behaviour
	{
		private string state = "";

		public float speed { get; set; } = 1f;
		public string lastTrigger => state;

		public void SetTrigger(string name) => state = name;
		public void Play(string stateName) => state = stateName;
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { stateName = state };
	}

	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5f;
	}

	public class Canvas : Behaviour
	{
		public Camera worldCamera { get; set; }
	}

	public enum TouchScreenKeyboardType
	{
		Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress
	}
}

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color { get; set; } = Color.white;
		public RectTransform rectTransform => (RectTransform)transform;
	}

	public class Image : Graphic
	{
		public Sprite sprite { get; set; }
		public float fillAmount { get; set; } = 1f;
	}

	public class Selectable : MonoBehaviour
	{
		public bool interactable { get; set; } = true;
		public SpriteState spriteState { get; set; }

		public bool IsInteractable() => interactable && isActiveAndEnabled;
	}

	public struct SpriteState
	{
		public Sprite highlightedSprite { get; set; }
		public Sprite pressedSprite { get; set; }
		public Sprite selectedSprite { get; set; }
		public Sprite disabledSprite { get; set; }
	}

	public class Button : Selectable { }

	public class Toggle : Selectable
	{
		public bool isOn { get; set; }
	}

	public class Slider : Selectable
	{
		private float sliderValue;

		public float minValue { get; set; }
		public float maxValue { get; set; } = 1f;

		public float value
		{
			get => sliderValue;
			set {
				sliderValue = Mathf.Clamp(value, minValue, maxValue);
			}
		}
	}

	public class Scrollbar : Selectable
	{
		public float value { get; set; }
		public float size { get; set; } = 1f;
	}

	public class ScrollRect : MonoBehaviour
	{
		public bool vertical { get; set; } = true;
	}

	public class GridLayoutGroup : MonoBehaviour
	{
		public int constraintCount { get; set; } = 2;
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData { }

	public interface IEventSystemHandler { }

	public interface IPointerDownHandler : IEventSystemHandler
	{
		void OnPointerDown(PointerEventData eventData);
	}

	public interface IPointerUpHandler : IEventSystemHandler
	{
		void OnPointerUp(PointerEventData eventData);
	}

	public class EventSystem : MonoBehaviour
	{
		private static EventSystem currentSystem;

		public static EventSystem current => currentSystem ? currentSystem : currentSystem = new GameObject("EventSystem").AddComponent<EventSystem>();
		public GameObject currentSelectedGameObject { get; private set; }

		public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
		public int buildIndex { get; internal set; }
	}

	public enum LoadSceneMode
	{
		Single, Additive
	}

	public static class SceneManager
	{
		private static Scene activeScene = new Scene { name = "", buildIndex = 0 };

		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		public static Scene GetActiveScene() => activeScene;

		public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
		{
			if (mode == LoadSceneMode.Single) {
				foreach (GameObject go in GameObject.All.Where(go => go.transform.parent == null && !go.dontDestroyOnLoad).ToList()) {
					Object.Destroy(go);
				}
			}
			activeScene = new Scene { name = sceneName, buildIndex = activeScene.buildIndex };
			sceneLoaded?.Invoke(activeScene, mode);
		}

	}
}

namespace TMPro
{
	public enum FontStyles
	{
		Normal = 0, Bold = 1, Italic = 2, Underline = 4, LowerCase = 8, UpperCase = 16, SmallCaps = 32, Strikethrough = 64
	}

	public class TMP_FontAsset : UnityEngine.Object { }

	public class TMP_Text : UnityEngine.UI.Graphic
	{
		public string text { get; set; } = "";
		public float fontSize { get; set; } = 36f;
		public FontStyles fontStyle { get; set; }
		public TMP_FontAsset font { get; set; }
		public float characterSpacing { get; set; }
		public float lineSpacing { get; set; }
		/// <summary>Nothing is laid out here: half the font size a character.</summary>
		public float preferredWidth => text.Length * fontSize / 2f;
	}

	public class TextMeshProUGUI : TMP_Text { }

	public class TMP_InputField : UnityEngine.UI.Selectable
	{
		public string text { get; set; } = "";
		public int characterLimit { get; set; }
		public UnityEngine.TouchScreenKeyboardType keyboardType { get; set; }

	}
}
