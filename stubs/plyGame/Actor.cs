// Stand-in for plyGame (plyRPG) actors: Actor with its class, attributes, factions and skills, the shared
// definitions and identifying types, Targetable/InteractObject and the object destroyer.
using System.Collections;
using System.Collections.Generic;
using plyCommon;
using UnityEngine;

namespace plyGame
{
	public enum plyGameObjectIdentifyingType { ObjectName, ScreenName, Id, ShortName, Meta, Name = ObjectName, name = ObjectName, ByName = ObjectName, screenName = ScreenName }

	public enum StatusTowardsOther { Friendly, Neutral, Hostile }

	// Names, texts and icons of a definition (actor, class, attribute, skill, item, faction, interact object).
	[System.Serializable]
	public class BasicDefinition
	{
		public string screenName = "", shortName = "", meta = "", ident = "", description = "";
		public Sprite[] sprites = new Sprite[3];

		// True when s names this definition the given way; the name ways compare objectName.
		public bool Is(string s, plyGameObjectIdentifyingType t, string objectName)
		{
			switch (t)
			{
				case plyGameObjectIdentifyingType.ScreenName: return screenName == s;
				case plyGameObjectIdentifyingType.Id: return ident == s;
				case plyGameObjectIdentifyingType.ShortName: return shortName == s;
				case plyGameObjectIdentifyingType.Meta: return meta == s;
				default: return objectName == s;
			}
		}
	}

	public class Targetable : MonoBehaviour
	{
		public enum Type { Actor, Item, Object, Photon_Actor }
		public Type type;
		public Type TargetableType() { return type; }
	}

	public class InteractObject : Targetable
	{
		public BasicDefinition def = new BasicDefinition();
	}

	// An attribute: Value is base plus bonus; a consumable value (like current HP) runs from 0 to Value.
	[System.Serializable]
	public class ActorAttribute
	{
		public enum ValueType { Auto, ConsumableCurr, BaseValue, SimpleBonus, consumableValue = ConsumableCurr, baseValue = BaseValue, simpleBonus = SimpleBonus, CONSUMABLE = ConsumableCurr, BASE = BaseValue, BONUS = SimpleBonus, Consumable = ConsumableCurr, Base = BaseValue, Modifier = SimpleBonus }

		[System.Serializable]
		public class Data
		{
			public int baseValue;
			public plyCurve levelCurve;
		}

		public UniqueID id = new UniqueID();
		public BasicDefinition def = new BasicDefinition();
		public Data data = new Data();
		public float ConsumableValue, lastConsumableValue, BonusValue;
		public GameObject lastInfluence;
		List<System.Action<object, object[]>> listeners = new List<System.Action<object, object[]>>();

		public float Value { get { return data.baseValue + BonusValue; } }
		public void RegisterChangeListener(System.Action<object, object[]> f) { listeners.Add(f); }
		public void RemoveChangeListener(System.Action<object, object[]> f) { listeners.Remove(f); }

		public void SetConsumableValue(float v, GameObject influence = null)
		{
			lastConsumableValue = ConsumableValue;
			ConsumableValue = Mathf.Clamp(v, 0f, Value);
			lastInfluence = influence;
			Changed();
		}

		public void SetBaseValue(int v) { data.baseValue = v; Changed(); }
		public void ChangeBaseValueBy(int v) { SetBaseValue(data.baseValue + v); }
		public void SetSimpleBonus(int v) { BonusValue = v; Changed(); }
		public void ChangeSimpleBonus(int v) { SetSimpleBonus((int)BonusValue + v); }

		// The base value follows the level curve, when the attribute has one.
		public void LevelChanged(int level)
		{
			if (data.levelCurve != null && data.levelCurve.values != null && data.levelCurve.values.Length > 0) SetBaseValue(data.levelCurve.GetYValue(level - 1));
		}

		// Listeners get the attribute and (max, current).
		void Changed()
		{
			if (ConsumableValue > Value) ConsumableValue = Value;
			foreach (System.Action<object, object[]> f in listeners.ToArray()) f(this, new object[] { Value, ConsumableValue });
		}

		public ActorAttribute Copy()
		{
			ActorAttribute a = (ActorAttribute)MemberwiseClone();
			a.data = new Data { baseValue = data.baseValue, levelCurve = data.levelCurve };
			a.listeners = new List<System.Action<object, object[]>>();
			return a;
		}
	}

	[System.Serializable]
	public class ActorClass
	{
		public UniqueID id = new UniqueID(), hpAttribId = new UniqueID(), xpAttribId = new UniqueID();
		public BasicDefinition def = new BasicDefinition();
		public List<ActorAttribute> attributes = new List<ActorAttribute>();
		public int currLevel = 1, maxLevel = 1;
		// XP needed for each level; point 0 is level 1.
		public plyCurve xpCurve;

