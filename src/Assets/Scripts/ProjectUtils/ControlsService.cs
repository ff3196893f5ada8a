/*
 * Maps Unity keyboard and mouse input to game actions as static checks polled each frame; checks
 * based on GetKeyDown are true only on the frame the key goes down.
 */
using UnityEngine;

public static class ControlsService {

    public static bool GetCloseWindowKeyPressed() {
        // Escape also satisfies GetOptionsKeyPressed, so both report true on the same press and
        // the caller decides which one wins.
        return Input.GetKeyDown(KeyCode.Mouse1) || Input.GetKeyDown(KeyCode.Escape);
    }

    public static bool GetOptionsKeyPressed() {
        return Input.GetKeyDown(KeyCode.Escape);
    }

    public static bool GetDealKeyPressed() {
        return Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter);
    }

    public static bool GetNoDealKeyPressed() {
        return Input.GetKeyDown(KeyCode.Delete) || Input.GetKeyDown(KeyCode.KeypadPeriod);
    }

    /// <summary>
    /// When keyDown is true, the offer steps once per press; when false, held keys are read so the
    /// step repeats. The scroll wheel counts in both modes, upward here and downward in the
    /// decrement check.
    /// </summary>
    public static bool GetIncrementOfferKeyPressed(bool keyDown) {
        if (keyDown) {
            return Input.GetKeyDown(KeyCode.PageUp) || Input.GetKeyDown(KeyCode.KeypadPlus) || Input.mouseScrollDelta.y > 0f;
        } else {
            return Input.GetKey(KeyCode.PageUp) || Input.GetKey(KeyCode.KeypadPlus) || Input.mouseScrollDelta.y > 0f;
        }
    }

    public static bool GetDecrementOfferKeyPressed(bool keyDown) {
        if (keyDown) {
            return Input.GetKeyDown(KeyCode.PageDown) || Input.GetKeyDown(KeyCode.KeypadMinus) || Input.mouseScrollDelta.y < 0f;
        } else {
            return Input.GetKey(KeyCode.PageDown) || Input.GetKey(KeyCode.KeypadMinus) || Input.mouseScrollDelta.y < 0f;
        }
    }

    public static bool GetTabletKeyPressed() {
        return Input.GetKeyDown(KeyCode.Tab);
    }

    /// <summary>
    /// Reads only the top-row digit keys, not keypad digits.
    /// </summary>
    public static bool GetDialogueChoiceButton1Pressed() {
        return Input.GetKeyDown(KeyCode.Alpha1);
    }

    public static bool GetDialogueChoiceButton2Pressed() {
        return Input.GetKeyDown(KeyCode.Alpha2);
    }

    public static bool GetDialogueChoiceButton3Pressed() {
        return Input.GetKeyDown(KeyCode.Alpha3);
    }

    public static bool GetDialogueChoiceButton4Pressed() {
        return Input.GetKeyDown(KeyCode.Alpha4);
    }
}
