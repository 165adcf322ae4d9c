/*
 * Each frame, flags plyInput's mouse input as handled when the mouse or the first new touch is
 * over a UI element, or when the event system is already selecting.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using plyGame;

public class plyInputHandler : MonoBehaviour
{
  public plyInputHandler()
  {
  }

  public void Update()
  {
    #region Blox mouse flags

    // flag mouse as handled if over a UI element
    if (Input.touchCount > 0)
    {
      // The first touch is tested only in the frame it begins, and it is checked by its finger id.
      if (Input.GetTouch(0).phase == TouchPhase.Began)
      {
        if (EventSystem.current != null
            && (EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId)
            || EventSystem.current.alreadySelecting))
        {
          plyInput.MouseInputHandled = true;
        }
      }
    }

    if (EventSystem.current != null && (EventSystem.current.IsPointerOverGameObject()
        || EventSystem.current.alreadySelecting))
    {
      plyInput.MouseInputHandled = true;
    }

    #endregion
  }
}
