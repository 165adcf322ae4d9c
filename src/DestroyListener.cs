/*
 * Fires onDestroy when the object is destroyed in play mode, then drops all of its listeners.
 */
using UnityEngine;
using UnityEngine.Events;
using plyGame;

public class DestroyListener : MonoBehaviour 
{
	public UnityEvent onDestroy = new UnityEvent();

	void OnDestroy()
	{
		if(Application.isPlaying && onDestroy != null)
		{
			onDestroy.Invoke();
			onDestroy.RemoveAllListeners();
		}
	}
}
