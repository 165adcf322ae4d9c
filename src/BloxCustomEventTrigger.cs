using System.Collections.Generic;
using UnityEngine;
using plyBloxKit;

/// <summary>
/// Fires a named event on the plyBlox of the same object and passes vars as numbered parameters.
/// </summary>
[UnityEngine.AddComponentMenu("plyGame/Misc/BloxCustomEventTrigger")]
[UnityEngine.RequireComponent (typeof(plyBlox))]
/// <summary>
/// Blox custom event trigger.
/// </summary>
public class BloxCustomEventTrigger : UnityEngine.MonoBehaviour
{
	public string eventName=null;
	plyBlox blox;
	public List<plyVar> vars = new List<plyVar>();
	
	protected void Start()
	{
		blox = this.gameObject.GetComponent<plyBlox>();
		
		if(blox == null) {
			Debug.LogError("plyBlox component not found on GameObject", this.gameObject);
		}
	}
	
	/// <summary>
	/// Once you have set the event name and any variables (they are passed as the parameters) you may call this function to trigger the event.
	/// </summary>
	public void TriggerEvent()
	{
		// If this is called before Start, or no plyBlox was found, nothing happens.
		if(blox == null) return;
		
		plyEvent e = blox.GetEvent(eventName);			
		if(e != null) {
			for(int i = 0; i < vars.Count; i++) {
				// Names are 1-based: vars[0] becomes param1 and vars[2] becomes param3.
				e.SetTempVarValue("param"+(i+1), vars[i].GetValue());
			}
			
			blox.RunEvent(e);
		}
		else {
			Debug.LogError("Could not find event: " + eventName, this.gameObject);	
		}
	}
	
}
