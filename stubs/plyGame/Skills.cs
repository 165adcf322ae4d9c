// Stand-in for plyGame (plyRPG) skills: Skill, the SkillsAsset definitions, the Skill value block and a player's ActionSlots.
using System.Collections.Generic;
using plyBloxKit;
using plyCommon;
using UnityEngine;

namespace plyGame
{
	public class Skill : ScriptableObject
	{
		public UniqueID id = new UniqueID();
		public BasicDefinition def = new BasicDefinition();
		public float cooldownTimeout, executionTimeout;
	}

	// Value block holding a Skill.
	public class Skill_plyBlock : SystemObject_Value { }

	public class SkillsAsset : ScriptableObject
	{
		public List<Skill> skills = new List<Skill>();
		public static SkillsAsset Instance { get { return GameGlobal.Instance.Asset<SkillsAsset>(); } }
		public Skill GetDefinition(UniqueID id) { return skills.Find(s => s.id == id); }
		public Skill GetDefinition(string n, plyGameObjectIdentifyingType t) { return skills.Find(s => s.def.Is(n, t, s.name)); }
		public UniqueID GetDefinitionUniqueId(string n, plyGameObjectIdentifyingType t) { Skill s = GetDefinition(n, t); return s == null ? null : s.id; }
		public string[] GetNames() { return skills.ConvertAll(s => s.def.screenName).ToArray(); }
	}

	// The skills bound to a player's action slots; triggering a slot queues its skill on the player's actor.
	public class ActionSlots
	{
		public enum SlotType { Empty, Skill, Item }
		public PlayerBaseController owner;
		Dictionary<int, object> slots = new Dictionary<int, object>();

		public void EquipSkill(int slot, UniqueID id)
		{
			Skill s = owner.actor ? owner.actor.knownSkills.Find(k => k.id == id) : null;
			if (s == null) s = SkillsAsset.Instance.GetDefinition(id);
			if (s != null) slots[slot] = s;
		}

		public void ClearSlot(int slot) { slots.Remove(slot); }
		public object GetEquippedNfo(int slot) { object o; slots.TryGetValue(slot, out o); return o; }
		public SlotType EquippedType(int slot) { object o = GetEquippedNfo(slot); return o is Skill ? SlotType.Skill : o is Item ? SlotType.Item : SlotType.Empty; }

		public void TriggerSlot(int slot)
		{
			Skill s = GetEquippedNfo(slot) as Skill;
			if (s != null && owner.actor) owner.actor.QueueSkillForExecution(s, false);
		}
	}
}
