/*
 * Draws a task's progress bar: the icon is chosen by task type and the slider fills as the task's
 * remaining life drops. The duration comes from the task type, the assigned employee's level and
 * the item, and the two labels show the days left.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RunningTask : MonoBehaviour
{
    [SerializeField] private Image leftIcon;
    [SerializeField] private Image rightIcon;
    [SerializeField] private Slider taskSlider;
    [SerializeField] private TextMeshProUGUI sliderLabel1;
    [SerializeField] private TextMeshProUGUI sliderLabel2;
    [SerializeField] private Sprite repairIcon;
    [SerializeField] private Sprite examineIcon;
    [SerializeField] private Sprite forgeIcon;
    [SerializeField] private Sprite pawnIcon;

    public void Initialize(InventoryItemTask task)
    {
        // The employee can be null here; the duration is then computed with level 0.
        var employee = GameManager.Instance.Game.Shop.GetEmployee(task.EmployeeId);
        var item = GameManager.Instance.Game.Shop.GetInventoryItem(task.InventoryItemId).Item;

        leftIcon.sprite = GetTaskIcon(task.Type);
        rightIcon.sprite = leftIcon.sprite;

        taskSlider.maxValue = InventoryItemTaskTypeMethods.GetTaskDuration(task.Type, 
            employee != null ? employee.Level : 0, item);
        // The slider fills with elapsed time: a duration of 5 with Life 2 gives a value of 3 out
        // of 5.
        taskSlider.value = taskSlider.maxValue - task.Life;

        sliderLabel1.text = TextService.DaysLeft(task.Life);
        sliderLabel2.text = sliderLabel1.text;
    }

    private Sprite GetTaskIcon(InventoryItemTaskType taskType)
    {
        // Both estimate types share the examine icon and both pawn types share the pawn icon; any
        // other type logs an error and returns a null sprite.
        switch (taskType)
        {
            case InventoryItemTaskType.ESTIMATE:
            case InventoryItemTaskType.ESTIMATE_WITH_TREASURE:
                return examineIcon;
            case InventoryItemTaskType.RESTORE:
                return repairIcon;
            case InventoryItemTaskType.FORGE:
                return forgeIcon;
            case InventoryItemTaskType.PAWN_RETURN:
            case InventoryItemTaskType.PAWN_ESCAPE:
                return pawnIcon;
            default:
                Debug.LogError("Richiesta icona per professione non compatibile: " + taskType);
                return null;
        }
    }
}