		public ActorAttribute HP { get { return string.IsNullOrEmpty(hpAttribId.id) ? null : GetAttribute(hpAttribId); } }
		public ActorAttribute XP { get { return string.IsNullOrEmpty(xpAttribId.id) ? null : GetAttribute(xpAttribId); } }
		public int LevelToXP(int level) { return xpCurve == null || xpCurve.values == null ? 0 : xpCurve.GetYValue(level - 1); }
		public ActorAttribute GetAttribute(UniqueID id) { return attributes.Find(a => a.id == id); }
		public ActorAttribute GetAttribute(string s, plyGameObjectIdentifyingType t) { return attributes.Find(a => a.def.Is(s, t, a.def.screenName)); }

		public ActorClass Copy()
		{
			ActorClass c = (ActorClass)MemberwiseClone();
			c.attributes = attributes.ConvertAll(a => a.Copy());
			return c;
		}
	}

	public class ActorClassesAsset : ScriptableObject
	{
		public List<ActorClass> classes = new List<ActorClass>();
		public static ActorClassesAsset Instance { get { return GameGlobal.Instance.Asset<ActorClassesAsset>(); } }
		public ActorClass GetDefinition(UniqueID id) { return classes.Find(c => c.id == id); }
	}

	[System.Serializable]
	public class ActorFaction
	{
		public UniqueID id = new UniqueID();
		public BasicDefinition def = new BasicDefinition();
		public List<UniqueID> friendly = new List<UniqueID>(), hostile = new List<UniqueID>();

		public StatusTowardsOther StatusTowards(ActorFaction f)
		{
			return f.id == id || friendly.Contains(f.id) ? StatusTowardsOther.Friendly : hostile.Contains(f.id) ? StatusTowardsOther.Hostile : StatusTowardsOther.Neutral;
		}

		public override string ToString() { return def.screenName; }
	}

	public class ActorFactionManager : ScriptableObject
	{
		public List<ActorFaction> factions = new List<ActorFaction>();
		public static ActorFactionManager Instance { get { return GameGlobal.Instance.Asset<ActorFactionManager>(); } }
		public ActorFaction GetRuntimeByIdent(string s, plyGameObjectIdentifyingType t) { return factions.Find(f => f.def.Is(s, t, f.def.screenName)); }
	}

	// What happens to a dead actor's object: after opt_c seconds it is destroyed, sinking opt_a at opt_b per second first for SinkAndDestroy.
	[System.Serializable]
	public class ObjectDestroyerHandler
	{
		public enum DestroyMethod { None = -1, Destroy, SinkAndDestroy }
		public DestroyMethod method = DestroyMethod.None;
		public float opt_a = 1f, opt_b = 1f, opt_c = 10f;

		public IEnumerator Run(Actor a)
		{
			yield return new WaitForSeconds(opt_c);
			Transform t = a.transform;
			Vector3 p = t.position - new Vector3(0f, Mathf.Abs(opt_a), 0f);
			while (method == DestroyMethod.SinkAndDestroy && a.IsDead() && t.position != p)
			{
				t.position = Vector3.MoveTowards(t.position, p, opt_b * Time.deltaTime);
				yield return null;
			}
			if (a.IsDead()) Object.Destroy(a.gameObject);
		}
	}

	// A character. Its messages go to the components on its object: OnActorReady, OnActorDeath, OnActorRestored,
	// OnAttributeChange, OnHPChanged, OnXPChanged, OnLevelChanged, OnLearnSkill, OnUnLearnSkill, OnUsesSkill.
	public class Actor : MonoBehaviour
	{
		public UniqueID classId = new UniqueID();
		public ActorClass actorClass;
		public BasicDefinition def = new BasicDefinition();
		public int startLevel = 1;
		public bool isPlayer, autoDetectDeath = true, persistenceOn = true;
		public List<ActorFaction> factions = new List<ActorFaction>();
		public List<Skill> knownSkills = new List<Skill>();
		public Skill queuedSkill, executingSkill;
		public ObjectDestroyerHandler objectDestroyer = new ObjectDestroyerHandler();
		bool dead;
		float executionEnd;
		Dictionary<Skill, float> readyAt = new Dictionary<Skill, float>();

		public CharacterControllerBase character { get { return GetComponent<CharacterControllerBase>(); } }

		public StatusTowardsOther statusTowardsPlayer
		{
			get
			{
				Actor p = Player.Instance ? Player.Instance.actor : null;
				return p ? HighestStatusToTarget(p) : StatusTowardsOther.Neutral;
			}
		}

