/*
 * Checks that customers, items, shops and canvases get the sprites and music the game asks for, by
 * driving real components. NewWired builds each component inactive, gives its serialized engine
 * fields fresh objects, then activates it so its wake-up code sees those references.
 * NewMusicManager gives every AudioClip field a clip named after that field. Playing can then name
 * the current music and check that it plays at OptionsService.MusicVolume. The constructor points
 * the working directory at src and persistent data at a temp folder, and Dispose restores both
 * after destroying every object the test added.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

// AssetBundleManager (the sprites the files ask for, the customer appearance ranges) and MusicManager (the
// music of the moment, at the options' volume), through CustomerGeneratorService, ItemAsset, ShopAsset, Game,
// AuctionCanvas's music calls, EndGameCanvas, CreditsCanvas and VolumeRegulator.
[Collection("Engine")]
public class ArtAndMusicTests : IDisposable
{
	/// <summary>
	/// Public and non-public instance fields, so both serialized private fields and the private UI
	/// references the tests read back are found.
	/// </summary>
	private const BindingFlags FIELDS = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

	/// <summary>
	/// A new name for each test instance, so options and saves never carry over between tests.
	/// </summary>
	private readonly string folder = Path.Combine(Path.GetTempPath(), "ArtAndMusicTests-" + Guid.NewGuid().ToString("N"));
	private readonly string previousDirectory = Directory.GetCurrentDirectory();
	private readonly string previousPersistentPath = Application.persistentDataPath;
	/// <summary>
	/// Snapshot of the objects already in the scene; Dispose destroys only those found beyond it,
	/// so engine objects shared across tests survive.
	/// </summary>
	private readonly GameObject[] previousObjects = Object.FindObjectsOfType<Component>().Select(c => c.gameObject).ToArray();

	/// <summary>
	/// CallerFilePath fills in this source file's path at compile time; from its folder, two levels
	/// up and then src gives the project root.
	/// </summary>
	private static string Src([CallerFilePath] string path = "") => Path.GetFullPath(Path.Combine(Path.GetDirectoryName(path), "..", "..", "src"));

	// The project root as working directory (its StreamingAssets: texts and database), options and saves in a folder of their own
	public ArtAndMusicTests()
	{
		Directory.CreateDirectory(folder);
		// Relative paths such as StreamingAssets now resolve inside the project root.
		Directory.SetCurrentDirectory(Src());
		Application.persistentDataPath = folder;
	}

	public void Dispose()
	{
		// Released before the folder is deleted, so no file in it is still held open; the
		// null-conditional covers tests that made no DatabaseManager.
		Object.FindObjectOfType<DatabaseManager>()?.DataService.CloseConnection();
		foreach (GameObject gameObject in Object.FindObjectsOfType<Component>().Select(c => c.gameObject).Except(previousObjects))
		{
			Object.Destroy(gameObject);
		}
		Application.persistentDataPath = previousPersistentPath;
		Directory.SetCurrentDirectory(previousDirectory);
		// Recursive delete, since options and saves may have been written under the folder.
		Directory.Delete(folder, true);
	}

	// As the scene loads it: the inspector's UI references (an object has its image and button) set before it wakes
	private static T NewWired<T>() where T : MonoBehaviour
	{
		GameObject owner = new GameObject(typeof(T).Name);
		// Kept inactive so the component's wake-up code waits until its fields are filled.
		owner.SetActive(false);
		T component = owner.AddComponent<T>();
		// Only fields marked SerializeField, as the inspector would set them; other public fields
		// are left alone.
		foreach (FieldInfo field in typeof(T).GetFields(FIELDS).Where(f => f.IsDefined(typeof(SerializeField))))
		{
			if (typeof(Transform).IsAssignableFrom(field.FieldType))
			{
				field.SetValue(component, new GameObject(field.Name).transform);
			}
			else if (typeof(Component).IsAssignableFrom(field.FieldType) && field.FieldType.Assembly == typeof(GameObject).Assembly)
			{
				field.SetValue(component, new GameObject(field.Name).AddComponent(field.FieldType));
			}
			else if (field.FieldType == typeof(GameObject))
			{
				// A GameObject field gets both an Image and a Button, since tests read the sprite
				// of one and the pressed sprite of the other.
				field.SetValue(component, new GameObject(field.Name, typeof(Image), typeof(Button)));
			}
		}
		// Activation runs the wake-up code with every reference in place, as when the scene loads.
		owner.SetActive(true);
		return component;
	}

	/// <summary>
	/// Looks the field up on the runtime type; a misspelled name makes GetField return null and the
	/// call fail.
	/// </summary>
	private static TField FieldOf<TField>(object component, string field) => (TField)component.GetType().GetField(field, FIELDS).GetValue(component);

	private static Image ImageOf(object component, string field) => FieldOf<Image>(component, field);

	// The boot scene's music manager, each clip set in the inspector named as its field
	private static MusicManager NewMusicManager()
	{
		// An existing music manager is reused, because MusicManager.Instance must be the component
		// whose clips are set here.
		MusicManager musicManager = Object.FindObjectOfType<MusicManager>() ?? new GameObject("MusicManager").AddComponent<MusicManager>();
		foreach (FieldInfo field in typeof(MusicManager).GetFields(FIELDS).Where(f => f.FieldType == typeof(AudioClip)))
		{
			// The clip name is the field name, so Playing returns names such as zone1Music.
			field.SetValue(musicManager, new AudioClip { name = field.Name });
		}
		Assert.Same(musicManager, MusicManager.Instance);
		return musicManager;
	}

	private static string Playing(MusicManager musicManager)
	{
		// Fails unless the source is playing at the current option volume, so each clip check also
		// checks volume.
		AudioSource audioSource = musicManager.GetComponent<AudioSource>();
		Assert.True(audioSource.isPlaying);
		Assert.Equal(OptionsService.MusicVolume, audioSource.volume);
		return audioSource.clip.name;
	}

	private static BaseShop NewBaseShop(int id, District district)
	{
		// The sprite name follows the id: id 3 gives shop3, which the shop test expects as its
		// background.
		return new BaseShop { Id = id, District = district, SpriteName = "shop" + id, InventorySlots = 5, EmployeeSlots = 1, CustomerSlots = 5, RentCost = 10 };
	}

	// The game in play, held by the GameManager
	private static Game PlayGame(District district)
	{
		// LoadGame makes this the game GameManager.Instance holds, where the shop and music code
		// read it.
		Game game = new Game(new Player("Ada", 1, 1, 1, 1, 0, 2), new Shop(NewBaseShop(3, district)), DifficultyLevel.NORMAL);
		GameManager.Instance.LoadGame(game);
		return game;
	}

	#region APPEARANCE

	[Fact]
	public void NewCustomers_LookWithinTheAppearanceRangesOfTheirGender()
	{
		new GameObject("DatabaseManager").AddComponent<DatabaseManager>();
		// A fixed seed makes the 300 draws, and so the gender check, repeatable.
		Random.InitState(6);

		Customer[] customers = Enumerable.Range(0, 300)
			.Select(_ => CustomerGeneratorService.GenerateNewCustomer(FameLevel.NOVICE, null, 0, false, CustomerType.SELLER)).ToArray();

		// Sorted by enum value, so the expected sequence requires M to come before F and both
		// genders to appear.
		Assert.Equal(new[] { Gender.M, Gender.F }, customers.Select(c => c.Generality.Gender).Distinct().OrderBy(g => g));
		foreach (Customer customer in customers)
		{
			// Dress counts are indexed by body id minus one: body 2 allows dresses 1 through
			// dressPerBody[1].
			int[] dressPerBody = customer.Generality.Gender == Gender.F ? AssetBundleManager.TOTAL_NUMBER_OF_CUSTOMER_DRESS_PER_BODY_FEMALE : AssetBundleManager.TOTAL_NUMBER_OF_CUSTOMER_DRESS_PER_BODY_MALE;
			Assert.InRange(customer.BodyId, 1, 3);
			Assert.InRange(customer.DressId, 1, dressPerBody[customer.BodyId - 1]);
			Assert.InRange(customer.FaceId, 1, 40);
			Assert.InRange(customer.HairId, 1, 40);
		}
	}

	[Theory]
	[InlineData(Gender.M)]
	[InlineData(Gender.F)]
	public void DressIds_ReachBothEndsOfTheDressesOfEachBody(Gender gender)
	{
		int[] dressPerBody = gender == Gender.F ? AssetBundleManager.TOTAL_NUMBER_OF_CUSTOMER_DRESS_PER_BODY_FEMALE : AssetBundleManager.TOTAL_NUMBER_OF_CUSTOMER_DRESS_PER_BODY_MALE;
		Random.InitState(6);
		for (int bodyId = 1; bodyId <= dressPerBody.Length; bodyId++)
		{
			// A thousand draws for each body, so both the lowest and highest dress id show up
			// under the seed.
			int[] dressIds = Enumerable.Range(0, 1000).Select(_ => AssetBundleManager.GetRandomCustomerDressId(gender, bodyId)).ToArray();

			// Both bounds are inclusive: a zero or a maximum one past the count would fail here.
			Assert.Equal(1, dressIds.Min());
			Assert.Equal(dressPerBody[bodyId - 1], dressIds.Max());
		}
	}

	#endregion

	#region SPRITES

	[Fact]
	public void AnItemOnTheShelf_ShowsTheSpriteOfItsBaseItemUnderTheLayerOfItsCondition()
	{
		ItemAsset itemAsset = NewWired<ItemAsset>();
		Item item = new Item { BaseItem = new BaseItem { SpriteName = "gramophone" }, ItemCondition = ItemCondition.BAD };

		itemAsset.Initialize(item);

		Sprite sprite = ImageOf(itemAsset, "normalItemImage").sprite;
		Assert.Equal("gramophone", sprite.name);
		// A BAD condition shows the layer named itemConditionLayer_bad over the base item's
		// sprite.
		Assert.Equal("itemConditionLayer_bad", ImageOf(itemAsset, "normalItemConditionLayer").sprite.name);
		// Loaded once: the next item of the same base item shows the same sprite
		Assert.Same(sprite, AssetBundleManager.Instance.GetItemSprite("gramophone"));

		// The large flag moves rendering to the large image fields, which are checked next.
		item.BaseItem.IsLarge = true;
		itemAsset.Initialize(item);

		Assert.Equal("gramophone", ImageOf(itemAsset, "largeItemImage").sprite.name);
		Assert.Equal("itemConditionLayer_bad", ImageOf(itemAsset, "largeItemConditionLayer").sprite.name);
	}

	/// <summary>
	/// Prices on either side of each boundary: 99 gives tier 1 and 100 gives tier 2, 9999 gives
	/// tier 3 and 10000 gives tier 4.
	/// </summary>
	[Theory]
	[InlineData(0, "moneyTier_1")]
	[InlineData(99, "moneyTier_1")]
	[InlineData(100, "moneyTier_2")]
	[InlineData(9999, "moneyTier_3")]
	[InlineData(10000, "moneyTier_4")]
	[InlineData(5000000, "moneyTier_5")]
	public void TheMoneyABuyerOffers_ShowsTheTierOfItsPrice(long price, string spriteName)
	{
		ItemAsset itemAsset = NewWired<ItemAsset>();

		itemAsset.RenderMoneyTier(price);

		Assert.Equal(spriteName, ImageOf(itemAsset, "normalItemImage").sprite.name);
		// Money is always shown under the v_good condition layer, whatever the price.
		Assert.Equal("itemConditionLayer_v_good", ImageOf(itemAsset, "normalItemConditionLayer").sprite.name);
	}

	[Fact]
	public void TheShop_ShowsTheSpriteOfItsShopAndTheTableOfItsDistrict()
	{
		PlayGame(District.ARTISTIC);
		ShopAsset shopAsset = NewWired<ShopAsset>();
		ShopTable shopTable = NewWired<ShopTable>();
		// NewWired leaves this game-script field unset, so the table is linked to the shop asset
		// by hand.
		typeof(ShopAsset).GetField("shopTable", FIELDS).SetValue(shopAsset, shopTable);

		shopAsset.RenderShop();

		Assert.Equal("shop3", ImageOf(shopAsset, "shopBackground").sprite.name);
		// An ARTISTIC district gives the _artistic suffix to the table, display and button
		// sprites.
		Assert.Equal("table_artistic", ImageOf(shopTable, "table").sprite.name);
		Assert.Equal("display_artistic", ImageOf(shopTable, "offerDisplay").sprite.name);
		GameObject vButton = FieldOf<GameObject>(shopTable, "vButton");
		Assert.Equal("vButton_artistic", vButton.GetComponent<Image>().sprite.name);
		Assert.Equal("vButtonPush_artistic", vButton.GetComponent<Button>().spriteState.pressedSprite.name);
	}

	#endregion

	#region MUSIC

	[Fact]
	public void TheMusic_FollowsTheDistrictOfTheShopAndComesBackAfterAnAuction()
	{
		// Set before anything plays, so Playing checks each clip at 0.3.
		OptionsService.MusicVolume = 0.3f;
		MusicManager musicManager = NewMusicManager();
		Game game = PlayGame(District.SUBURB);
		// The test sets the starting district itself; SUBURB gives zone1Music.
		musicManager.DistrictHasChanged(game.Shop.BaseShop.District);
		Assert.Equal("zone1Music", Playing(musicManager));

		// Only the game is told of the new shop; the music switches to zone2Music because BuyShop
		// passes the INDUSTRIAL district on.
		game.BuyShop(NewBaseShop(4, District.INDUSTRIAL));
		Assert.Equal("zone2Music", Playing(musicManager));

		// As AuctionCanvas calls it when an auction opens, then when everyone is ready to leave
		musicManager.AuctionHasStarted();
		Assert.Equal("auctionMusic", Playing(musicManager));
		// The district is read back from the held game, as after the purchase above.
		musicManager.SpecialMomentHasEnded(GameManager.Instance.Game.Shop.BaseShop.District);
		Assert.Equal("zone2Music", Playing(musicManager));
	}

	[Theory]
	[InlineData(EndGameType.LOSE_CASH, "gameLostMusic")]
	[InlineData(EndGameType.WIN_DAYS, "gameWonMusic")]
	public void TheEndOfTheGame_HasItsMusic_UntilOneMoreDayGivesBackTheDistrictsOne(EndGameType endGameType, string music)
	{
		OptionsService.MusicVolume = 0.8f;
		MusicManager musicManager = NewMusicManager();
		PlayGame(District.ARTISTIC);
		// The scene gets a FaderCanvas, with an Animator on its object, before the end-game canvas
		// runs.
		new GameObject("FaderCanvas", typeof(Animator)).AddComponent<FaderCanvas>();
		EndGameCanvas endGameCanvas = NewWired<EndGameCanvas>();

		endGameCanvas.Initialize(endGameType);

		Assert.Equal(music, Playing(musicManager));
		// The background name is endGame_ plus the lowercased ending name: LOSE_CASH gives
		// endGame_lose_cash.
		Assert.Equal("endGame_" + endGameType.ToString().ToLower(), ImageOf(endGameCanvas, "backgroundImage").sprite.name);

		endGameCanvas.JustOneMoreDayButton();

		// The held game's ARTISTIC district gives zone3Music once more.
		Assert.Equal("zone3Music", Playing(musicManager));
	}

	[Fact]
	public void TheCredits_GiveBackTheMusicTheyInterrupted()
	{
		MusicManager musicManager = NewMusicManager();
		// LUXURY_TOWER gives zone4Music, which the credits must give back.
		musicManager.DistrictHasChanged(District.LUXURY_TOWER);
		new GameObject("FaderCanvas", typeof(Animator)).AddComponent<FaderCanvas>();

		// Creating the canvas alone starts the credits music, since its wake-up code runs at
		// activation.
		CreditsCanvas creditsCanvas = NewWired<CreditsCanvas>();
		Assert.Equal("creditsMusic", Playing(musicManager));

		creditsCanvas.CloseButton();
		Assert.Equal("zone4Music", Playing(musicManager));
	}

	[Fact]
	public void ChangingTheMusicVolume_InTheOptions_ChangesTheVolumeOfTheMusicPlaying()
	{
		OptionsService.MusicVolume = 0.5f;
		MusicManager musicManager = NewMusicManager();
		musicManager.DistrictHasChanged(District.SUBURB);
		GameObject soundManager = new GameObject("SoundManager", typeof(AudioSource), typeof(SoundManager));
		// Start is called by message at once rather than waiting for a frame.
		soundManager.SendMessage("Start");
		VolumeRegulator volumeRegulator = NewWired<VolumeRegulator>();
		volumeRegulator.Initialize(VolumeType.MUSIC, OptionsService.MusicVolume);

		// false lowers the volume by one step: 0.5 becomes 0.45, compared to three decimals
		// because of float rounding.
		volumeRegulator.ChangeVolumeButton(false);

		Assert.Equal(0.45f, OptionsService.MusicVolume, 3);
		// The playing source now reports 0.45 as well, since Playing compares it with the option.
		Assert.Equal("zone1Music", Playing(musicManager));
	}

	#endregion
}
