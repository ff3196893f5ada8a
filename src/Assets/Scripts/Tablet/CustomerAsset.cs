/*
 * Draws a customer from five layered images. The sprites come from AssetBundleManager, chosen by
 * the customer's gender and appearance ids, and the skin colour tints some of the layers.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomerAsset : MonoBehaviour
{
    [SerializeField] private Image headImage, hairImage, faceImage, bodyImage, dressImage;

    // Disegna il cliente con le parti del suo aspetto; un personaggio degli incontri non ne ha
    public void Initialize(Customer customer)
    {
        bool hasAppearance = customer.Type != CustomerType.ENCOUNTER;
        foreach (Image image in new[] { headImage, hairImage, faceImage, bodyImage, dressImage })
        {
            // All five images are switched together before the early return. An encounter customer
            // shown after a regular one therefore hides the previous parts.
            image.gameObject.SetActive(hasAppearance);
        }
        if (!hasAppearance)
        {
            return;
        }

        Gender gender = customer.Generality.Gender;
        headImage.sprite = AssetBundleManager.Instance.GetHeadSprite(gender);
        hairImage.sprite = AssetBundleManager.Instance.GetHairSprite(gender, customer.HairId);
        faceImage.sprite = AssetBundleManager.Instance.GetFaceSprite(gender, customer.FaceId);
        bodyImage.sprite = AssetBundleManager.Instance.GetBodySprite(gender, customer.BodyId);
        // The dress sprite is looked up by body id as well as dress id.
        dressImage.sprite = AssetBundleManager.Instance.GetDressSprite(gender, customer.BodyId, customer.DressId);

        // Only the head and body take the skin colour; this method leaves hair, face and dress
        // untinted.
        headImage.color = SkinColorMethods.GetColor(customer.SkinColor);
        bodyImage.color = SkinColorMethods.GetColor(customer.SkinColor);
    }
}
