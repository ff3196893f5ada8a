/*
 * Holds every popup window in one persistent canvas and switches between them with Animator
 * triggers. The first instance keeps itself across scene loads and destroys any later duplicate.
 * On each new scene it points the canvas at a camera found in that scene. Each Show method fires
 * the trigger named after its window and then initializes that window, often passing the caller. A
 * coroutine turns the close and options keys into closing the last closable window found, or
 * opening the options window when the Animator is in its "AllHidden" state.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

// Tutti i canvas delle finestre/modali

public class AllWindowsCanvas : MonoBehaviour
{
    // SINGLETON
    private static AllWindowsCanvas instance;

    // FINESTRE
    [SerializeField] private GenericWindow genericWindow;

    [SerializeField] private BuyNewShopWindow buyNewShopWindow;

    [SerializeField] private BeginTaskWindow beginTaskWindow;

    [SerializeField] private TrashItemWindow trashItemWindow;

    [SerializeField] private IncrementSkillWindow incrementSkillWindow;

    [SerializeField] private EmployeeWindow employeeWindow;

    [SerializeField] private EndTradeWindow endTradeWindow;

    [SerializeField] private HireEmployeeAdWindow hireEmployeeAdWindow;

    [SerializeField] private AuctionAdWindow auctionAdWindow;

    [SerializeField] private AuctionSellFakeItemWindow auctionSellFakeItemWindow;

    [SerializeField] private EndAuctionWindow endAuctionWindow;

    [SerializeField] private StartDayWindow startDayWindow;

    [SerializeField] private QuitGameWindow quitGameWindow;

    [SerializeField] private StartNewGameWindow startNewGameWindow;

    [SerializeField] private OptionsWindow optionsWindow;

    [SerializeField] private ResolveEffectWindow resolveEffectWindow;

    void Awake()
    {
        // A copy that comes in with a later scene destroys itself and returns before subscribing
        // to sceneLoaded, so the handler is registered only once.
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
            return;
        }

        // Because the object lives on across scenes, its canvas camera from the old scene would no
        // longer be valid; OnSceneLoaded assigns a camera from the newly loaded scene.
        DontDestroyOnLoad(this.gameObject);
        instance = this;

        // Ogni volta che viene caricata una scena setto il mainCamera
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        // FindObjectOfType returns one active camera, so a scene with several cameras gets
        // whichever one is found.
        GetComponent<Canvas>().worldCamera = FindObjectOfType<Camera>();
    }

    void OnDestroy()
    {
        StopCoroutine(CloseButtonWatcher());

        // Unsubscribing stops the static sceneLoaded event from calling into a destroyed object.
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    /// <summary>
    /// Null until the first instance has run Awake.
    /// </summary>
    public static AllWindowsCanvas Instance
    {
        get
        {
            return instance;
        }
    }

    void Start()
    {
        StartCoroutine(CloseButtonWatcher());
    }

    // Monitora i tasti di chiusura finestra e delle opzioni
    IEnumerator CloseButtonWatcher()
    {
        // The loop never ends, so at most one window closes, or the options window opens, each
        // time it wakes up.
        while (true)
        {
            // Attende la pressione del tasto
            yield return new WaitUntil(() => ControlsService.GetCloseWindowKeyPressed() || ControlsService.GetOptionsKeyPressed());

            // Recupera le finestre chiudibili aperte
            GameObject[] windows = GameObject.FindGameObjectsWithTag("Closable");

            // Se ci sono finestre aperte 
            if (windows.Length > 0)
            {
                // Chiude l'ultima finestra aperta mandando "CloseByKey" alla finestra e a tutti i figli
                windows[windows.Length - 1].BroadcastMessage("CloseByKey");
            }
            // Se non ci sono finestre aperte controlla anche l'options key
            else if (AreAllWindowsClosed && ControlsService.GetOptionsKeyPressed())
            {
                ShowOptionsWindow();
            }

            // Waiting one frame before checking again means a single key press is handled only
            // once.
            yield return null;
        }
    }

    // ANIMATOR
    // Cambiamento di trigger dell'animator (l'Animator che controlla questo canvas)
    private void StateChange(string triggerName)
    {
        GetComponent<Animator>().SetTrigger(triggerName);
    }

    // GENERICHE
    // Chiude la finestra aperta se diversa da "AllHidden" (serve per le Modali e per le window)
    public void CloseButton()
    {
        // Only the trigger is fired; the Animator decides which window leaves and whether it
        // returns to "AllHidden".
        StateChange("WindowClose");
    }

    // Descrive eventi statici e non utili
    public void ShowGenericWindow(string title, string description, bool playPopupSound = false)
    {
        StateChange("GenericWindow");

        genericWindow.InitializeOkWindow(title, description, "CloseButton", true);

        if (playPopupSound)
        {
            SoundManager.Instance.PlayPopupSound();
        }
    }

    public void ShowBuyNewShopWindow(TabletShopSection caller, BaseShop baseShop)
    {
        StateChange("BuyNewShopWindow");
        buyNewShopWindow.Initialize(caller, baseShop);
    }

    public void ShowBeginTaskWindow(InfoPanelInventory caller, InventoryItemTask task)
    {
        StateChange("BeginTaskWindow");
        beginTaskWindow.Initialize(caller, task);
    }

    public void ShowTrashItemWindow(InfoPanelInventory caller, string inventoryItemID)
    {
        StateChange("TrashItemWindow");
        trashItemWindow.Initialize(caller, inventoryItemID);
    }

    public void ShowSkillIncrementWindow(TabletPlayerSection caller, PlayerSkill skill, int incrementCost)
    {
        StateChange("SkillIncrementWindow");
        incrementSkillWindow.Initialize(caller, skill, incrementCost);
    }

    public void ShowEmployeeWindow(TabletEmployeesSection caller, Employee employee, bool isTaskRunning)
    {
        StateChange("EmployeeWindow");
        employeeWindow.Initialize(caller, employee, isTaskRunning);
    }

    // Finestra di riepilogo del valore dell'item venduto al compratore
    public void ShowEndTradeWindow(MainGameCanvas caller, Customer customer, long offer)
    {
        StateChange("EndTradeWindow");
        endTradeWindow.Initialize(caller, customer, offer);
    }

    public void ShowHireEmployeeAdWindow(NewspaperAd caller, Employee employee)
    {
        StateChange("HireEmployeeAdWindow");
        hireEmployeeAdWindow.Initialize(caller, employee);
    }

    public void ShowAuctionAdWindow(NewspaperAd caller, AuctionEvent auctionEvent)
    {
        StateChange("AuctionAdWindow");
        auctionAdWindow.Initialize(caller, auctionEvent);
    }

    public void ShowAuctionSellFakeItemWindow(AuctionSell caller, int reputationChange)
    {
        StateChange("AuctionSellFakeItemWindow");
        auctionSellFakeItemWindow.Initialize(caller, reputationChange);
    }

    /// <summary>
    /// The win and interrupt cases share one trigger and window; the bool passed to it separates
    /// them, and an interrupt sends an empty winner name and a price of zero.
    /// </summary>
    public void ShowEndAuctionWindow(Auction caller, string winnerName, long pricePaid)
    {
        StateChange("EndAuctionWindow");
        endAuctionWindow.Initialize(caller, true, winnerName, pricePaid);
    }

    public void ShowAuctionInterruptedWindow(Auction caller)
    {
        StateChange("EndAuctionWindow");
        endAuctionWindow.Initialize(caller, false, "", 0L);
    }

    public void ShowStartDayWindow(StartDayCanvas caller, string title, string description)
    {
        StateChange("StartDayWindow");
        startDayWindow.Initialize(caller, title, description);
    }

    public void ShowQuitWindow()
    {
        StateChange("QuitWindow");
        quitGameWindow.Initialize();
    }

    public void ShowStartNewGameWindow()
    {
        StateChange("StartNewGameWindow");
        startNewGameWindow.Initialize();
    }

    public void ShowOptionsWindow()
    {
        StateChange("OptionsWindow");
        optionsWindow.Initialize();
    }

    public void ShowResolveEffectWindow(DialogueManager caller, string description, bool callNextCustomer, int nextDialogueId = -1)
    {
        StateChange("ResolveEffectWindow");
        resolveEffectWindow.Initialize(caller, description, callNextCustomer, nextDialogueId);
    }

    /// <summary>
    /// This window is only animated in; it has no window field and no Initialize call.
    /// </summary>
    public void ShowGDPRWindow()
    {
        StateChange("GDPRWindow");
    }

    public bool AreAllWindowsClosed
    {
        get
        {
            // Only layer 0 is checked. During a transition the current state is still the one
            // being left, so right after a Show trigger this can still report true until the
            // Animator has moved on.
            return GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("AllHidden");
        }
    }
}
