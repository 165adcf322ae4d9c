/*
 * Sets its own GameObject active when the component wakes.
 */
using UnityEngine;

public class DisableIfNotMobile : MonoBehaviour
{
	void Awake()
	{
		gameObject.SetActive(true);
	}
}
