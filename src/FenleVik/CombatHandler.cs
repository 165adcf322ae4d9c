/*
 * Tracks whether this actor is in combat from HP drops and runs the "On Combat" and "On Out of
 * Combat" blox events. Each accepted drop adds to a counter and restarts a coroutine that drains
 * it in 0.1 s steps, then waits timer seconds before leaving combat. The state is mirrored in the
 * blox local variable "InCombat".
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using plyBloxKit;
using plyGame;

namespace FenleVik
{
	[AddComponentMenu("")]
	[RequireComponent(typeof(PlayerBaseController))]
	public class CombatHandler : plyEventHandler
	{
		private ActorHandler ch;
		
		/// <summary>
		/// Time before which further HP changes are ignored; it is set one second past each
		/// accepted hit.
		/// </summary>
		private float lastCall;
		private float counter;
		/// <summary>
		/// Seconds to wait after the counter drains; Start replaces it with the global "CombatTime"
		/// variable when that is defined.
		/// </summary>
		private float timer = 30;
		private bool inCombat;
		
		private List<plyEvent> combatEvents = new List<plyEvent>();
		private List<plyEvent> outOfCombatEvents = new List<plyEvent>();
		
		void Start()
		{
			ch = base.GetComponent<ActorHandler>();
			bloxObject.SetLocalVarValue("InCombat", false);
			if(bloxObject.BloxGlobal.VariableDefined ("CombatTime"))
			{
				timer = (float)bloxObject.BloxGlobal.GetVarValue ("CombatTime");
			}
		}
		
		void OnEnable()
		{
			if(ch == null)
			{
				ch = base.GetComponent<ActorHandler> ();
			}
			
			ch.onHPChanged.AddListener(OnHPChanged);
			
			// OnDisable stops all coroutines, so a pending out-of-combat countdown is restarted
			// when the component is enabled again.
			if(inCombat)
			{
				StartCoroutine(OutOfCombat());
			}
		}
		
		void OnDisable()
		{
			if(ch == null)
			{
				ch = base.GetComponent<ActorHandler> ();
			}
			
			ch.onHPChanged.RemoveListener(OnHPChanged);
			StopAllCoroutines();
		}
		
		private void OnHPChanged(ActorAttribute att)
		{
			// Only a drop in the consumable value counts, and only once lastCall has passed.
			if(Time.time > lastCall && 
				att.ConsumableValue < att.lastConsumableValue)
			{
				counter += Time.deltaTime;
				
				// Restarted on every accepted hit. Example: one hit at 60 fps adds about
				// 0.017, which takes one 0.1 s step to drain, then timer seconds pass before
				// combat ends.
				StopAllCoroutines();
				StartCoroutine(OutOfCombat());
				
				if(!inCombat)
				{
					RunEvents (combatEvents, 
						new plyEventArg("attacker", att.lastInfluence));
					
					inCombat = true;
					bloxObject.SetLocalVarValue("InCombat", true);
				}
			
				lastCall = Time.time + 1f;
			}
		}
		
		private IEnumerator OutOfCombat()
		{
			while(counter > 0)
			{
				counter -= 0.1f;
				yield return new WaitForSeconds(0.1f);
			}
			
			yield return new WaitForSeconds (timer);
			inCombat = false;
			bloxObject.SetLocalVarValue("InCombat", false);
			RunEvents (outOfCombatEvents);
		}
		
		public override void StateChanged()
		{
			combatEvents = new List<plyEvent>();
			outOfCombatEvents = new List<plyEvent>();
		}
		
		public override void AddEvent(plyEvent e)
		{
			switch(e.uniqueIdent)
			{
				case "On Combat":
					combatEvents.Add(e);
					break;
				case "On Out of Combat":
					outOfCombatEvents.Add(e);
					break;
			}
		}
		
		public override void CheckEvents()
		{
			this.enabled = combatEvents.Count > 0 || outOfCombatEvents.Count > 0;
			combatEvents.TrimExcess();
			outOfCombatEvents.TrimExcess();
		}
	}
}
