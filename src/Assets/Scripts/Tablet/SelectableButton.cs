/*
 * Marks a button as selected by showing its border and disabling clicks on it, and reverses both
 * when deselected.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectableButton : MonoBehaviour
{
    [SerializeField] private GameObject buttonBorder;

    public void SetSelected(bool isSelected)
    {
        buttonBorder.SetActive(isSelected);
        GetComponent<Button>().interactable = !isSelected;
    }
}
