/*
 * Plays short effect clips through one persistent AudioSource. Only the first instance survives
 * scene loads; any later copy destroys its own GameObject during Awake. Each public Play method
 * hands one serialized clip to PlaySound, which fires it with PlayOneShot at the volume read from
 * OptionsService.EffectsVolume at call time. The AudioSource is fetched in Start, so callers rely
 * on Start having run before any Play method.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first SoundManager to finish Awake; later copies find it non-null and remove
    /// themselves.
    /// </summary>
    private static SoundManager instance;

    /// <summary>
    /// Taken from this GameObject in Start; every clip plays through it with PlayOneShot, so
    /// overlapping sounds layer instead of cutting each other off.
    /// </summary>
    private AudioSource audioSource;

    /// <summary>
    /// Clips are assigned in the Inspector, and each one is used by exactly one method below.
    /// </summary>
    [SerializeField] private AudioClip mainMenuButtonSound;
    [SerializeField] private AudioClip errorSound;
    [SerializeField] private AudioClip alertSound;
    [SerializeField] private AudioClip popupSound;
    [SerializeField] private AudioClip startGameSound;
    [SerializeField] private AudioClip startDaySound;
    [SerializeField] private AudioClip newspaperArticleSound;
    [SerializeField] private AudioClip hireEmployeeSound;
    [SerializeField] private AudioClip startDayWindowSound;
    [SerializeField] private AudioClip freeGiftSound;
    [SerializeField] private AudioClip customerEnterSound;
    [SerializeField] private AudioClip choiceButtonSound;
    [SerializeField] private AudioClip specialChoiceButtonSound;
    /// <summary>
    /// The four zone clips have no Play method of their own; PlayShopTableButtonSound picks one by
    /// district.
    /// </summary>
    [SerializeField] private AudioClip zone1ShopTableButtonSound;
    [SerializeField] private AudioClip zone2ShopTableButtonSound;
    [SerializeField] private AudioClip zone3ShopTableButtonSound;
    [SerializeField] private AudioClip zone4ShopTableButtonSound;
    [SerializeField] private AudioClip cashSound;
    [SerializeField] private AudioClip endTradeSuccessSound;
    [SerializeField] private AudioClip endTradeFailureSound;
    [SerializeField] private AudioClip brainwashSound;
    [SerializeField] private AudioClip callPoliceSound;
    [SerializeField] private AudioClip encounterEffectSound;
    [SerializeField] private AudioClip moveTabletSound;
    [SerializeField] private AudioClip tabletButtonSound;
    [SerializeField] private AudioClip tabletBackButtonSound;
    [SerializeField] private AudioClip leftRightArrowButtonSound;
    [SerializeField] private AudioClip buyShopSound;
    [SerializeField] private AudioClip buySkillSound;
    [SerializeField] private AudioClip levelUpSound;
    [SerializeField] private AudioClip fireEmployeeSound;
    [SerializeField] private AudioClip lockSound;
    [SerializeField] private AudioClip unlockSound;
    [SerializeField] private AudioClip beginTaskSound;
    [SerializeField] private AudioClip trashItemSound;
    [SerializeField] private AudioClip scanItemSound;
    [SerializeField] private AudioClip scanCustomerSound;
    [SerializeField] private AudioClip auctionSelectSound;
    [SerializeField] private AudioClip auctionStartSound;
    [SerializeField] private AudioClip auctionOfferSound;
    [SerializeField] private AudioClip auctionWinSound;
    [SerializeField] private AudioClip auctionLoseSound;
    [SerializeField] private AudioClip auctionTimerSound;
    [SerializeField] private AudioClip auctionExitSound;
    [SerializeField] private AudioClip auctionStorageDoorSound;

    /// <summary>
    /// The duplicate check runs before registration, so a copy loaded with a new scene is destroyed
    /// and the first instance keeps serving calls.
    /// </summary>
    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
            // Returning here keeps the doomed copy from being made persistent or taking over the
            // static reference.
            return;
        }

        // Keeps this GameObject and its AudioSource alive across scene changes.
        DontDestroyOnLoad(this.gameObject);

        instance = this;
    }

    /// <summary>
    /// The lookup happens here rather than in Awake, so audioSource stays unassigned until this
    /// object's Start has run.
    /// </summary>
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }

    #region method

    /// <summary>
    /// Null until the first SoundManager's Awake runs; callers reach every sound through this
    /// property.
    /// </summary>
    public static SoundManager Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// Each wrapper below takes no arguments and forwards a single serialized clip to PlaySound.
    /// </summary>
    public void PlayMainMenuButtonSound()
    {
        PlaySound(mainMenuButtonSound);
    }

    public void PlayErrorSound()
    {
        PlaySound(errorSound);
    }

    public void PlayAlertSound()
    {
        PlaySound(alertSound);
    }

    public void PlayPopupSound()
    {
        PlaySound(popupSound);
    }

    public void PlayStartGameSound()
    {
        PlaySound(startGameSound);
    }

    public void PlayStartDaySound()
    {
        PlaySound(startDaySound);
    }

    public void PlayNewspaperArticleSound()
    {
        PlaySound(newspaperArticleSound);
    }

    public void PlayHireEmployeeSound()
    {
        PlaySound(hireEmployeeSound);
    }

    public void PlayStartDayWindowSound()
    {
        PlaySound(startDayWindowSound);
    }

    public void PlayFreeGiftSound()
    {
        PlaySound(freeGiftSound);
    }

    public void PlayCustomerEnterSound()
    {
        PlaySound(customerEnterSound);
    }

    public void PlayChoiceButtonSound()
    {
        PlaySound(choiceButtonSound);
    }

    public void PlaySpecialChoiceButtonSound()
    {
        PlaySound(specialChoiceButtonSound);
    }

    /// <summary>
    /// Plays the sound associated to shop tables based on the parameter district.
    /// </summary>
    /// <param name="district">District</param>
    public void PlayShopTableButtonSound(District district)
    {
        // Each district maps to one zone clip, in order from SUBURB (zone 1) to LUXURY_TOWER (zone
        // 4).
        switch (district)
        {
            case District.SUBURB:
                PlaySound(zone1ShopTableButtonSound);
                break;
            case District.INDUSTRIAL:
                PlaySound(zone2ShopTableButtonSound);
                break;
            case District.ARTISTIC:
                PlaySound(zone3ShopTableButtonSound);
                break;
            case District.LUXURY_TOWER:
                PlaySound(zone4ShopTableButtonSound);
                break;
            // A district not listed only logs an error; no sound plays and nothing is thrown.
            default:
                Debug.LogError("Invalid district");
                break;
        }
    }

    public void PlayCashSound()
    {
        PlaySound(cashSound);
    }

    public void PlayEndTradeSuccessSound()
    {
        PlaySound(endTradeSuccessSound);
    }

    public void PlayEndTradeFailureSound()
    {
        PlaySound(endTradeFailureSound);
    }

    public void PlayBrainwashSound()
    {
        PlaySound(brainwashSound);
    }

    public void PlayCallPoliceSound()
    {
        PlaySound(callPoliceSound);
    }

    public void PlayEncounterEffectSound()
    {
        PlaySound(encounterEffectSound);
    }

    public void PlayMoveTabletSound()
    {
        PlaySound(moveTabletSound);
    }

    public void PlayTabletButtonSound()
    {
        PlaySound(tabletButtonSound);
    }

    public void PlayTabletBackButtonSound()
    {
        PlaySound(tabletBackButtonSound);
    }

    public void PlayLeftRightArrowButtonSound()
    {
        PlaySound(leftRightArrowButtonSound);
    }

    public void PlayBuyShopSound()
    {
        PlaySound(buyShopSound);
    }

    public void PlayBuySkillSound()
    {
        PlaySound(buySkillSound);
    }

    public void PlayLevelUpSound()
    {
        PlaySound(levelUpSound);
    }

    public void PlayFireEmployeeSound()
    {
        PlaySound(fireEmployeeSound);
    }

    public void PlayLockSound()
    {
        PlaySound(lockSound);
    }

    public void PlayUnlockSound()
    {
        PlaySound(unlockSound);
    }

    public void PlayBeginTaskSound()
    {
        PlaySound(beginTaskSound);
    }

    public void PlayTrashItemSound()
    {
        PlaySound(trashItemSound);
    }

    public void PlayScanItemSound()
    {
        PlaySound(scanItemSound);
    }

    public void PlayScanCustomerSound()
    {
        PlaySound(scanCustomerSound);
    }

    public void PlayAuctionSelectSound()
    {
        PlaySound(auctionSelectSound);
    }

    public void PlayAuctionStartSound()
    {
        PlaySound(auctionStartSound);
    }

    public void PlayAuctionOfferSound()
    {
        PlaySound(auctionOfferSound);
    }

    public void PlayAuctionWinSound()
    {
        PlaySound(auctionWinSound);
    }

    public void PlayAuctionLoseSound()
    {
        PlaySound(auctionLoseSound);
    }

    public void PlayAuctionTimerSound()
    {
        PlaySound(auctionTimerSound);
    }

    public void PlayAuctionExitSound()
    {
        PlaySound(auctionExitSound);
    }

    public void PlayAuctionStorageDoorSound()
    {
        PlaySound(auctionStorageDoorSound);
    }

    /// <summary>
    /// Every Play method ends here. The volume is read on each call, so a change to the effects
    /// setting applies to the next sound without any re-initialising.
    /// </summary>
    private void PlaySound(AudioClip sound)
    {
        audioSource.PlayOneShot(sound, OptionsService.EffectsVolume);
    }

    #endregion
}
