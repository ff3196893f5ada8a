/*
 * Drives the player's tablet through the triggers of its own Animator. Section methods fire a
 * "go..." trigger and initialize the matching section component, and the scan methods also open
 * the tablet first. The Animator's current state is the shared state: it decides whether the
 * tablet counts as open and whether the key goes back or closes. A coroutine started in Start
 * waits for the tablet key and opens the main menu. Closing during a let's-see scan tells
 * MainGameCanvas to move on, and closing during the end-day phase goes through a fade into
 * EndDayCanvas.
 */
using System.Collections;
using UnityEngine;
using Localization;

public class TabletCanvas : MonoBehaviour {
    
    ///// SERIALIZE FIELDS /////

    [SerializeField]
    private MainGameCanvas mainGameCanvas = default;
    [SerializeField]
    private EndDayCanvas endDayCanvas = default;

    [SerializeField]
    private TabletSectionSelection sectionSelection = default;
    [SerializeField]
    private TabletPlayerSection playerSection = default;
    [SerializeField]
    private TabletEmployeesSection employeesSection = default;
    [SerializeField]
    private TabletShopSection shopSection = default;
    [SerializeField]
    private TabletItemsSection itemsSection = default;
    [SerializeField]
    private TabletScanItem scanItem = default;
    [SerializeField]
    private TabletScanCustomer scanCustomer = default;
    [SerializeField]
    private TabletStatisticsSection statsSection = default;

    /// <summary>
    /// Set by ScanItem and cleared by CloseTablet after it has notified MainGameCanvas, so the
    /// notification happens once per let's-see scan.
    /// </summary>
    private bool isLetsSee = false;

    ///// FIELDS /////

    public bool isTabletOpened { get { 
        // Any layer-0 state other than TabletHidden counts as open, including states the tablet is
        // still animating into.
        return GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("TabletHidden") == false; } }

    ///// METHODS /////

    private void Start() {
        StartCoroutine(TabletButtonWatcher());
    }

    private void OnDestroy() {
        StopCoroutine(TabletButtonWatcher());
    }

    //// Ready to... methods ////
    
    public void StateChange(string triggerName) {
        GetComponent<Animator>().SetTrigger(triggerName);
    }

    //// Animation Event methods ////

    private void OpenTablet() {
        StateChange("OpenTablet");
        SoundManager.Instance.PlayMoveTabletSound();
    }

    //// Ready to... and Animation Event methods ////

    public void OpenMainMenu() {
        // Both triggers are set in the same frame: first the tablet opens, then it moves to the
        // main menu.
        OpenTablet();
        StateChange("goMainMenu");
    }

    //// Buttons methods ////

    public void BackButton() {
        StateChange("goBack");
        SoundManager.Instance.PlayTabletBackButtonSound();
    }

    //// Initialize methods ////

    public void InitializeSectionSelection() {
        sectionSelection.Initialize();
    }

    public void InitializePlayerSection() {
        playerSection.Initialize();
    }

    public void InitializeEmpolyeesSection() {
        employeesSection.Initialize(null);
    }

    public void InitializeShopSection() {
        shopSection.Initialize();
    }

    //// Animation Event and Ready to... methods ////

    public void InitializeItemsSection() {
        StateChange("goItems");
        itemsSection.Initialize(false);
    }

    public void InitializeStatisticsSection() {
        statsSection.Initialize();
    }

    // Can be called at the end of day
    public void InitializeScanItemFromInventory(InventoryItem itemToScan) {
        StateChange("goScanItem");
        // This scan is opened without OpenTablet and passes false for the quick estimate, unlike
        // ScanItem.
        scanItem.Initialize(itemToScan, false, false, true);
    }
    
    //// Ready to... methods (ALL of them!) ////

    public void ScanItem(InventoryItem itemToScan, bool showQuickEstimate, bool isLetsSee = false, bool showDetails = true) {
        this.isLetsSee = isLetsSee;
        OpenTablet();
        StateChange("goScanItem");
        scanItem.Initialize(itemToScan, true, showQuickEstimate, showDetails);
    }

