using UnityEngine;
using UnityEngine.UI;

public class CustomInputField : InputField
{
    /// <summary>
    /// Ignore this member as it's used to override the base keyboard opened event
    /// </summary>
    private TouchScreenKeyboard _openedKeyboard;

    /// <summary>
    /// Called when the end edit
    /// </summary>
    public void OnEndEdit()
    {
        if (TouchScreenKeyboard.isSupported && _openedKeyboard != null)
        {
            // Copies the captured keyboard's text into the field; skipped when no keyboard was
            // captured.
            text = _openedKeyboard.text;
        }
    }

    /// <summary>
    /// Called when the input value is changed
    /// </summary>
    public void OnValueChange()
    {
        if (TouchScreenKeyboard.isSupported)
        {
            // Keeps the base keyboard reference for OnEndEdit.
            _openedKeyboard = m_Keyboard;
        }
    }
}