		// The class comes from classId when none is set; consumables start full.
		void Start()
		{
			if (actorClass == null)
			{
				ActorClass d = ActorClassesAsset.Instance.GetDefinition(classId);
				if (d != null) actorClass = d.Copy();
			}
			if (actorClass != null)
			{
				actorClass.currLevel = startLevel;
				foreach (ActorAttribute a in actorClass.attributes)
				{
					a.LevelChanged(startLevel);
					a.ConsumableValue = a.Value;
					a.RegisterChangeListener(AttributeChanged);
				}
			}
			SendMessage("OnActorReady", SendMessageOptions.DontRequireReceiver);
		}

		void Send(string message, object arg) { SendMessage(message, arg, SendMessageOptions.DontRequireReceiver); }

		void AttributeChanged(object sender, object[] args)
		{
			ActorAttribute a = (ActorAttribute)sender;
			Send("OnAttributeChange", a);
			if (a == actorClass.HP)
			{
				Send("OnHPChanged", a);
				if (autoDetectDeath && a.ConsumableValue <= 0f) Kill();
			}
			if (a != actorClass.XP) return;
			Send("OnXPChanged", a);
			while (actorClass.currLevel < actorClass.maxLevel && a.Value >= actorClass.LevelToXP(actorClass.currLevel + 1))
			{
				actorClass.currLevel++;
				foreach (ActorAttribute x in actorClass.attributes) x.LevelChanged(actorClass.currLevel);
				Send("OnLevelChanged", actorClass.currLevel);
			}
		}

		public bool IsDead() { return dead; }

		public void Kill()
		{
			if (dead) return;
			dead = true;
			queuedSkill = executingSkill = null;
			SendMessage("OnActorDeath", SendMessageOptions.DontRequireReceiver);
			if (objectDestroyer.method != ObjectDestroyerHandler.DestroyMethod.None) StartCoroutine(objectDestroyer.Run(this));
		}

		// Back to life with full HP.
		public void Restore()
		{
			if (!dead) return;
			dead = false;
			if (actorClass != null && actorClass.HP != null) actorClass.HP.SetConsumableValue(actorClass.HP.Value);
			SendMessage("OnActorRestored", SendMessageOptions.DontRequireReceiver);
		}

		public void DisablePersistence() { persistenceOn = false; }
		public string ObjectPrettyName() { return string.IsNullOrEmpty(def.screenName) ? name : def.screenName; }

		public void JoinFaction(UniqueID id, bool skipIfMember)
		{
			if (skipIfMember && factions.Exists(f => f.id == id)) return;
			ActorFaction faction = ActorFactionManager.Instance.factions.Find(f => f.id == id);
			if (faction != null) factions.Add(faction);
		}

		// The most hostile status of any of these factions towards any of the other's; Neutral without factions.
		public StatusTowardsOther HighestStatusToTarget(Actor other)
		{
			if (other == null || factions.Count == 0 || other.factions.Count == 0) return StatusTowardsOther.Neutral;
			StatusTowardsOther s = StatusTowardsOther.Friendly;
			foreach (ActorFaction a in factions)
				foreach (ActorFaction b in other.factions)
					if (a.StatusTowards(b) > s) s = a.StatusTowards(b);
			return s;
		}

		public void LearnSkill(UniqueID id, bool notify, bool skipIfKnown)
		{
			Skill s = SkillsAsset.Instance.GetDefinition(id);
			if (s == null || (skipIfKnown && knownSkills.Contains(s))) return;
			knownSkills.Add(s);
			if (notify) Send("OnLearnSkill", s);
		}

		public void UnlearnSkill(UniqueID id)
		{
			Skill s = knownSkills.Find(k => k.id == id);
			if (s == null) return;
			knownSkills.Remove(s);
			Send("OnUnLearnSkill", s);
		}

		// Queues a known skill (learning it when learn is set) that is not cooling down; Update executes it.
		public bool QueueSkillForExecution(Skill s, bool learn)
		{
			float t;
			if (s == null || dead || (readyAt.TryGetValue(s, out t) && Time.time < t)) return false;
			if (!knownSkills.Contains(s))
			{
				if (!learn) return false;
				knownSkills.Add(s);
			}
			queuedSkill = s;
			return true;
		}

		void Update()
		{
			if (executingSkill != null && Time.time >= executionEnd) executingSkill = null;
			if (queuedSkill == null || executingSkill != null) return;
			executingSkill = queuedSkill;
			queuedSkill = null;
			executionEnd = Time.time + executingSkill.executionTimeout;
			readyAt[executingSkill] = executionEnd + executingSkill.cooldownTimeout;
			Send("OnUsesSkill", executingSkill);
		}
	}
}
