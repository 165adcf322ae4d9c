/*
 * Records in isDown whether a drag is in progress, between the two drag calls.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Joystick : MonoBehaviour
{
	public bool isDown;

	public void OnBeginDrag(PointerEventData eventData)
	{
		isDown = true;
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		isDown = false;
	}
}
