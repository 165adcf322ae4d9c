/*
 * Makes an on-screen joystick float. A press anywhere on this object moves the joystick's rect to
 * the touch point and fades its canvas group in. A release that is not the end of a drag fades it
 * back out. The start and end of a drag are handed to the joystick, so it picks up a drag that
 * began here.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class JoystickFloating : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, IBeginDragHandler, IEndDragHandler
{
	public RectTransform targetRect;
	public CanvasGroup targetCanvas;
	public Joystick targetJoystick;
	private bool isActive, isDragging;
	public float activeAlpha = 1f;
	public float activeAlphaSpeed = 0.1f;
	public float inactiveAlpha = 0.5f;
	public float inactiveAlphaSpeed = 0.3f;

	public void OnPointerDown(PointerEventData eventData)
	{
		if(isActive == false)
		{
			// Running tweens are killed first so an unfinished fade-out does not compete with this
			// fade-in.
			targetCanvas.DOKill();
			targetCanvas.DOFade(activeAlpha, activeAlphaSpeed);
			isActive = true;
		}

		Vector2 localPoint;
		// The point is converted into the parent's space because localPosition is measured there.
		// If the conversion fails, the joystick stays where it was.
		if(RectTransformUtility.ScreenPointToLocalPointInRectangle((RectTransform)targetRect.parent, eventData.position, eventData.pressEventCamera, out localPoint))
		{
			targetRect.localPosition = localPoint;
		}
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		// The isActive check keeps a fade from starting again when the joystick is already faded
		// out.
		if(isActive == true && eventData.dragging == false)
		{
			targetCanvas.DOKill();
			targetCanvas.DOFade(inactiveAlpha, inactiveAlphaSpeed);
			isActive = false;
		}
	}

	public void OnPointerEnter(PointerEventData eventData)
	{

	}

	public void OnPointerExit(PointerEventData eventData)
	{

	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		targetJoystick.OnBeginDrag(eventData);
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		targetJoystick.OnEndDrag(eventData);
	}
}
