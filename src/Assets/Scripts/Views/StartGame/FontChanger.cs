/*
 * At start, switches every TextMeshPro UI text under this object, inactive ones included, to the
 * configured font, and resets character spacing, line spacing and style to normal.
 */
using TMPro;
using UnityEngine;

public class FontChanger : MonoBehaviour
{
    [SerializeField] private TMP_FontAsset newFont;

    private void Start()
    {
        foreach (TextMeshProUGUI text in transform.GetComponentsInChildren<TextMeshProUGUI>(true))
        {
            text.font = newFont;
            text.characterSpacing = 0;
            text.lineSpacing = 0;
            text.fontStyle = TMPro.FontStyles.Normal;
        }
    }
}
