using UnityEngine;

/// <summary>
/// RequireComponent guarantees that GetComponent in Awake finds an AudioSource.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class MusicManager : MonoSingleton<MusicManager>
{
    private AudioSource audioSource;

    // Music that was playing when the credits started, played again when they close
    private AudioClip musicBeforeCredits;

    [SerializeField] private AudioClip zone1Music;
    [SerializeField] private AudioClip zone2Music;
    [SerializeField] private AudioClip zone3Music;
    [SerializeField] private AudioClip zone4Music;
    [SerializeField] private AudioClip auctionMusic;
    [SerializeField] private AudioClip creditsMusic;
    [SerializeField] private AudioClip gameWonMusic;
    [SerializeField] private AudioClip gameLostMusic;

    void Awake()
    {
        // Kept across scene loads so the music continues between scenes.
        DontDestroyOnLoad(this.gameObject);

        audioSource = GetComponent<AudioSource>();
        // Volume is read from the options at start. Call UpdateMusicVolume again after the option
        // changes.
        UpdateMusicVolume();
    }

    #region method

    /// <summary>
    /// Plays the music associated to the parameter district.
    /// </summary>
    /// <param name="district">District</param>
    public void DistrictHasChanged(District district)
    {
        switch (district)
        {
            case District.SUBURB:
                PlayMusic(zone1Music);
                break;
            case District.INDUSTRIAL:
                PlayMusic(zone2Music);
                break;
            case District.ARTISTIC:
                PlayMusic(zone3Music);
                break;
            case District.LUXURY_TOWER:
                PlayMusic(zone4Music);
                break;
            // An unlisted district logs an error and leaves the current music unchanged.
            default:
                Debug.LogError("Invalid district");
                break;
        }
    }

    /// <summary>
    /// Back to the music of the district after an auction or the end of the game.
    /// </summary>
    /// <param name="district">District</param>
    public void SpecialMomentHasEnded(District district)
    {
        DistrictHasChanged(district);
    }

    public void AuctionHasStarted()
    {
        PlayMusic(auctionMusic);
    }

    public void CreditsHaveStarted()
    {
        // The clip is saved before switching so CreditsClosed can resume it.
        musicBeforeCredits = audioSource.clip;
        PlayMusic(creditsMusic);
    }

    public void CreditsClosed()
    {
        PlayMusic(musicBeforeCredits);
    }

    public void GameWon()
    {
        PlayMusic(gameWonMusic);
    }

    public void GameLost()
    {
        PlayMusic(gameLostMusic);
    }

    public void UpdateMusicVolume()
    {
        audioSource.volume = OptionsService.MusicVolume;
    }

    // The music already playing goes on without starting again
    private void PlayMusic(AudioClip music)
    {
        // The same clip still playing is left alone. A stopped clip restarts from the beginning.
        if (audioSource.clip == music && audioSource.isPlaying)
        {
            return;
        }

        audioSource.clip = music;
        // Volume is applied again on every switch.
        UpdateMusicVolume();
        audioSource.Play();
    }

    #endregion
}