    public void ScanCustomer(Customer customerToScan) {
        OpenTablet();
        StateChange("goScanCustomer");
        scanCustomer.Initialize(customerToScan);
    }

    public void ChooseItemForAuction() {
        OpenTablet();
        StateChange("goChooseItemForAuction");
        itemsSection.Initialize(true);
    }

    public void EndDay() {
        OpenTablet();
        StateChange("goEndDayStatistics");
        statsSection.Initialize();
    }

    //// Other methods ////

    public void ShopUpgraded() {
        mainGameCanvas.InitializeShopAsset();
    }

    public bool IsItemTrashable(InventoryItem inventoryItem) {
        // An item may be trashed unless the current customer is holding this exact item, compared
        // by Id. It is also allowed when there is no customer or the customer holds no item.
        return mainGameCanvas.CurrentCustomer == null 
                || !mainGameCanvas.CurrentCustomer.HasInventoryItem
                || mainGameCanvas.CurrentCustomer.InventoryItem.Id != inventoryItem.Id;
    }

    public void InventoryChanged() {
        mainGameCanvas.InitializeItemsOnShelves();
    }

    public void CloseTablet() {
        // At the end of the day, closing fades out first, and ExecuteAfterFade then finishes the
        // closing.
        if (GameManager.Instance.Game.GamePhase == GamePhase.EndDay) {
            FaderCanvas.Instance.Fade(gameObject);
        } else {
            if (isLetsSee) {
                // Ends a let's-see scan by moving the main canvas Animator on to its WhatUDo step.
                mainGameCanvas.ReadyToWhatUDo();
                isLetsSee = false;
            }
            StateChange("CloseTablet");
            SoundManager.Instance.PlayMoveTabletSound();
        }
    }

    private void ExecuteAfterFade() {
        // Resources.UnloadUnusedAssets frees loaded assets that are no longer referenced before
        // the end-day sequence continues.
        Resources.UnloadUnusedAssets();
        StateChange("CloseTablet");
        endDayCanvas.ReadyToFinishEndDay();
    }

    public void OptionsButton() {
        AllWindowsCanvas.Instance.ShowOptionsWindow();
    }

    public void CloseTabletByKey() {
        if (IsBackButtonAvailable()) {
            BackButton();
        } else {
            CloseTablet();
        }
    }

    private bool IsBackButtonAvailable() {
        Animator anim = GetComponent<Animator>();
        // In these states Back is not offered, so the key closes the tablet. In every other state
        // it acts as Back.
        if (anim.GetCurrentAnimatorStateInfo(0).IsName("ScanCustomer")
                || anim.GetCurrentAnimatorStateInfo(0).IsName("ScanItem")
                || anim.GetCurrentAnimatorStateInfo(0).IsName("EndDayStatistics")
                || anim.GetCurrentAnimatorStateInfo(0).IsName("MainMenu")
                || anim.GetCurrentAnimatorStateInfo(0).IsName("ChooseItemForAuction")) {
            return false;
        }
        return true;
    }

    private IEnumerator TabletButtonWatcher() {
        while (true) {
            // Checked every frame. After opening the menu, the loop waits one more frame before it
            // starts checking again.
            yield return new WaitUntil(() => ControlsService.GetTabletKeyPressed() && IsTabletButtonUsable());
            OpenMainMenu();
            yield return null;
        }
    }

    private bool IsTabletButtonUsable() {
        // The key works only while child index 1 is active with its Image enabled and no window is
        // open. Transform.GetChild throws if there are fewer than two children.
        return transform.GetChild(1).gameObject.activeSelf
                && transform.GetChild(1).GetComponent<UnityEngine.UI.Image>().enabled
                && AllWindowsCanvas.Instance.AreAllWindowsClosed;
    }
}
