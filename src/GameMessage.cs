/*
 * Shows one short on-screen text message at a time through a single static instance. Static Show
 * queues text until an instance exists, and that instance's Start shows the queued messages. Each
 * display restarts a DOTween sequence that pops the panel in, holds it, fades it out and then
 * deactivates it.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class GameMessage : MonoBehaviour
{
	static GameMessage mInst;

	public float fadeInSpeed = 0.3f;
	public float fadeOutSpeed = 3f;
	public Ease fadeEase = Ease.OutExpo;

	public float scaleSpeed = 0.8f;
	public Ease scaleEase = Ease.OutElastic;

	public float delayBeforeHide = 2f;

	public CanvasGroup group;
	public Text text;
	private Sequence seq;

	void Awake()
	{
		mInst = this;

		if(group.gameObject.activeInHierarchy)
		{
			group.gameObject.SetActive (false);
		}

		Reset ();
	}

	/// <summary>
	/// The queue is copied and then cleared, and the queued messages are shown delayBeforeHide + 2
	/// seconds apart.
	/// </summary>
	System.Collections.IEnumerator Start()
	{
		if(messageQueue.Count > 0)
		{
			List<string> pending = new List<string>(messageQueue);
			messageQueue.Clear ();
			for (int i = 0, imax = pending.Count; i < imax; i++) 
			{
				Show (pending[i]);
				yield return new WaitForSeconds (delayBeforeHide + 2);
			}
		}
	}

	void Reset()
	{
		group.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
		group.alpha = 0f;
	}

	void Show()
	{
		if(!group.gameObject.activeInHierarchy)
		{
			group.gameObject.SetActive (true);
		}

		Reset ();

		// Killing the previous sequence lets a new message restart the animation instead of being
		// hidden by the old fade-out and its deactivate callback.
		if(seq != null)
		{
			seq.Kill();
		}

		seq = DOTween.Sequence ();
		seq.Append (group.DOFade (1, 0.8f).SetEase (Ease.OutExpo));
		seq.Join (group.transform.DOScale (Vector3.one, 0.8f).SetEase (Ease.OutElastic));

		// With delayBeforeHide at 2, the text stays visible for about 0.8 + 2 + 3 = 5.8 seconds.
		seq.Append (group.DOFade (0, 3f).SetEase (Ease.OutExpo).SetDelay (delayBeforeHide));
		seq.AppendCallback (delegate {
			group.gameObject.SetActive (false);
		});
	}

	static List<string> messageQueue = new List<string>();

	public static void Show (string text)
	{
		if(mInst == null)
		{
			Debug.LogWarning("There is no instance GameMessages set.");
			messageQueue.Add(text);
			return;
		}

		mInst.Show ();
		mInst.text.text = text;
	}
}
