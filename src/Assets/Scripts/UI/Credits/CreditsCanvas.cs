/*
 * Scrolls a credits text upward from a fixed starting point and closes itself once the text has
 * passed the viewport. OnEnable resets the position, notifies the music manager and rebuilds the
 * text. Update moves the text each frame and checks the end condition. Closing goes through
 * FaderCanvas, which later broadcasts ExecuteAfterFade back to this object to deactivate it.
 * Because the text is rebuilt on every enable, localized headings follow the language active at
 * that moment.
 */
using UnityEngine;
using TMPro;
using System.Text;

public class CreditsCanvas : MonoBehaviour
{
    /// <summary>
    /// Distance moved per second along the text's local up axis; at 0.8 and 60 frames per second,
    /// each frame moves about 0.013 units.
    /// </summary>
    [SerializeField] private float scrollVelocity = 0.8f;
    [SerializeField] private TextMeshProUGUI scrollingText;
    [SerializeField] private Transform startingPoint;
    [SerializeField] private RectTransform viewport;

    /// <summary>
    /// Colour applied only to the main header line.
    /// </summary>
    private readonly Color32 DL_COLOR = new(255, 150, 6, 255);
    private const int TITLE_SIZE = 50;
    private const int MAIN_TITLE_SIZE = 65;
    /// <summary>
    /// Guards the automatic close so it fires once per showing; OnEnable sets it back to true.
    /// </summary>
    private bool canBeClosed;

    private void OnEnable()
    {
        // Resetting here makes every opening start the scroll from the same place, even after a
        // previous run ended midway or at the bottom.
        scrollingText.transform.position = startingPoint.position;
        canBeClosed = true;

        MusicManager.Instance.CreditsHaveStarted();

        // Build the credits string, which is compiled every time to change the text depending
        // on the language

        scrollingText.text = GetCreditsText();
    }

    private void Update()
    {
        // Scaling by Time.deltaTime keeps the speed independent of frame rate; movement continues
        // after the close is triggered, until the fade deactivates the object.
        scrollingText.transform.Translate(new Vector3(0, scrollVelocity, 0) * Time.deltaTime);

        // Close the canvas after the credits

        if (canBeClosed)
        {
            // Compares the text's anchored y minus its height with the viewport's anchored y; for
            // example, with a 3000-tall text and the viewport at 0, this becomes true once the
            // text's anchored y reaches 3000.
            if (scrollingText.rectTransform.anchoredPosition.y - scrollingText.rectTransform.rect.height >=
                viewport.anchoredPosition.y)
            {
                // Avoid double-call

                canBeClosed = false;

                // Close the credits
                CloseButton();
            }
        }
    }

    // ==================
    // Buttons management
    // ==================

    public void CloseButton()
    {
        // Music is told first; the object itself stays active until the fade calls back.
        MusicManager.Instance.CreditsClosed();
        // Passing this object as caller is what makes FaderCanvas broadcast ExecuteAfterFade here
        // once its animation signals readiness.
        FaderCanvas.Instance.Fade(gameObject);
    }

    /// <summary>
    /// Private, but reached by name through BroadcastMessage from FaderCanvas, so renaming it
    /// silently stops the credits from closing.
    /// </summary>
    private void ExecuteAfterFade()
    {
        gameObject.SetActive(false);
    }

    private void CloseByKey()
    {
        CloseButton();
    }

    // =======
    // Credits
    // =======

