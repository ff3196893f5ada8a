/*
 * Tablet home screen: shows the avatar portrait, nickname, fame level name and used-over-total
 * counts for employees and inventory slots. Each section button plays the tablet sound and then
 * asks the parent TabletCanvas to switch section. Most buttons do this through a state string
 * passed to StateChange, while the items button uses InitializeItemsSection instead.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TabletSectionSelection : MonoBehaviour
{
    [SerializeField]
    private Image avatarPortrait = default;
    [SerializeField]
    private TextMeshProUGUI playerName = default;
    [SerializeField]
    private TextMeshProUGUI playerLevel = default;
    [SerializeField]
    private TextMeshProUGUI employeesNumber = default;
    [SerializeField]
    private TextMeshProUGUI itemsNumber = default;

    public void Initialize()
    {
        avatarPortrait.sprite = AssetBundleManager.Instance.GetAvatarPortraitImage(GameManager.Instance.Game.Player.AvatarId);

        playerName.text = GameManager.Instance.Game.Player.Nickname;

        playerLevel.text = FameLevelMethods.GetName(GameManager.Instance.Game.FameLevel);

        // Both counts are formatted as filled slots over total slots by TextService.
        employeesNumber.text = TextService.GetActualValueOnTotalValue(GameManager.Instance.Game.Shop.NumberOfFilledEmployeeSlots, GameManager.Instance.Game.Shop.NumberOfTotalEmployeeSlots);
        itemsNumber.text = TextService.GetActualValueOnTotalValue(GameManager.Instance.Game.Shop.NumberOfFilledInventorySlots, GameManager.Instance.Game.Shop.NumberOfTotalInventorySlots);
    }

    public void PlayerSectionButton()
    {
        SoundManager.Instance.PlayTabletButtonSound();
        // The parent canvas is looked up on every click, and the state name is a plain string
        // literal, so a misspelled name is not caught when compiling.
        GetComponentInParent<TabletCanvas>().StateChange("goPlayer");
    }

    public void EmployeesSectionButton()
    {
        SoundManager.Instance.PlayTabletButtonSound();
        GetComponentInParent<TabletCanvas>().StateChange("goEmployees");
    }

    public void ItemsSectionButton()
    {
        SoundManager.Instance.PlayTabletButtonSound();
        // The items section is opened through its own canvas method rather than a state string.
        GetComponentInParent<TabletCanvas>().InitializeItemsSection();
    }

    public void ShopSectionButton()
    {
        SoundManager.Instance.PlayTabletButtonSound();
        GetComponentInParent<TabletCanvas>().StateChange("goShop");
    }

    public void StatisticsSectionButton()
    {
        SoundManager.Instance.PlayTabletButtonSound();
        GetComponentInParent<TabletCanvas>().StateChange("goStatistics");
    }
}
