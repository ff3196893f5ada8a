/*
 * Drives the shop dialogue: it writes the customer's line into the balloon and fills up to four
 * choice buttons, each given a handler name and an optional parameter. Every speech first hides
 * all choices, so callers set choices only after the speech. Lines come from localization keys
 * suffixed with the customer type. Encounter customers show their encounter's dialogue with
 * condition-checked choices instead, and after a choice resolves, ExecuteActionAfterResolveEffect
 * either calls the next customer or shows the next dialogue. Number keys 1 to 4 press the matching
 * visible, interactable button while the tablet and all windows are closed.
 */
using Localization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DialogueManager : MonoBehaviour {

    ///// SERIALIZE FIELDS /////

    [SerializeField]
    private TextMeshProUGUI baloonLabel = default;
    [SerializeField]
    private TextMeshProUGUI speechText = default;
    [SerializeField]
    private ChoiceButton[] choiceButtons = default;

    ///// PROPERTIES /////

    private Customer CurrentCustomer { get { return GetComponent<MainGameCanvas>().CurrentCustomer; } }

    ///// METHODS /////

    private void Update() {
        // Indexes 0 to 3 are read every frame, so choiceButtons must hold at least four buttons.
        ChoiceKeyWatcher(0, ControlsService.GetDialogueChoiceButton1Pressed());
        ChoiceKeyWatcher(1, ControlsService.GetDialogueChoiceButton2Pressed());
        ChoiceKeyWatcher(2, ControlsService.GetDialogueChoiceButton3Pressed());
        ChoiceKeyWatcher(3, ControlsService.GetDialogueChoiceButton4Pressed());
    }

    //// Speech methods ////

    public void FirstSpeech() {
        // Encounter customers skip the trade choices entirely and show their encounter's first
        // dialogue instead.
        if (CurrentCustomer.Type == CustomerType.ENCOUNTER) {
            EncounterSpeech(CurrentCustomer.Encounter.FirstDialogue);
            return;
        }
        Speech(GetCustomerSpeech("speechFirst"));
        SetChoice(0, "choiceLetsSee", "ReadyToLetsSee");
        // Both refusals call the same handler: false here and true for 'later' tell them apart.
        SetChoice(1, "choiceNotInterested", "ReadyToNextCustomer", false);
        SetChoice(2, "choiceLater", "ReadyToNextCustomer", true);
    }

    public void AlreadySoldSpeech() {
        Speech(GetCustomerSpeech("speechAlreadySold"));
        SetChoice(0, "choiceNextCustomer", "ReadyToNextCustomer", false);
    }

    // The item has been looked at: the player may tell a known fake (then the police is called) or walk away
    public void WannaTradeSpeech(bool itemLookedAt) {
        Speech(GetCustomerSpeech("speechWannaTrade"));
        SetChoice(0, "choiceTrade", "ReadyToTrade");
        SetChoice(1, "choiceNotInterested", "ReadyToNextCustomer", false);
        SetChoice(2, "choiceLater", "ReadyToNextCustomer", true);
        // The BUYER check comes before InventoryItem, so the item is read only for customers who
        // bring one. The fourth choice appears only after the item was looked at and is known to
        // be fake.
        if (itemLookedAt && CurrentCustomer.Type != CustomerType.BUYER && CurrentCustomer.InventoryItem.IdentifiedAsFake) {
            SetChoice(3, "choiceItsAFake", "FakeRecognizedByPlayer", null, true);
        }
    }

    public void FirstTradeSpeech(long offer) {
        // Any negative offer, such as -1, means the customer asks the player for a price; an offer
        // of 0 still counts as an offer.
        if (offer > -1) {
            Speech(TextService.ReplacePlaceholders(GetCustomerSpeech("speechFirstTradeOffer"), "price", Price(offer)));
        } else {
            Speech(GetCustomerSpeech("speechFirstTradeAsk"));
        }
    }

    public void CounterOfferSpeech(long offer, long playerOffer, bool outraged, bool lastCall) {
        // Outraged takes precedence over lastCall; with both false the plain counter-offer line is
        // used.
        string speech = GetCustomerSpeech(outraged ? "speechCounterOfferOutraged" : (lastCall ? "speechCounterOfferLastCall" : "speechCounterOffer"));
        Speech(TextService.ReplacePlaceholders(TextService.ReplacePlaceholders(speech, "price", Price(offer)), "playerPrice", Price(playerOffer)));
        if (GameManager.Instance.Game.Shop.HasBrainwasherCharges) {
            // Speech has already hidden every choice, so brainwash is the only button this method
            // can show.
            SetChoice(0, "choiceBrainwash", "BrainwashButton", null, true);
        }
    }

    public void JustBeforeEndTradeByCustomerSpeech() {
        Speech(GetCustomerSpeech(GetComponent<MainGameCanvas>().TradeWasADeal ? "speechDeal" : "speechNoDeal"));
        SetChoice(0, "ok", "ReadyToEndTrade");
    }

    public void ItemRecognizedAsFakeSpeech() {
        Speech(GetCustomerSpeech("speechItemRecognizedAsFake"));
        SetChoice(0, "ok", "ReadyToEndTrade");
    }

    public void ItsAFakeButLetsDealAnywaySpeech() {
        SoundManager.Instance.PlayCallPoliceSound();
        // The police sound plays before the line, which quotes the customer's estimated price.
        Speech(TextService.ReplacePlaceholders(GetCustomerSpeech("speechItsAFakeButLetsDealAnyway"), "price", Price(CurrentCustomer.EstimatedPrice)));
        SetChoice(0, "choiceTrade", "ReadyToTrade");
        SetChoice(1, "choiceNotInterested", "ReadyToNextCustomer", false);
    }

    public void ResetSpeech() {
        baloonLabel.text = "";
        speechText.text = "";
        HideChoices();
    }

    //// Encounter methods ////

    private void EncounterSpeech(EncounterDialogue encounterDialogue) {
        Speech(encounterDialogue.Description);
        // Choices beyond the number of buttons are not shown, and Speech has already hidden any
        // button left unused.
        for (int i = 0; i < encounterDialogue.ChoiceList.Count && i < choiceButtons.Length; i++) {
            EncounterChoice encounterChoice = encounterDialogue.ChoiceList[i];
            choiceButtons[i].gameObject.SetActive(true);
            // Each button gets the choice itself as its parameter, along with whether the choice's
            // condition holds in the current game.
            choiceButtons[i].Initialize(
                    encounterChoice.GetDescription(GameManager.Instance.Game),
                    "EncounterChoiceButton",
                    encounterChoice,
                    false,
                    ConditionMethods.IsValid(encounterChoice.ConditionKey, encounterChoice.ConditionValue, GameManager.Instance.Game));
        }
    }

    private void EncounterChoiceButton(EncounterChoice encounterChoice) {
        // Choices are hidden before resolving, so the same choice cannot be pressed again while
        // the effect window is open.
        HideChoices();
        string resolutionText = GameManager.Instance.Game.ResolveEncounterChoice(encounterChoice, CurrentCustomer.Encounter.Id);
        if (encounterChoice.IsFinal) {
            // Only a final choice counts as a completed encounter in the game statistics.
            GameManager.Instance.Game.GameStats.EncounterCompleted();
        }
        // Positive encounters play the gift sound; every other encounter type plays the generic
        // effect sound.
        if (CurrentCustomer.Encounter.Type == EncounterType.POSITIVE) {
            SoundManager.Instance.PlayFreeGiftSound();
        } else {
            SoundManager.Instance.PlayEncounterEffectSound();
        }
        AllWindowsCanvas.Instance.ShowResolveEffectWindow(this, resolutionText, encounterChoice.IsFinal, encounterChoice.NextEncounterDialogueId);
    }

    /// <summary>
    /// When callNextCustomer is true, ReadyToNextCustomer gets false, the same value the 'not
    /// interested' choice passes. Otherwise the encounter goes on with the dialogue of the given
    /// id.
    /// </summary>
    public void ExecuteActionAfterResolveEffect(bool callNextCustomer, int nextDialogueId) {
        if (callNextCustomer) {
            GetComponent<MainGameCanvas>().ReadyToNextCustomer(false);
        } else {
            EncounterSpeech(CurrentCustomer.Encounter.GetDialogue(nextDialogueId));
        }
    }

    //// Buttons methods ////

    // A brainwasher's charge talks the customer round
    private void BrainwashButton() {
        // Nothing in this class calls this method directly; CounterOfferSpeech passes its name to
        // a choice button as a string. The charge is consumed before the canvas is told to
        // brainwash.
        HideChoices();
        GameManager.Instance.Game.ConsumeBrainwashCharge();
        SoundManager.Instance.PlayBrainwashSound();
        GetComponent<MainGameCanvas>().ReadyToBrainwash();
    }

    //// Other methods ////

    private void Speech(string text) {
        // For encounters the balloon names the encounter's character; every other customer uses
        // AVATAR.
        baloonLabel.text = CurrentCustomer.Type.GetNameForBaloonLabel(
                CurrentCustomer.Type == CustomerType.ENCOUNTER ? CurrentCustomer.Encounter.Character : EncounterCharacter.AVATAR);
        speechText.text = text;
        // Every speech clears the choices, so SetChoice calls must follow Speech, never precede
        // it.
        HideChoices();
    }

    private void SetChoice(int index, string localizationKey, string methodName, object parameter = null, bool isSpecialChoice = false) {
        // The index must be within choiceButtons. The button is activated, then initialized with
        // the localized label.
        choiceButtons[index].gameObject.SetActive(true);
        choiceButtons[index].Initialize(LocalizationManager.Instance.GetTextByKey(localizationKey), methodName, parameter, isSpecialChoice);
    }

    private void HideChoices() {
        foreach (ChoiceButton choiceButton in choiceButtons) {
            choiceButton.gameObject.SetActive(false);
        }
    }

    // Speech keys are per customer type (e.g. speechFirstSeller)
    private string GetCustomerSpeech(string key) {
        // The type name is lower-cased and then capitalized, so a PAWNER with key speechWannaTrade
        // reads speechWannaTradePawner.
        return LocalizationManager.Instance.GetTextByKey(key + TextService.Capitalize(CurrentCustomer.Type.ToString().ToLower()));
    }

    private static string Price(long price) {
        return LocalizationManager.Instance.GetLocalizedStringForCurrency(price);
    }

    // Keys 1-4 press the dialogue's choices while the tablet and the windows are closed
    private void ChoiceKeyWatcher(int index, bool keyPressed) {
        // All five checks must pass. A hidden or disabled button, an open tablet or any open
        // window makes the key do nothing.
        if (keyPressed
                && choiceButtons[index].gameObject.activeSelf
                && choiceButtons[index].GetComponent<Button>().interactable
                && GetComponent<MainGameCanvas>().IsTabletClosed()
                && AllWindowsCanvas.Instance.AreAllWindowsClosed) {
            choiceButtons[index].ChoiceButtonPressed();
        }
    }
}
