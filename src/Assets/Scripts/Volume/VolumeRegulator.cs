using UnityEngine;
using UnityEngine.UI;

public class VolumeRegulator : MonoBehaviour
{
    // Oggetto con il volume da modificare
    [SerializeField] private Slider volumeSlider;

    // Quantità per cui aumentare e diminuire il volume
    private const float VOLUME_INCREMENT = .05f;

    // Tipo con il volume da modificare (musica, effetti, ...)
    private VolumeType volumeType; 

    // Setta il VolumeType e il Lv iniziale
    public void Initialize(VolumeType volumeType, float volumeStartingValue)
    {
        this.volumeType = volumeType;

        volumeSlider.value = volumeStartingValue;
    }

    // Aumenta o diminuisce il volume
    public void ChangeVolumeButton(bool increase)
    {
        // Steps by 0.05 only while below 1 or above 0. The Slider clamps to its own range, so 0.97
        // plus 0.05 lands on the maximum if that is 1.
        if (increase && volumeSlider.value < 1f)
        {
            volumeSlider.value += VOLUME_INCREMENT;
        } 
        else if (!increase && volumeSlider.value > 0f)
        {
            volumeSlider.value -= VOLUME_INCREMENT;
        }

        // The value is saved and the click sound plays even when the step was skipped at a limit.
        // Only music also needs MusicManager to be updated.
        switch (volumeType)
        {
            case VolumeType.FX:
                OptionsService.EffectsVolume = volumeSlider.value;
                break;
            case VolumeType.MUSIC:
                OptionsService.MusicVolume = volumeSlider.value;
                MusicManager.Instance.UpdateMusicVolume();
                break;
            default:
                Debug.LogError("VolumeType " + volumeType + " non gestito");
                break;
        }

        SoundManager.Instance.PlayChoiceButtonSound();
    }
}
