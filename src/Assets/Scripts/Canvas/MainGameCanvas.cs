/*
 * Runs the shop-counter scene of a day. The public Ready methods fire triggers on this object's
 * Animator, and the methods grouped as animation events then run from the states those triggers
 * reach. Customer data comes from customerQueue.FirstCustomer. The Trade object holds the live
 * negotiation, which tradeDetails and counterOfferDisplay show. The Ready methods store the flags
 * goBackInQueue, tradeWasADeal and fakeItemRecoginzedByCustomer before firing a trigger, and the
 * method the next state runs reads them later, so the flag must be set before the trigger.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MainGameCanvas : MonoBehaviour {

    ///// SERIALIZED FIELDS /////

    [SerializeField]
    private MainGameDirector mainGameDirector = default;
    [SerializeField]
    private TabletCanvas tabletCanvas = default;
    [SerializeField]
    private ShopAsset shopAsset = default;
    [SerializeField]
    private CustomerQueue customerQueue = default;
    [SerializeField]
    private ItemAsset itemOnTheTable = default;
    [SerializeField]
    private Button letsSeeButton = default;
    [SerializeField]
    private TradeDetails tradeDetails = default;
    [SerializeField]
    private CounterOfferDisplay counterOfferDisplay = default;

    ///// FIELDS /////
    
    private bool goBackInQueue = false;
    /// <summary>
    /// Read by ReadyToEndTrade() and by EndTrade. It keeps its last value until a Ready method
    /// overwrites it, so calling ReadyToEndTrade() with no argument reports whatever was stored
    /// last.
    /// </summary>
    private bool tradeWasADeal = false;
    /// <summary>
    /// Set only by ReadyToEndTradeByCustomer and read by EndTradeByCustomer, which picks the
    /// fake-recognized speech when it is true.
    /// </summary>
    private bool fakeItemRecoginzedByCustomer = false;
    /// <summary>
    /// Created in InitializeTrade and replaced in FakeRecognizedByPlayer. DealButton,
    /// CounterOfferByCustomer and EndTrade all read it, so they depend on InitializeTrade having
    /// run for the current customer.
    /// </summary>
    private Trade trade = default;

    ///// PROPERTIES /////

    public Customer CurrentCustomer { get { return customerQueue.FirstCustomer; } }
    public bool TradeWasADeal { get { return tradeWasADeal; } }

    ///// METHODS /////

    private void Start() {
        InitializeShopAsset();
        InitializeItemsOnShelves();
    }

    private void OnEnable() {
        // Rebuilds the shelf display whenever the shop reports an inventory change while this
        // canvas is enabled.
        GameManager.Instance.Game.Shop.OnChangeInventory += new Shop.ChangeInventoryCallback(InitializeItemsOnShelves);
    }

    private void OnDisable() {
        // The new delegate compares equal to the one added in OnEnable because it has the same
        // target and method, so this removes that subscription.
        GameManager.Instance.Game.Shop.OnChangeInventory -= new Shop.ChangeInventoryCallback(InitializeItemsOnShelves);
    }

    //// Initialize methods ////

    public void InitializeShopAsset() {
        shopAsset.RenderShop();
        tradeDetails.SetHaggleBoardSprite();
    }

    public void InitializeItemsOnShelves() {
        shopAsset.RenderItemsOnShelves();
    }

    //// Ready to... methods ////

    public void ReadyToOpenShop() {
        GetComponent<Animator>().SetTrigger("Open");
    }

    public void ReadyToTalk() {
        GetComponent<Animator>().SetTrigger("CustomerTalk");
    }

    public void ReadyToNextCustomer(bool goBackInQueue) {
        // Speech is reset before the trigger so the next customer starts from a clean dialogue
        // state.
        GetComponent<DialogueManager>().ResetSpeech();
        // NextCustomer reads this once the NextPlease state runs it: true sends the customer back
        // through LaterCustomer, and false dismisses them.
        this.goBackInQueue = goBackInQueue;
        GetComponent<Animator>().SetTrigger("NextPlease");
    }

    public void ReadyToLetsSee() {
        GetComponent<Animator>().SetTrigger("ScanItem");
        itemOnTheTable.StopHighlightingItem();
    }

    public void ReadyToWhatUDo() {
        GetComponent<Animator>().SetTrigger("ScanExit");
    }

    public void ReadyToTrade() {
        GetComponent<Animator>().SetTrigger("LetsTrade");
    }

    public void ReadyToLastCall() {
        GetComponent<Animator>().SetTrigger("LastCall");
        counterOfferDisplay.StopHighlithingAllButDealNopeButtons();
    }

    public void ReadyToBrainwash() {
        GetComponent<Animator>().SetTrigger("Brainwash");
    }

    public void ReadyToEndTrade(bool wasTradeADeal) {
        // The field must be set before the overload below runs, because that overload reports the
        // field, not an argument, to Game.EndDeal.
        tradeWasADeal = wasTradeADeal;
        ReadyToEndTrade();
    }

    public void ReadyToEndTrade() {
        // Game.EndDeal is told the outcome before the EndTrade trigger, so the game state is
        // updated before EndTrade plays the sound and opens the window.
        GameManager.Instance.Game.EndDeal(tradeWasADeal);
        GetComponent<Animator>().SetTrigger("EndTrade");
        counterOfferDisplay.StopHighlithingAll();
    }

    private void ReadyToEndTradeByCustomer(bool wasTradeADeal, bool fakeItemRecognized = false) {
        // Unlike ReadyToEndTrade, this calls neither Game.EndDeal nor the end-trade window. It
        // only stores the outcome and lets the EndTradeByCustomer state deliver the closing
        // speech.
        tradeWasADeal = wasTradeADeal;
        fakeItemRecoginzedByCustomer = fakeItemRecognized;
        GetComponent<Animator>().SetTrigger("EndTradeByCustomer");
        counterOfferDisplay.StopHighlithingAll();
    }

    public void ReadyToEndDay() {
        GetComponent<Animator>().SetTrigger("NoMoreCustomers");
        mainGameDirector.GoToEndDay();
    }

    //// Animation Event methods ////

    private void InitializeCustomerQueue() {
        // IsGameLoaded is used up once. After loading a save, the shop-opening step is skipped a
        // single time and the flag is cleared, so the next call opens the shop normally.
        if (!mainGameDirector.IsGameLoaded) {
            GameManager.Instance.OpenShop();
        } else {
            mainGameDirector.IsGameLoaded = false;
        }
        customerQueue.Initialize();
    }

    private void ActivateFirstCustomer() {
        // The first switch makes sure the customer has an item to trade. The second switch below
        // decides what is shown on the table.
        switch (CurrentCustomer.Type) {
            case CustomerType.BUYER:
                // If previous customer was unable to choose an item to buy, a new one is chosen
                if (CurrentCustomer.HasInventoryItem == false
                        || GameManager.Instance.Game.Shop.HasInventoryItem(CurrentCustomer.InventoryItem.Id) == false
                        || CurrentCustomer.InventoryItem.Locked == true) {
                    // But before, need to check if there are still items on the shop
                    // to be bought by the customer
                    if (GameManager.Instance.Game.Shop.HasSellableItems() == false) {
                        // Returning here also skips enabling letsSeeButton and FirstSpeech, so a
                        // buyer with nothing to buy only hears the already-sold speech.
                        DisableItemOnTheTable();
                        GetComponent<DialogueManager>().AlreadySoldSpeech();
                        return;
                    }
                    CustomerGeneratorService.AssignNewItemForBuyerCustomer(
                            CurrentCustomer, 
                            GameManager.Instance.Game.Difficulty, 
                            GameManager.Instance.Game.Shop,
                            GameManager.Instance.Game.GetActiveEncounterEffectItemPriceModifier());
                }
                break;
            case CustomerType.SELLER:
            case CustomerType.PAWNER:
                // Sellers and pawners keep an item they already carry. Only an empty-handed one
                // gets a new item from the generator; encounters are left unchanged.
                if (CurrentCustomer.HasInventoryItem == false) {
                    CustomerGeneratorService.AssignNewItemForSellerAndPawnerCustomer(
                            CurrentCustomer, 
                            GameManager.Instance.Game.FameLevel, 
                            GameManager.Instance.Game.Difficulty, 
                            GameManager.Instance.Game.GetActualPlayerSkillValue(PlayerSkill.COMPETENCE),
                            GameManager.Instance.Game.GetActualPlayerSkillValue(PlayerSkill.INSIGHT),
                            false, 
                            GameManager.Instance.Game.GetActiveEncounterEffectItemPriceModifier(),
                            GameManager.Instance.Game.GetActiveEncounterEffectFakeItemModifier(),
                            null);
                }
                break;
            case CustomerType.ENCOUNTER:
                break;
        }
        // Enabled before the render switch. The ENCOUNTER case turns it off again through
        // DisableItemOnTheTable.
        letsSeeButton.interactable = true;
        switch (CurrentCustomer.Type) {
            case CustomerType.SELLER:
            case CustomerType.PAWNER:
                itemOnTheTable.Initialize(CurrentCustomer.InventoryItem.Item, true);
                break;
            case CustomerType.BUYER:
                // A buyer brings no item, so the table shows a money tier based on the customer's
                // estimated price.
                itemOnTheTable.RenderMoneyTier(CurrentCustomer.EstimatedPrice);
                break;
            case CustomerType.ENCOUNTER:
                DisableItemOnTheTable();
                break;
            default:
                Debug.LogError("MainGameCanvas - ActivateFirstCustomer - does not know what to do with customerType " + CurrentCustomer.Type);
                break;
        }
        GetComponent<DialogueManager>().FirstSpeech();
    }

    private void NextCustomer() {
        // The counter-offer display and the table are cleared before the queue moves, so the next
        // customer never sees the previous trade.
        counterOfferDisplay.CleanCounterOfferDisplay();
        DisableItemOnTheTable();
        if (goBackInQueue) {
            customerQueue.LaterCustomer();
        } else {
            customerQueue.DismissCustomer();
        }
    }

    private void LetsSee() {
        // Passing true as isLetsSee makes TabletCanvas call ReadyToWhatUDo when the tablet is
        // closed, which moves this Animator on from the scan.
        tabletCanvas.ScanItem(CurrentCustomer.InventoryItem, GetShowQuickEstimateButton(), true);
    }

    private bool GetShowQuickEstimateButton() {
        switch (CurrentCustomer.Type) {
            case CustomerType.SELLER:
            case CustomerType.PAWNER:
                // Only sellers and pawners can get the quick-estimate button, and only while layer
                // 0 is in the LetsSee or WhatUDo state. ENCOUNTER falls to default, which logs an
                // error and returns false.
                return GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("LetsSee")
                    || GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("WhatUDo");
            case CustomerType.BUYER:
                return false;
            default:
                Debug.LogError("MainGameCanvas - GetShowQuickEstimate - does not know what to do with customerType " + CurrentCustomer.Type);
                return false;
        }
    }

    private void WannaTrade() {
        GetComponent<DialogueManager>().WannaTradeSpeech(true);
    }

    private void InitializeTrade() {
        // The player's current CHARISMA value goes into the Trade. The customer's opening offer is
        // read from trade.CustomerOffer just after.
        trade = new Trade(CurrentCustomer, GameManager.Instance.Game.GetActualPlayerSkillValue(PlayerSkill.CHARISMA));
        tradeDetails.Initialize(CurrentCustomer.InventoryItem, trade.CustomerOffer);
        GetComponent<DialogueManager>().FirstTradeSpeech(trade.CustomerOffer);
        long offerMin, offerMax;
        switch (CurrentCustomer.Type) {
            case CustomerType.SELLER:
            case CustomerType.PAWNER:
                // Because the player pays a seller or pawner, the highest counter-offer is the
                // player's cash, rounded by Utils.GetPriceRoundedByIncrement.
                offerMax = Utils.GetPriceRoundedByIncrement(GameManager.Instance.Game.Cash, false);
                if (trade.CustomerOffer > -1) {
                    // The lowest offer is capped by cash. For example, with an offer of 500 and
                    // cash of 300, offerMin is 300. Mathf.Min works in float, and Convert.ToInt64
                    // turns the result back into a long.
                    offerMin = Convert.ToInt64(Mathf.Min(trade.CustomerOffer, GameManager.Instance.Game.Cash));
                } else {
                    // Just a shield in case the Trade does not evaluate the offer correctly (< 0)
                    offerMin = Convert.ToInt64(Mathf.Min(CurrentCustomer.InventoryItem.EstimatedPrice, GameManager.Instance.Game.Cash));
                }
                break;
            case CustomerType.BUYER:
                // Buyers get -1 as offerMax. Their offerMin falls back from the customer's offer,
                // to the item's estimated price if positive, to what the shop paid.
                offerMax = -1;
                if (trade.CustomerOffer > -1) {
                    offerMin = trade.CustomerOffer;
                } else if (CurrentCustomer.InventoryItem.EstimatedPrice > 0) {
                    // Just a shield in case the Trade does not evaluate the offer correctly (< 0)
                    offerMin = CurrentCustomer.InventoryItem.EstimatedPrice;
                } else {
                    // Last shield... very last one
                    offerMin = CurrentCustomer.InventoryItem.Paid;
                }
                break;
            default:
                Debug.LogError("MainGameCanvas - InitializeTrade does not know what to do with customerType " + CurrentCustomer.Type);
                offerMax = -1;
                offerMin = -1;
                break;
        }
        // The customer type is passed along with the bounds, so the display can treat a -1
        // offerMax according to the type.
        counterOfferDisplay.Inizialize(CurrentCustomer.Type, offerMin, offerMax);
    }

    private void EndTrade() {
        // A failed trade plays the failure sound and dismisses the customer through
        // ReadyToNextCustomer(false), not back into the queue.
        if (!tradeWasADeal) {
            SoundManager.Instance.PlayEndTradeFailureSound();
            ReadyToNextCustomer(false);
        } else {
            switch (CurrentCustomer.Type) {
                case CustomerType.SELLER:
                case CustomerType.PAWNER:
                    // When the item had been marked as fake, buying or pawning it changes
                    // reputation before the purchase is booked.
                    if (CurrentCustomer.InventoryItem.IdentifiedAsFake) {
                        GameManager.Instance.Game.Player.ChangeReputation(ReputationLevelMethods.REP_CHANGE_BUY_FAKE_RECOGNIZED);
                    }
                    if (CurrentCustomer.Type == CustomerType.PAWNER) {
                        // A pawn records both the price paid and the customer's estimated price. A
                        // plain purchase passes only the agreed offer to Game.Buy.
                        GameManager.Instance.Game.PawnStarted(
                                CurrentCustomer.InventoryItem, 
                                trade.CustomerOffer, 
                                CurrentCustomer.EstimatedPrice);
                    } else {
                        GameManager.Instance.Game.Buy(CurrentCustomer.InventoryItem, trade.CustomerOffer);
                    }
                    break;
                case CustomerType.BUYER:
                    if (CurrentCustomer.InventoryItem.Item.Fake) {
                        // Selling a fake changes reputation in both cases. The constant used
                        // depends on whether the item had been marked as fake.
                        GameManager.Instance.Game.Player.ChangeReputation(CurrentCustomer.InventoryItem.IdentifiedAsFake ? ReputationLevelMethods.REP_CHANGE_SELL_FAKE_NOT_RECOGNIZED_BY_CUSTOMER : ReputationLevelMethods.REP_CHANGE_SELL_FAKE_NOT_RECOGNIZED);
                    }
                    GameManager.Instance.Game.Sell(CurrentCustomer.InventoryItem, trade.CustomerOffer);
                    break;
                default:
                    Debug.LogError("MainGameCanvas - EndTrade does not know what to do with customerType " + CurrentCustomer.Type);
                    break;
            }
            SoundManager.Instance.PlayEndTradeSuccessSound();
            // This canvas and the agreed price go to the end-trade window. Moving on to the next
            // customer is left to that window.
            AllWindowsCanvas.Instance.ShowEndTradeWindow(this, CurrentCustomer, trade.CustomerOffer);
        }
    }

    private void EndTradeByCustomer() {
        if (!fakeItemRecoginzedByCustomer) {
            GetComponent<DialogueManager>().JustBeforeEndTradeByCustomerSpeech();
        } else {
            // If the customer spots a fake, the item is marked as identified so the rest of the
            // trade treats it as a known fake.
            if (!CurrentCustomer.InventoryItem.IdentifiedAsFake) {
                CurrentCustomer.InventoryItem.IdentifiedAsFake = true;
            }
            GetComponent<DialogueManager>().ItemRecognizedAsFakeSpeech();
        }
    }

    //// Read actions methods ////

    public void ScanItem() {
        tabletCanvas.ScanItem(CurrentCustomer.InventoryItem, GetShowQuickEstimateButton(), false);
    }

    public void ScanCustomer() {
        tabletCanvas.ScanCustomer(CurrentCustomer);
    }

    //// Buttons methods ////

    public void NoDealButton() {
        SoundManager.Instance.PlayShopTableButtonSound(GameManager.Instance.Game.Shop.BaseShop.District);
        ReadyToEndTrade(false);
    }

    public void DealButton() {
        SoundManager.Instance.PlayShopTableButtonSound(GameManager.Instance.Game.Shop.BaseShop.District);
        // The cash check applies only to sellers and pawners, where the player is the one paying.
        // Buyers skip to the offer comparison.
        switch (CurrentCustomer.Type) {
            case CustomerType.SELLER:
            case CustomerType.PAWNER:
                // Could happen that when the trade is accepted, the player has no money
                if (GameManager.Instance.Game.Cash < counterOfferDisplay.CounterOffer) {
                    AllWindowsCanvas.Instance.ShowGenericWindow(
                            TextService.ColoredText(TextService.RED_TEXT_COLOR, TextService.Warning()),
                            TextService.InsufficientSomething(TextService.Cash()),
                            false);
                    return;
                }
                break;
        }
        // Matching the customer's own offer closes the deal at once through ReadyToEndTrade(true),
        // without asking the Trade.
        if (counterOfferDisplay.CounterOffer == trade.CustomerOffer) {
            ReadyToEndTrade(true);
        } else {
            tradeDetails.UpdateCurrentOffer(counterOfferDisplay.CounterOffer);
            // Any other value is evaluated by the Trade, and its flags are checked in the order
            // Deal, IdentifiedAsFake, NoDeal. The first flag that is set decides the outcome, and
            // if none is set the customer answers with a counter-offer.
            trade.CounterOffer(counterOfferDisplay.CounterOffer);
            if (trade.Deal) {
                ReadyToEndTradeByCustomer(true);
            } else if (trade.IdentifiedAsFake) {
                ReadyToEndTradeByCustomer(false, true);
            } else if (trade.NoDeal) {
                ReadyToEndTradeByCustomer(false);
            } else {
                // On a last call the deal and no-deal buttons stay highlighted, and the customer
                // still makes one more counter-offer below.
                if (trade.LastCall) {
                    ReadyToLastCall();
                }
                CounterOfferByCustomer();
            }
        }
    }

    private void CounterOfferByCustomer() {
        GetComponent<DialogueManager>().CounterOfferSpeech(
                trade.CustomerOffer, counterOfferDisplay.CounterOffer, trade.WtfAreUKiddingMe, trade.LastCall);
        // The board shows the customer's new offer, replacing the player's value set in
        // DealButton.
        tradeDetails.UpdateCurrentOffer(trade.CustomerOffer);
        if (trade.LastCall) {
            // On the last call the player's input is set to the customer's final offer, so
            // pressing the deal button then matches it and closes the trade.
            counterOfferDisplay.SetOfferValue(trade.CustomerOffer);
        }
    }

    public void FakeRecognizedByPlayer() {
        // The discounted estimate must be stored before the Trade is rebuilt, so the new
        // negotiation starts from the fake price. Any earlier counter-offer progress is dropped
        // with the old Trade.
        CurrentCustomer.EstimatedPrice = Trade.GetFakeDiscountedPrice(CurrentCustomer.EstimatedPrice);
        trade = new Trade(CurrentCustomer, GameManager.Instance.Game.GetActualPlayerSkillValue(PlayerSkill.CHARISMA));
        GetComponent<DialogueManager>().ItsAFakeButLetsDealAnywaySpeech();
    }

    //// Other methods ////

    private void DisableItemOnTheTable() {
        letsSeeButton.interactable = false;
        itemOnTheTable.Invisibilize();
    }

    public bool IsTabletClosed() {
        // True while layer 0 of the tablet's Animator is in the TabletHidden state.
        return tabletCanvas.isTabletOpened == false;
    }
}
