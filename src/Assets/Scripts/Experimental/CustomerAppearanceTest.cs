/*
 * Drives an on-screen preview of a customer built from layered sprites. The head, hair, face, body
 * and dress images are fetched from AssetBundleManager using the current gender and part ids, and
 * the head and body are tinted with the skin colour. Start draws everything once through
 * RederCustomer. UI buttons then call the Change methods, and each one steps a single id, clamps
 * it, and refreshes only the sprites and label that depend on it. ChangeGender is the exception
 * and redraws the whole customer, because every sprite lookup takes the gender.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CustomerAppearanceTest : MonoBehaviour
{

    [SerializeField] Image headImage, hairImage, faceImage, bodyImage, dressImage;
    [SerializeField] TextMeshProUGUI hairIdText, faceIdText, bodyIdText, dressIdText, sexIdText, skinColorIdText;

    /// <summary>
    /// The preview starts as Gender.F with every part id at 1 and the skin colour index at its
    /// default of 0.
    /// </summary>
    Gender currentGender = Gender.F;
    int currentHairId = 1, currentFaceId = 1, currentBodyId = 1, currentDressId = 1, currentSkinColorId;

    private void Start()
    {
        RederCustomer();
    }

    /// <summary>
    /// Performs a full redraw. The dress lookup takes the body id as well as the dress id, so dress
    /// sprites are chosen per body.
    /// </summary>
    private void RederCustomer()
    {
        headImage.sprite = AssetBundleManager.Instance.GetHeadSprite(currentGender);
        hairImage.sprite = AssetBundleManager.Instance.GetHairSprite(currentGender, currentHairId);
        faceImage.sprite = AssetBundleManager.Instance.GetFaceSprite(currentGender, currentFaceId);
        bodyImage.sprite = AssetBundleManager.Instance.GetBodySprite(currentGender, currentBodyId);
        dressImage.sprite = AssetBundleManager.Instance.GetDressSprite(currentGender, currentBodyId, currentDressId);

        // Only the head and body get the skin tint. The id is cast straight to SkinColor, so it
        // has to stay inside the enum's range.
        headImage.color = SkinColorMethods.GetColor((SkinColor)currentSkinColorId);
        bodyImage.color = SkinColorMethods.GetColor((SkinColor)currentSkinColorId);

        hairIdText.text = currentHairId.ToString();
        faceIdText.text = currentFaceId.ToString();
        bodyIdText.text = currentBodyId.ToString();
        dressIdText.text = currentDressId.ToString();
        sexIdText.text = currentGender.ToString();
        skinColorIdText.text = currentSkinColorId.ToString();
    }

    public void ChangeHair(bool increment)
    {
        // Steps by one and clamps to 1..40 for either gender, so pressing past an end leaves the
        // id unchanged; for example, 40 incremented stays 40.
        currentHairId = Mathf.Clamp(increment ? currentHairId + 1 : currentHairId - 1, 1, (currentGender == Gender.F) ? 40 : 40);
        hairImage.sprite = AssetBundleManager.Instance.GetHairSprite(currentGender, currentHairId);
        hairIdText.text = currentHairId.ToString();
    }

    public void ChangeFace(bool increment)
    {
        currentFaceId = Mathf.Clamp(increment ? currentFaceId + 1 : currentFaceId - 1, 1, (currentGender == Gender.F) ? 40 : 40);
        faceImage.sprite = AssetBundleManager.Instance.GetFaceSprite(currentGender, currentFaceId);
        faceIdText.text = currentFaceId.ToString();
    }

    public void ChangeBody(bool increment)
    {
        // Body ids run from 1 to 3. The dress sprite is fetched again here because it depends on
        // the body id.
        currentBodyId = Mathf.Clamp(increment ? currentBodyId + 1 : currentBodyId - 1, 1, (currentGender == Gender.F) ? 3 : 3);
        bodyImage.sprite = AssetBundleManager.Instance.GetBodySprite(currentGender, currentBodyId);
        dressImage.sprite = AssetBundleManager.Instance.GetDressSprite(currentGender, currentBodyId, currentDressId);
        bodyIdText.text = currentBodyId.ToString();
    }

    public void ChangeDress(bool increment)
    {
        // The dress upper bound comes from a per-body table indexed by currentBodyId - 1, since
        // body ids start at 1; for example, body 2 reads entry [1] of the female or male table.
        currentDressId = Mathf.Clamp(increment ? currentDressId + 1 : currentDressId - 1, 1, (currentGender == Gender.F) ? AssetBundleManager.TOTAL_NUMBER_OF_CUSTOMER_DRESS_PER_BODY_FEMALE[currentBodyId - 1] : AssetBundleManager.TOTAL_NUMBER_OF_CUSTOMER_DRESS_PER_BODY_MALE[currentBodyId - 1]);
        dressImage.sprite = AssetBundleManager.Instance.GetDressSprite(currentGender, currentBodyId, currentDressId);
        dressIdText.text = currentDressId.ToString();
    }

    public void ChangeGender()
    {
        // Flips between F and M and keeps the current part ids, then redraws every part because
        // all the sprites depend on gender.
        currentGender = (currentGender == Gender.F) ? Gender.M : Gender.F;

        RederCustomer();
    }

    public void ChangeSkinColor(bool increment)
    {
        // Clamped to the index range of SkinColor's declared values, so with five colours the
        // index stays within 0..4.
        currentSkinColorId = Mathf.Clamp(increment ? currentSkinColorId + 1 : currentSkinColorId - 1, 0, Enum.GetValues(typeof(SkinColor)).Length - 1);
        headImage.color = SkinColorMethods.GetColor((SkinColor)currentSkinColorId);
        bodyImage.color = SkinColorMethods.GetColor((SkinColor)currentSkinColorId);
        skinColorIdText.text = currentSkinColorId.ToString();
    }

}
