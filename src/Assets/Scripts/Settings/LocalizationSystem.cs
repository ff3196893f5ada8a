/*
 * Text component kinds in the Localization namespace; None is 0, the default value.
 */
namespace Localization {
	public enum TextType {
		None, UiText, MeshText, TextMeshPro
	}
}
