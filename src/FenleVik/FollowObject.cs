using DG.Tweening;
using plyGame;
using UnityEngine;

namespace FenleVik
{
	/// <summary>
	/// A screen-space UI element that stays over its target object, at offset from it, each frame.
	/// </summary>
	public class FollowObject : MonoBehaviour
	{
		public GameObject target;
		public Vector3 offset;
		/// <summary>
		/// Hides the element while the target is farther than hideDistance from the camera.
		/// </summary>
		public bool hideByDistance;
		public float hideDistance = 30f;
		/// <summary>
		/// Keeps the element hidden whatever the distance; Show and Hide still work.
		/// </summary>
		public bool forceHide;
		/// <summary>
		/// Fades group in and out instead of switching its alpha at once.
		/// </summary>
		public bool fadeInOut;
		public CanvasGroup group;

		const float FadeTime = 0.25f;
		bool hidden;

		protected virtual void OnEnable()
		{
			if (group == null)
				group = GetComponent<CanvasGroup>();
			if (group == null)
				group = gameObject.AddComponent<CanvasGroup>();
		}

		protected virtual void LateUpdate()
		{
			Camera cam = Player.Camera ? Player.Camera : Camera.main;
			if (target == null || cam == null)
				return;
			Vector3 point = target.transform.position + offset;
			transform.position = cam.WorldToScreenPoint(point);
			if (forceHide)
				return;
			bool far = hideByDistance && Vector3.Distance(cam.transform.position, point) > hideDistance;
			if (far && !hidden)
				Hide();
			else if (!far && hidden)
				Show();
		}

		public void Hide()
		{
			hidden = true;
			SetAlpha(0f);
		}

		public void Show()
		{
			hidden = false;
			SetAlpha(1f);
		}

		void SetAlpha(float alpha)
		{
			if (group == null)
				return;
			group.DOKill();
			if (fadeInOut)
				group.DOFade(alpha, FadeTime);
			else
				group.alpha = alpha;
		}
	}
}
