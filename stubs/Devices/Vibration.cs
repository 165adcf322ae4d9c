// Stand-in for the phone's vibrator (the native vibrate plug-in behind Vibration.Vibrate): records each request and logs it.
using UnityEngine;

public static class Vibration
{
	public static long lastMilliseconds;
	public static int count;

	public static void Vibrate(long milliseconds)
	{
		lastMilliseconds = milliseconds;
		count++;
		Debug.Log("[Vibration] " + milliseconds + " ms");
	}
}
