/*
 * Plays left and right footstep clips through the child AudioSource, and swaps both clips by
 * season name.
 */
using UnityEngine;

public class Footsteps : MonoBehaviour {

	[Header("Setting")]
	public string type;
	public AudioClip f1;
	public AudioClip f2;

	public AudioClip summer1;
	public AudioClip summer2;
	public AudioClip winter1;
	public AudioClip winter2;

	private AudioSource source;

	void Start ()
	{
		// Needs a direct child named "center" carrying an AudioSource.
		source = transform.Find ("center").GetComponent<AudioSource>();
	}

	void Update () {

	}

	public void FootstepsL ()
	{
		source.PlayOneShot (f1);
	}

	public void FootstepsR ()
	{
		source.PlayOneShot (f2);
	}

	public void SetFootType (string t)
	{
		type = t;
		// Any other string still updates type but keeps the current clips.
		if (t == "Summer")
		{
			f1 = summer1;
			f2 = summer2;
		}
		else if (t == "Winter")
		{
			f1 = winter1;
			f2 = winter2;
		}
	}

}