    public string GetCreditsText()
    {
        // Sections are divided by SeparatorTitle or SeparatorNormal, appended without a line break
        // of their own, so each adds one blank line after the preceding line.
        var stringBuilder = new StringBuilder();

        // Header

        stringBuilder.AppendLine(TextService.SizedText(MAIN_TITLE_SIZE, TextService.ColoredText(DL_COLOR, "<u>DEALER'S LIFE 2</u>")));
        stringBuilder.Append(SeparatorTitle());
        // Headings and some descriptions come from LocalizationManager by key, while names and
        // track titles are fixed text shown the same in every language.
        stringBuilder.AppendLine(TextService.SizedText(MAIN_TITLE_SIZE, MonoSingleton<Localization.LocalizationManager>.Instance.GetTextByKey("creditsDrabelor")));
        stringBuilder.AppendLine("Live to Drabelor, Drabelor to live!");
        stringBuilder.Append(SeparatorNormal());
        stringBuilder.AppendLine(TextService.SizedText(TITLE_SIZE, "Sam 'Falcon' Doe"));
        stringBuilder.AppendLine(MonoSingleton<Localization.LocalizationManager>.Instance.GetTextByKey("creditsFalcon"));
        stringBuilder.Append(SeparatorNormal());
        stringBuilder.AppendLine(TextService.SizedText(TITLE_SIZE, "Alex 'Comet' Roe"));
        stringBuilder.AppendLine(MonoSingleton<Localization.LocalizationManager>.Instance.GetTextByKey("creditsComet"));
        stringBuilder.Append(SeparatorTitle());

        // Graphics

        stringBuilder.AppendLine(TextService.SizedText(TITLE_SIZE, MonoSingleton<Localization.LocalizationManager>.Instance.GetTextByKey("creditsGraphics")));
        stringBuilder.AppendLine("Jamie Painter (@artist_handle)");
        stringBuilder.Append(SeparatorTitle());

        // Marketing
        
        stringBuilder.AppendLine(TextService.SizedText(TITLE_SIZE, MonoSingleton<Localization.LocalizationManager>.Instance.GetTextByKey("creditsMarketing")));
        stringBuilder.AppendLine("Morgan Promo (@promo_handle)");
        stringBuilder.Append(SeparatorTitle());

        // Music

        stringBuilder.AppendLine(TextService.SizedText(TITLE_SIZE, MonoSingleton<Localization.LocalizationManager>.Instance.GetTextByKey("creditsMusic")));
        stringBuilder.AppendLine("Jerry Five - Kevin MacLeod (incompetech.com)");
        stringBuilder.AppendLine("Aces High - Kevin MacLeod (incompetech.com)");
        stringBuilder.AppendLine("Funkorama - Kevin MacLeod (incompetech.com)");
        stringBuilder.AppendLine("Cool Rock - Kevin MacLeod (incompetech.com)");
        stringBuilder.AppendLine("Slow Burn - Kevin MacLeod (incompetech.com)");
        stringBuilder.AppendLine("Chill Wave - Kevin MacLeod (incompetech.com)");
        stringBuilder.AppendLine("Shaving Mirror - Kevin MacLeod (incompetech.com)");
        stringBuilder.AppendLine("Pyro Flow - Kevin MacLeod (incompetech.com)");
        stringBuilder.AppendLine("Your Call - Kevin MacLeod (incompetech.com)");
        stringBuilder.AppendLine("Home Base Groove - Kevin MacLeod (incompetech.com)");
        stringBuilder.AppendLine("Pixel Polka Faster - Kevin MacLeod (incompetech.com)");
        stringBuilder.AppendLine("Upbeat Forever - Kevin MacLeod (incompetech.com)");
        stringBuilder.AppendLine("Feelin Good - Kevin MacLeod (incompetech.com)");
        stringBuilder.AppendLine("Plain Loafer - Kevin MacLeod (incompetech.com)");
        // The licence note follows the list it applies to and is repeated after the sound entries
        // below.
        stringBuilder.AppendLine("Licensed under Creative Commons: By Attribution 3.0");
        stringBuilder.AppendLine("http://creativecommons.org/licenses/by/3.0/");
        stringBuilder.Append(SeparatorTitle());

        // Sound

        stringBuilder.AppendLine(TextService.SizedText(TITLE_SIZE, MonoSingleton<Localization.LocalizationManager>.Instance.GetTextByKey("creditsSound")));
        stringBuilder.AppendLine("sh_shop_door_bell_openclose - SoundUserOne\n(freesound.org/people/sounduserone/sounds/72197/)");
        stringBuilder.AppendLine("Scream_02 - SoundUserTwo\n(freesound.org/people/sounduseretwo/sounds/21324/)");
        stringBuilder.AppendLine("Licensed under Creative Commons: By Attribution 3.0");
        stringBuilder.AppendLine("http://creativecommons.org/licenses/by/3.0/");
        // A plain separator keeps the asset packs below in the same sound section rather than
        // starting a new titled block.
        stringBuilder.Append(SeparatorNormal());
        stringBuilder.AppendLine("Interface and Item Sounds - Cafofo");
        stringBuilder.AppendLine("Medieval Fantasy SFX Pack - Tao & Sound");
        stringBuilder.AppendLine("CasinoSFXPack - Casey Sounds (caseysounds.example)");
        stringBuilder.AppendLine("Kenney Game Assets - Kenney (kenney.nl)");
        stringBuilder.Append(SeparatorTitle());

        // Spanish Localization

        stringBuilder.AppendLine(TextService.SizedText(TITLE_SIZE, MonoSingleton<Localization.LocalizationManager>.Instance.GetTextByKey("creditsSpanishLoc")));
        stringBuilder.AppendLine("Robin Linguist");
        // Localization credits are kept apart with plain separators, and only the last one closes
        // the group with a title-sized gap.
        stringBuilder.Append(SeparatorNormal());

        // German Localization

        stringBuilder.AppendLine(TextService.SizedText(TITLE_SIZE, MonoSingleton<Localization.LocalizationManager>.Instance.GetTextByKey("creditsGermanLoc")));
        stringBuilder.AppendLine("Taylor Linguist");
        stringBuilder.Append(SeparatorNormal());

        // Turkish Localization

        stringBuilder.AppendLine(TextService.SizedText(TITLE_SIZE, MonoSingleton<Localization.LocalizationManager>.Instance.GetTextByKey("creditsTurkishLoc")));
        stringBuilder.AppendLine("Drew Linguist");
        stringBuilder.Append(SeparatorNormal());

        // Chinese Localization

        stringBuilder.AppendLine(TextService.SizedText(TITLE_SIZE, MonoSingleton<Localization.LocalizationManager>.Instance.GetTextByKey("creditsChineseLoc")));
        stringBuilder.AppendLine("Lee Linguist");
        stringBuilder.Append(SeparatorNormal());

        // Portuguese Localization

        stringBuilder.AppendLine(TextService.SizedText(TITLE_SIZE, MonoSingleton<Localization.LocalizationManager>.Instance.GetTextByKey("creditsPortugueseLoc")));
        stringBuilder.AppendLine("Quinn Linguist");
        stringBuilder.Append(SeparatorTitle());

        // Special thanks

        stringBuilder.AppendLine(TextService.SizedText(TITLE_SIZE, MonoSingleton<Localization.LocalizationManager>.Instance.GetTextByKey("creditsSpecialThanks")));
        stringBuilder.AppendLine("Riley Friend");
        stringBuilder.AppendLine("XY");
        stringBuilder.AppendLine("Avery 'Shadow' Friend");
        stringBuilder.AppendLine("Blake 'Otter' Friend");
        stringBuilder.AppendLine("Cameron 'Pine' Friend");
        stringBuilder.AppendLine("Dana 'Granite' Friend");
        stringBuilder.AppendLine("Emery 'Sparrow' Friend");
        // This closing thanks entry is localized, unlike the other names in the section.
        stringBuilder.AppendLine(MonoSingleton<Localization.LocalizationManager>.Instance.GetTextByKey("creditsJohnOliver"));
        stringBuilder.Append(SeparatorTitle());

        // End

        stringBuilder.Append(SeparatorTitle());
        // Two title separators leave a larger gap before the disclaimer, which is appended without
        // a trailing newline so the text ends on its last line.
        stringBuilder.Append(MonoSingleton<Localization.LocalizationManager>.Instance.GetTextByKey("creditsDisclaimer"));

        return stringBuilder.ToString();
    }

    /// <summary>
    /// Wraps the newline in the title size so the blank line is as tall as a heading line;
    /// SeparatorNormal below gives a body-sized gap.
    /// </summary>
    private string SeparatorTitle() => TextService.SizedText(TITLE_SIZE, "\n");

    private string SeparatorNormal() => "\n";
}
