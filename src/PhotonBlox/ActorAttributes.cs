/*
 * Applies a list of attribute adjustments to the Actor on the same GameObject when OnActorReady
 * runs, but only where the PhotonView reports isMine, so the adjustments come from the owning
 * client alone. The PhotonView is found once and cached.
 */
using UnityEngine;
using System.Collections.Generic;
using plyGame;
using plyCommon;

namespace PhotonBlox{
	[RequireComponent(typeof(Actor))]
	public class ActorAttributes : MonoBehaviour {
		[System.Serializable]
		public class Attribute{
			public int value = 10;
			public string attribute = "Health";
			public plyGameObjectIdentifyingType identType = plyGameObjectIdentifyingType.name;
			public plyGame.ActorAttribute.ValueType valueType = plyGame.ActorAttribute.ValueType.simpleBonus;
		}
		private void OnActorReady(){
			if(photonView.isMine){
				ChangeStats(this.GetComponent<Actor>());
			}
		}

		private PhotonView mView;
		public PhotonView photonView{
			get{
				// Cached after the first lookup.
				if(mView == null){
					mView = PhotonView.Get(this.gameObject);
				}
				return mView;
			}
		}

		public List<Attribute> stats = new List<Attribute>();

		private void ChangeStats(Actor actor){

			for(int i = 0, count = stats.Count; i < count;i++){
				Attribute stat = stats[i];
				// Each entry is resolved by its attribute string and identType; an entry whose
				// valueType is none of the three handled kinds is passed over.
				plyGame.ActorAttribute at = actor.actorClass.GetAttribute(stat.attribute,stat.identType);
				if(stat.valueType == plyGame.ActorAttribute.ValueType.consumableValue){
					at.SetConsumableValue(at.ConsumableValue + stat.value, null);
				}
				else if(stat.valueType == plyGame.ActorAttribute.ValueType.baseValue){
					at.ChangeBaseValueBy(stat.value);
				}
				else if(stat.valueType == plyGame.ActorAttribute.ValueType.simpleBonus){
					at.SetSimpleBonus(stat.value);
				}
			}
		}
	}
}
