using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

// Issue 6: AssetBundleManager (the sprites the files ask for, the customer appearance ranges) and MusicManager (the
// music of the moment, at the options' volume), through CustomerGeneratorService, ItemAsset, ShopTable, Game,
// EndGameCanvas and VolumeRegulator.
[Collection("Engine")]
public class ArtAndMusicTests : IDisposable
{
	private const BindingFlags FIELDS = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

	private readonly string folder = Path.Combine(Path.GetTempPath(), "ArtAndMusicTests-" + Guid.NewGuid().ToString("N"));
	private readonly string previousPersistentPath = Application.persistentDataPath;

	private readonly GameObject[] previousObjects = Object.FindObjectsOfType<Component>().Select(c => c.gameObject).ToArray();

	public ArtAndMusicTests()
	{
		Directory.CreateDirectory(folder);
		Application.persistentDataPath = folder;
	}

	public void Dispose()
	{
		foreach (GameObject gameObject in Object.FindObjectsOfType<Component>().Select(c => c.gameObject).Except(previousObjects))
		{
			Object.Destroy(gameObject);
		}
		Application.persistentDataPath = previousPersistentPath;
		Directory.Delete(folder, true);
	}

	// As the scene holds it: every inspector reference to an image or an object (with its image and button) filled
	private static T NewWired<T>() where T : MonoBehaviour
	{
		T component = new GameObject(typeof(T).Name).AddComponent<T>();
		foreach (FieldInfo field in typeof(T).GetFields(FIELDS).Where(f => f.IsDefined(typeof(SerializeField))))
		{
			if (typeof(Component).IsAssignableFrom(field.FieldType))
			{
				field.SetValue(component, new GameObject(field.Name).AddComponent(field.FieldType));
			}
			else if (field.FieldType == typeof(GameObject))
			{
				GameObject gameObject = new GameObject(field.Name);
				gameObject.AddComponent<Image>();
				gameObject.AddComponent<Button>();
				field.SetValue(component, gameObject);
			}
		}
		return component;
	}

	private static Image ImageOf<T>(T component, string field) => (Image)typeof(T).GetField(field, FIELDS).GetValue(component);

	// The boot scene's music manager, each clip set in the inspector named as its field
	private static MusicManager NewMusicManager()
	{
		MusicManager musicManager = new GameObject("MusicManager").AddComponent<MusicManager>();
		foreach (FieldInfo field in typeof(MusicManager).GetFields(FIELDS).Where(f => f.FieldType == typeof(AudioClip) && f.IsDefined(typeof(SerializeField))))
		{
			field.SetValue(musicManager, new AudioClip { name = field.Name });
		}
		Assert.Same(musicManager, MusicManager.Instance);
		return musicManager;
	}

	private static string Playing(MusicManager musicManager)
	{
		AudioSource audioSource = musicManager.GetComponent<AudioSource>();
		Assert.True(audioSource.isPlaying);
		Assert.Equal(OptionsService.MusicVolume, audioSource.volume);
		return audioSource.clip.name;
	}

	#region APPEARANCE

	[Fact]
	public void GeneratedCustomers_HaveTheirAppearanceWithinTheRangesOfTheirGender()
	{
		// TODO through CustomerGeneratorService once DatabaseManager builds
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
			int[] dressIds = Enumerable.Range(0, 1000).Select(_ => AssetBundleManager.GetRandomCustomerDressId(gender, bodyId)).ToArray();

			Assert.Equal(1, dressIds.Min());
			Assert.Equal(dressPerBody[bodyId - 1], dressIds.Max());
		}
	}

	#endregion

	#region SPRITES

	[Fact]
	public void TheShopTable_ShowsTheSpritesOfTheShopsDistrict()
	{
		ShopTable shopTable = NewWired<ShopTable>();

		shopTable.Initialize(District.ARTISTIC);

		Assert.Equal("table_artistic", ImageOf(shopTable, "table").sprite.name);
		Assert.Equal("display_artistic", ImageOf(shopTable, "offerDisplay").sprite.name);
		GameObject vButton = (GameObject)typeof(ShopTable).GetField("vButton", FIELDS).GetValue(shopTable);
		Assert.Equal("vButton_artistic", vButton.GetComponent<Image>().sprite.name);
		Assert.Equal("vButtonPush_artistic", vButton.GetComponent<Button>().spriteState.pressedSprite.name);
	}

	#endregion

	#region MUSIC

	[Fact]
	public void TheCredits_GiveBackTheMusicTheyInterrupted()
	{
		MusicManager musicManager = NewMusicManager();
		musicManager.DistrictHasChanged(District.LUXURY_TOWER);

		musicManager.CreditsHaveStarted();
		Assert.Equal("creditsMusic", Playing(musicManager));

		musicManager.CreditsClosed();
		Assert.Equal("zone4Music", Playing(musicManager));
	}

	[Fact]
	public void ChangingTheMusicVolume_InTheOptions_ChangesTheVolumeOfTheMusicPlaying()
	{
		OptionsService.MusicVolume = 0.5f;
		MusicManager musicManager = NewMusicManager();
		musicManager.DistrictHasChanged(District.SUBURB);
		GameObject soundManager = new GameObject("SoundManager");
		soundManager.AddComponent<AudioSource>();
		soundManager.AddComponent<SoundManager>();
		soundManager.SendMessage("Start");
		VolumeRegulator volumeRegulator = NewWired<VolumeRegulator>();
		volumeRegulator.Initialize(VolumeType.MUSIC, OptionsService.MusicVolume);

		volumeRegulator.ChangeVolumeButton(false);

		Assert.Equal(0.45f, OptionsService.MusicVolume, 3);
		Assert.Equal("zone1Music", Playing(musicManager));
	}

	#endregion
}
