/*
 * Gives the chat input field keyboard focus whenever FocusOnChatInput is called.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ChatFocus : MonoBehaviour
{
    public InputField chatInput;
    void Start()
    {
    }
    public void FocusOnChatInput()
    {
        chatInput.ActivateInputField();
    }
}
