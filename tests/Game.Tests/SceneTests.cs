/*
 * Runs the main game's scene scripts end to end: the start of a new day, the customer queue
 * through a day, an encounter with its choices and effects, a seller's trade with a fake and a
 * brainwash, a generic window's button and the options' resolution buttons. The constructor
 * prepares a game and loads it into GameManager. Build creates the scripts under an inactive root,
 * fills their serialized fields by reflection through Add and Script, and activates the root only
 * once all fields are set. Animation events are raised with SendMessage, and the assertions read
 * an object's Animator's last trigger, SoundManager's last one-shot clip and private texts through
 * reflection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Localization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The main game's scene parts (MainGameDirector, CustomerQueue, DialogueManager, ChoiceButton) driven through
// the game's canvases and windows, on a scene wired here as the editor would; the animation events the
// Animator would raise are sent by name.
[Collection("Engine")]
public class SceneTests : IDisposable
{
	/// <summary>
	/// DeclaredOnly is used because Script walks the base types itself: a base type's private
	/// fields are only returned when that base type is asked, and without the flag its public
	/// fields would come back a second time from the derived type.
	/// </summary>
	private const BindingFlags FIELDS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

	private readonly string folder = Path.Combine(Path.GetTempPath(), "SceneTests-" + Guid.NewGuid().ToString("N"));
	private readonly string previousDirectory = Directory.GetCurrentDirectory();
	private readonly string previousPersistentPath = Application.persistentDataPath;
	/// <summary>
	/// The root of every object the tests create; destroying it in Dispose removes them all.
	/// </summary>
	private readonly GameObject scene = new GameObject("Scene");
	/// <summary>
	/// Holds one shared component per script type; components created as fresh are never stored
	/// here.
	/// </summary>
	private readonly Dictionary<Type, Component> scripts = new Dictionary<Type, Component>();
	private readonly Game game;

	private static string Src([CallerFilePath] string path = "") => Path.GetFullPath(Path.Combine(Path.GetDirectoryName(path), "..", "..", "src"));

	// src is the project root (strings file); the options go to a folder of this test; the persistent objects left
	// by other tests go, so that the scene's own are the instances
	public SceneTests()
	{
		Directory.CreateDirectory(folder);
		Directory.SetCurrentDirectory(Src());
		Application.persistentDataPath = folder;
		// The fixed seed makes the random draws the scene makes repeat from run to run.
		UnityEngine.Random.InitState(7);
		foreach (MonoBehaviour old in Object.FindObjectsOfType<MonoBehaviour>().Where(b => b is LocalizationManager || b is SoundManager || b is AllWindowsCanvas))
		{
			Object.Destroy(old.gameObject);
		}
		// In Unity a component on an inactive object gets no Awake or Start until the object is
		// activated, which Build does only after every field is set.
		scene.SetActive(false);
		BaseShop baseShop = new BaseShop { Id = 1, InventorySlots = 10, EmployeeSlots = 3, CustomerSlots = 5, District = District.SUBURB, WeeklyCost = 100 };
		game = new Game(new Player("Tester", 0, 0, 0, 0, 50, 1), new Shop(baseShop), DifficultyLevel.NORMAL);
		// The scene scripts work on this same game object, so the tests read its cash, phase and
		// customers directly.
		GameManager.Instance.LoadGame(game);
	}

	public void Dispose()
	{
		Object.Destroy(scene);
		Application.persistentDataPath = previousPersistentPath;
		Directory.SetCurrentDirectory(previousDirectory);
		Directory.Delete(folder, true);
	}

	#region SCENE

	// Every serialized field gets an object of its type under the object holding it: one per script type (the
	// scene's canvases point at each other), one each for engine components, array elements and plain UI objects
	// (an Image and a Button); clips are named
	private Component Add(Type type, GameObject parent, bool fresh = false)
	{
		// Reuses the stored component of that type unless a separate new one is asked for.
		if (!fresh && scripts.TryGetValue(type, out Component existing))
		{
			return existing;
		}
		GameObject gameObject = new GameObject(type.Name);
		// Parenting under the holder keeps everything inside the root, where
		// GetComponentsInChildren in Build finds it.
		gameObject.transform.SetParent(parent.transform);
		return Script(type, gameObject, fresh);
	}

	private Component Script(Type type, GameObject gameObject, bool fresh = true)
	{
		// Engine and library types such as Button or TextMeshProUGUI are added bare; only the
		// game's own scripts get the extra components and field wiring.
		if (type.Assembly != typeof(Game).Assembly)
		{
			return gameObject.AddComponent(type);
		}
		// Every game script's object gets an Animator and an AudioSource, which State and
		// LastSound read; the Button is added only when the object does not already have one, as
		// the children made for GameObject fields do.
		gameObject.AddComponent<Animator>();
		gameObject.AddComponent<AudioSource>();
		if (gameObject.GetComponent<Button>() == null)
		{
			gameObject.AddComponent<Button>();
		}
		Component script = gameObject.AddComponent(type);
		if (!fresh)
		{
			// The script is stored before its fields are walked, so a field whose type is still
			// being built, such as two canvases pointing at each other, gets this instance from
			// the cache instead of recursing without end.
			scripts[type] = script;
		}
		// The walk stops at MonoBehaviour, so only fields declared by the game's own classes are
		// filled.
		for (Type t = type; t != typeof(MonoBehaviour); t = t.BaseType)
		{
			// Unity serializes public fields and those marked SerializeField, so these are the
			// fields the editor would fill.
			foreach (FieldInfo field in t.GetFields(FIELDS).Where(f => f.IsPublic || f.IsDefined(typeof(SerializeField))))
			{
				Type fieldType = field.FieldType;
				if (fieldType.IsArray && typeof(Component).IsAssignableFrom(fieldType.GetElementType()))
				{
					// Each array gets four fresh elements, e.g. four distinct choice buttons for
					// DialogueManager, which is enough for the trade test's fourth choice at index
					// 3.
					Array array = Array.CreateInstance(fieldType.GetElementType(), 4);
					for (int i = 0; i < array.Length; i++)
					{
						array.SetValue(Add(fieldType.GetElementType(), gameObject, true), i);
					}
					field.SetValue(script, array);
				}
				else if (fieldType == typeof(GameObject) || fieldType == typeof(Transform))
				{
					// The child is named after the field and carries an Image and a Button, so a
					// script can fetch either from it; Build later adds ChoiceButtons to the
					// button1 and button2 children.
					GameObject child = new GameObject(field.Name, typeof(Image), typeof(Button));
					child.transform.SetParent(gameObject.transform);
					field.SetValue(script, fieldType == typeof(Transform) ? (object)child.transform : child);
				}
				else if (typeof(Component).IsAssignableFrom(fieldType) && !fieldType.IsAbstract)
				{
					// A component field gets the shared instance of its type, so every script
					// referring to TabletCanvas, for example, sees the same one.
					field.SetValue(script, Add(fieldType, gameObject));
				}
				else if (fieldType == typeof(AudioClip))
				{
					// The clip is named after its field, which is how LastSound reports names such
					// as "customerEnterSound".
					field.SetValue(script, new AudioClip { name = field.Name });
				}
			}
		}
		return script;
	}

	/// <summary>
	/// Works only for types stored in the cache, and throws otherwise, e.g. for the DialogueManager
	/// added by Build.
	/// </summary>
	private T Get<T>() where T : Component => (T)scripts[typeof(T)];

	// The main game scene with the windows, started
	private MainGameCanvas Build()
	{
		// Created first, so these become the stored instances that later fields of MainGameCanvas
		// and the windows point to.
		Add(typeof(SoundManager), scene);
		Add(typeof(AllWindowsCanvas), scene);
		MainGameCanvas canvas = (MainGameCanvas)Add(typeof(MainGameCanvas), scene);
		// Added straight onto the canvas's object and not stored, so the helpers reach
		// DialogueManager through MainGameCanvas.GetComponent.
		Script(typeof(DialogueManager), canvas.gameObject);
		// A separate GenericWindow under ResolveEffectWindow's object, which PressOk and
		// Description find through GetComponentInChildren.
		Add(typeof(GenericWindow), Get<ResolveEffectWindow>().gameObject, true);
		foreach (GenericWindow window in scene.GetComponentsInChildren<GenericWindow>(true))
		{
			// The true argument of GetComponentsInChildren includes inactive windows, and each
			// window's two button objects get a ChoiceButton.
			Script(typeof(ChoiceButton), (GameObject)typeof(GenericWindow).GetField("button1", FIELDS).GetValue(window));
			Script(typeof(ChoiceButton), (GameObject)typeof(GenericWindow).GetField("button2", FIELDS).GetValue(window));
		}
		scene.SetActive(true);
		Engine.Tick();
		// Playing the hidden states makes State report "AllHidden" for the windows canvas until a
		// window opens, as the encounter test checks.
		Get<TabletCanvas>().GetComponent<Animator>().Play("TabletHidden");
		Get<AllWindowsCanvas>().GetComponent<Animator>().Play("AllHidden");
		return canvas;
	}

	// A game continued in the shop, opened until its first customer is in
	private MainGameCanvas OpenShop(params Customer[] customers)
	{
		// The private customer list is replaced by reflection, so game.Customers holds exactly
		// these, in this order.
		typeof(Game).GetField("customers", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(game, customers.ToList());
		// The phase is set before Build, so the director continues the day; with a new game, the
		// first test shows the newspaper being shown instead.
		game.GamePhase = GamePhase.MainGame;
		MainGameCanvas canvas = Build();
		// Raises the event that would come from the shop's opening animation.
		canvas.SendMessage("InitializeCustomerQueue");
		return canvas;
	}

	private static string State(Component component) => component.GetComponent<Animator>().lastTrigger;

	private string LastSound() => Get<SoundManager>().GetComponent<AudioSource>().lastOneShot.name;

	/// <summary>
	/// The choice buttons are read from DialogueManager's private array, which Script filled with
	/// four buttons.
	/// </summary>
	private ChoiceButton[] ChoiceButtons => (ChoiceButton[])typeof(DialogueManager).GetField("choiceButtons", FIELDS).GetValue(Get<MainGameCanvas>().GetComponent<DialogueManager>());

	/// <summary>
	/// Only active buttons count as offered choices, returned in button order.
	/// </summary>
	private string[] Choices() => ChoiceButtons.Where(b => b.gameObject.activeSelf).Select(Label).ToArray();

	private static string Label(Component button) => button.GetComponentInChildren<TextMeshProUGUI>().text;

	private string Speech() => ((TextMeshProUGUI)typeof(DialogueManager).GetField("speechText", FIELDS).GetValue(Get<MainGameCanvas>().GetComponent<DialogueManager>())).text;

	private static string Text(string key) => LocalizationManager.Instance.GetTextByKey(key);

	private static string Money(long amount) => LocalizationManager.Instance.GetLocalizedStringForCurrency(amount);

	private static string Description(Component window) => ((TextMeshProUGUI)typeof(GenericWindow).GetField("description", FIELDS).GetValue(window.GetComponentInChildren<GenericWindow>())).text;

	// The OK of the window's GenericWindow, clicked
	private static void PressOk(Component window) => window.GetComponentInChildren<ChoiceButton>().ChoiceButtonPressed();

	private static Customer NewCustomer(CustomerType type)
	{
		BaseItem baseItem = new BaseItem { Id = 1, Price = 1000, Rarity = Rarity.COMMON, YearMin = 1900, YearMax = 1999, Category = ItemCategory.HOME };
		Customer customer = new Customer { Type = type, Generality = new Generality { Name = "Ada", Surname = "Byron", Gender = Gender.F }, BodyId = 1, DressId = 1, FaceId = 1, HairId = 1 };
		customer.InventoryItem = new InventoryItem(new Item { BaseItem = baseItem, ItemCondition = ItemCondition.GOOD, ProductionYear = 1999, ForcedPrice = 1000 });
		CustomerGeneratorService.AssignEstimatedPriceOnCustomer(customer, DifficultyLevel.NORMAL, 0f);
		return customer;
	}

	#endregion

	[Fact]
	public void Director_NewGame_StartsTheDay_AndTheNewspaperOpensTheShop()
	{
		MainGameCanvas canvas = Build();

		Assert.False(Get<MainGameDirector>().IsGameLoaded);
		Assert.Equal(GamePhase.StartDay, game.GamePhase);
		// A new game starts in the StartDay phase with the newspaper animation, and the end-day
		// canvas stays inactive.
		Assert.Equal("ShowNewspaper", State(Get<StartDayCanvas>()));
		Assert.False(Get<EndDayCanvas>().gameObject.activeSelf);

		Get<StartDayCanvas>().SendMessage("OpenShop");

		Assert.Equal(GamePhase.MainGame, game.GamePhase);
		Assert.False(Get<StartDayCanvas>().gameObject.activeSelf);
		Assert.Equal("Open", State(canvas));
	}

	[Fact]
	public void Queue_ThroughADay_LaterGoesToTheBack_DismissedLeave_AndNoOneLeftEndsTheDay()
	{
		Customer first = NewCustomer(CustomerType.SELLER), second = NewCustomer(CustomerType.BUYER);

		MainGameCanvas canvas = OpenShop(first, second);

		Assert.False(Get<MainGameDirector>().IsGameLoaded); // the continued game skipped the shop's opening once
		// The first customer on the list comes in first, with the talk animation and the enter
		// sound.
		Assert.Same(first, canvas.CurrentCustomer);
		Assert.Equal("CustomerTalk", State(canvas));
		Assert.Equal("customerEnterSound", LastSound());

		// Passing true sends the current customer to the back of the queue, giving [second,
		// first]; passing false, as below, dismisses him.
		canvas.ReadyToNextCustomer(true);
		canvas.SendMessage("NextCustomer");
		Assert.Equal(new[] { second, first }, game.Customers);
		Assert.Same(second, canvas.CurrentCustomer);

		canvas.ReadyToNextCustomer(false);
		canvas.SendMessage("NextCustomer");
		Assert.Equal(new[] { first }, game.Customers);
		Assert.Equal("CustomerTalk", State(canvas));

		canvas.ReadyToNextCustomer(false);
		canvas.SendMessage("NextCustomer");
		// Dismissing the last customer empties the queue: no current customer, the NoMoreCustomers
		// trigger, the EndDay phase and the end-day canvas started.
		Assert.Null(canvas.CurrentCustomer);
		Assert.Equal("NoMoreCustomers", State(canvas));
		Assert.Equal(GamePhase.EndDay, game.GamePhase);
		Assert.True(Get<EndDayCanvas>().gameObject.activeSelf);
		Assert.Equal("startEndDay", State(Get<EndDayCanvas>()));
	}

	[Fact]
	public void Encounter_FromItsFirstDialogue_ThroughAChoiceWithEffects_ToTheNextCustomer()
	{
		Encounter encounter = new Encounter { Id = 1, Type = EncounterType.NEUTRAL, Character = EncounterCharacter.POLICEMAN };
		EncounterDialogue first = new EncounterDialogue { Id = 1, LocalizationKey = "encounterDialogue1" };
		EncounterDialogue last = new EncounterDialogue { Id = 2, LocalizationKey = "encounterDialogue2" };
		encounter.DialogueList.AddRange(new[] { first, last });
		// The cash requirement is far above the NORMAL starting cash, so this choice is shown but
		// disabled.
		EncounterChoice unaffordable = new EncounterChoice { Id = 1, ConditionKey = Condition.CASH, ConditionValue = "1000000000", NextEncounterDialogueId = 2 };
		EncounterChoice gift = new EncounterChoice { Id = 2, ConditionKey = Condition.NONE, NextEncounterDialogueId = 2 };
		gift.EffectList.Add(new EncounterEffect { Key = Effect.CASH, Value = "500" });
		// A next dialogue Id of -1 ends the encounter.
		EncounterChoice goodbye = new EncounterChoice { Id = 3, ConditionKey = Condition.NONE, NextEncounterDialogueId = -1 };
		first.ChoiceList.AddRange(new[] { unaffordable, gift });
		last.ChoiceList.Add(goodbye);
		Customer seller = NewCustomer(CustomerType.SELLER);
		// The encounter comes first in the queue and the seller second, so the last step can check
		// that the queue moves on.
		MainGameCanvas canvas = OpenShop(new Customer { Type = CustomerType.ENCOUNTER, Encounter = encounter }, seller);
		long cash = game.Cash;

		canvas.SendMessage("ActivateFirstCustomer");

		Assert.Equal(first.Description, Speech());
		Assert.Equal(new[] { unaffordable.GetDescription(game), gift.GetDescription(game) }, Choices());
		Assert.False(ChoiceButtons[0].GetComponent<Button>().interactable);
		Assert.True(ChoiceButtons[1].GetComponent<Button>().interactable);

		Input.PressKey(KeyCode.Alpha1); // the choice its condition disables does nothing
		Engine.Tick();
		Assert.Equal(cash, game.Cash);
		Assert.Equal("AllHidden", State(Get<AllWindowsCanvas>()));

		Input.PressKey(KeyCode.Alpha2);
		// Key 2 picks the gift: 500 cash, the encounter and its choice recorded, the effect sound
		// and the effect window; the encounter stats stay empty until the encounter ends.
		Engine.Tick();
		Assert.Equal(cash + 500, game.Cash);
		Assert.Equal(new[] { 1 }, game.CompletedEncounters);
		Assert.Equal(new[] { 2 }, game.CompletedEncounterChoices);
		Assert.DoesNotContain("\nENCOUNTERS - ", game.GameStats.ToString());
		Assert.Equal("encounterEffectSound", LastSound());
		Assert.Equal("ResolveEffectWindow", State(Get<AllWindowsCanvas>()));
		Assert.Contains(Money(500), Description(Get<ResolveEffectWindow>()));
		// No choices are shown while the effect window is open.
		Assert.Empty(Choices());

		// Closing the window moves the dialogue on to the second dialogue, the one the gift leads
		// to.
		PressOk(Get<ResolveEffectWindow>());
		Assert.Equal("WindowClose", State(Get<AllWindowsCanvas>()));
		Assert.Equal(last.Description, Speech());
		Assert.Equal(new[] { goodbye.GetDescription(game) }, Choices());

		ChoiceButtons[0].ChoiceButtonPressed(); // the final choice
		// The final choice opens the window with the "nothing happens" text, and the customer gets
		// the NextPlease trigger with the speech cleared once the window's OK is pressed.
		PressOk(Get<ResolveEffectWindow>());
		Assert.Equal(Text("nothingHappens"), Description(Get<ResolveEffectWindow>()));
		Assert.Equal("NextPlease", State(canvas));
		Assert.Equal("", Speech());
		Assert.Contains("\nENCOUNTERS - [GameStatValues: DailyTotal=1,", game.GameStats.ToString());

		canvas.SendMessage("NextCustomer");
		Assert.Same(seller, canvas.CurrentCustomer);
		Assert.Equal("CustomerTalk", State(canvas));
	}

	[Fact]
	public void Trade_TheSellersSpeeches_FromTheFirstThroughAFakeAndABrainwash_ToTheDeal()
	{
		Customer seller = NewCustomer(CustomerType.SELLER);
		seller.InventoryItem.IdentifiedAsFake = true; // the tablet's quick estimate told it
		// A level-1 brainwasher gives the shop the charge used below.
		game.Shop.AddEmployee(new Employee { Type = EmployeeType.BRAINWASHER, Level = 1, Generality = new Generality { Name = "Bo", Surname = "Bo" } });
		MainGameCanvas canvas = OpenShop(seller);
		long price = seller.EstimatedPrice;

		canvas.SendMessage("ActivateFirstCustomer");
		Assert.Equal(Text("speechFirstSeller"), Speech());
		Assert.Equal(new[] { Text("choiceLetsSee"), Text("choiceNotInterested"), Text("choiceLater") }, Choices());
		ChoiceButtons[0].ChoiceButtonPressed();
		Assert.Equal("ScanItem", State(canvas));
		Assert.Equal("choiceButtonSound", LastSound());

		canvas.SendMessage("WannaTrade"); // the tablet is closed after the scan
		Assert.Equal(new[] { Text("choiceTrade"), Text("choiceNotInterested"), Text("choiceLater"), Text("choiceItsAFake") }, Choices());
		ChoiceButtons[3].ChoiceButtonPressed();
		// Choosing "it's a fake" lowers the seller's price to Trade.GetFakeDiscountedPrice of the
		// original price, and the seller's speech names the new price.
		Assert.Equal(Trade.GetFakeDiscountedPrice(price), seller.EstimatedPrice);
		Assert.Equal(Text("speechItsAFakeButLetsDealAnywaySeller").Replace("{price}", Money(seller.EstimatedPrice)), Speech());
		Assert.Equal("callPoliceSound", LastSound());

		// Agreeing to trade at the lowered price starts LetsTrade; InitializeTrade is the event
		// its animation would raise.
		ChoiceButtons[0].ChoiceButtonPressed();
		Assert.Equal("LetsTrade", State(canvas));
		canvas.SendMessage("InitializeTrade");
		Trade trade = (Trade)typeof(MainGameCanvas).GetField("trade", FIELDS).GetValue(canvas);
		// The seller either names an offer or asks for one; a CustomerOffer above -1 marks the
		// first case.
		Assert.Equal(trade.CustomerOffer > -1 ? Text("speechFirstTradeOfferSeller").Replace("{price}", Money(trade.CustomerOffer)) : Text("speechFirstTradeAskSeller"), Speech());
		Assert.Empty(Choices());

		// a first lowball outrages a patient seller without ending the trade
		Get<CounterOfferDisplay>().SetOfferValue(1);
		// An offer of 1 outrages the patient seller but keeps the trade open, and the only choice
		// offered is the brainwash, which uses one charge.
		canvas.DealButton();
		Assert.Equal(Text("speechCounterOfferOutragedSeller").Replace("{playerPrice}", Money(1)).Replace("{price}", Money(trade.CustomerOffer)), Speech());
		int charges = game.Shop.BrainwashCharges;
		Assert.Equal(new[] { Text("choiceBrainwash") }, Choices());
		ChoiceButtons[0].ChoiceButtonPressed();
		Assert.Equal(charges - 1, game.Shop.BrainwashCharges);
		Assert.Equal("brainwashSound", LastSound());
		Assert.Equal("Brainwash", State(canvas));

		// For a seller, offering 100 more than his own price has to end in a deal once the
		// customer's end-trade event arrives.
		Get<CounterOfferDisplay>().SetOfferValue(trade.CustomerOffer + 100);
		canvas.DealButton();
		canvas.SendMessage("EndTradeByCustomer");
		Assert.Equal(Text("speechDealSeller"), Speech());
		ChoiceButtons[0].ChoiceButtonPressed();
		Assert.Equal("EndTrade", State(canvas));
		Assert.True(canvas.TradeWasADeal);
	}

	[Fact]
	public void ChoiceButton_OfAGenericWindow_ReachesTheWindowsCanvasMethod_WithItsSound()
	{
		Build();
		GenericWindow window = Get<GenericWindow>();

		AllWindowsCanvas.Instance.ShowGenericWindow("Title", "Description");
		ChoiceButton ok = window.GetComponentInChildren<ChoiceButton>();
		// A window given only a title and a description shows a single OK button.
		Assert.Equal(Text("ok"), Label(ok));
		Assert.Single(window.GetComponentsInChildren<ChoiceButton>());

		ok.ChoiceButtonPressed();

		Assert.Equal("WindowClose", State(Get<AllWindowsCanvas>()));
		Assert.Equal("choiceButtonSound", LastSound());
	}

	// The options' screen mode, initialized again after a windowed resolution's scene reload: at the smallest or
	// largest resolution the button past it stays off
	[Fact]
	public void ScreenMode_WindowedAtTheSmallestOrLargestResolution_LeavesTheButtonPastItOff()
	{
		ScreenMode screenMode = (ScreenMode)Add(typeof(ScreenMode), scene);
		// New buttons are set into ScreenMode's private fields through reflection, so the test can
		// read their interactable state.
		Button prev = (Button)Add(typeof(Button), scene, true);
		Button next = (Button)Add(typeof(Button), scene, true);
		typeof(ScreenMode).GetField("prevResolutionButton", FIELDS).SetValue(screenMode, prev);
		typeof(ScreenMode).GetField("nextResolutionButton", FIELDS).SetValue(screenMode, next);
		try
		{
			// Each resolution is followed by Initialize, as after the reload the existing comment
			// describes.
			Screen.SetResolution(1024, 576, FullScreenMode.Windowed);
			screenMode.Initialize();
			Assert.False(prev.interactable);
			Assert.True(next.interactable);

			Screen.SetResolution(3840, 2160, FullScreenMode.Windowed);
			screenMode.Initialize();
			Assert.True(prev.interactable);
			Assert.False(next.interactable);
		}
		finally
		{
			// In the finally block, the full-screen resolution is restored so no later test starts
			// in a windowed mode.
			Screen.SetResolution(1920, 1080, FullScreenMode.FullScreenWindow);
		}
	}
}
