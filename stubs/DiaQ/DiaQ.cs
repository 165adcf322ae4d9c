// Stand-in for DiaQ (dialogue and quest system): DiaQEngine with its quest and graph managers and quest events,
// quests with conditions and rewards, dialogue nodes, and the quest value block.
using System;
using System.Collections.Generic;
using plyBloxKit;
using UnityEngine;

namespace DiaQ
{
	public class DiaQEngine : MonoBehaviour
	{
		public static DiaQEngine Instance { get; private set; }
		public static event Action<DiaQuest> onQuestAccepted, onQuestCompleted, onQuestRewarded;
		public DiaQQuestManager questManager = new DiaQQuestManager();
		public DiaQGraphManager graphManager = new DiaQGraphManager();

		static DiaQEngine() { Engine.Resetting += () => onQuestAccepted = onQuestCompleted = onQuestRewarded = null; }
		void Awake() { Instance = this; }

		internal static void QuestChanged(int state, DiaQuest q)
		{
			Action<DiaQuest> e = state == 0 ? onQuestAccepted : state == 1 ? onQuestCompleted : onQuestRewarded;
			if (e != null) e(q);
		}
	}

	public class DiaQQuestManager
	{
		public List<DiaQuest> quests = new List<DiaQuest>();
	}

	// The dialogue graph: the node waiting for the player's response (null when no dialogue runs) and the response sent to it.
	public class DiaQGraphManager
	{
		public DiaQNode_Dlg current;
		int response = -1;

		public DiaQNode_Dlg NodeWaitingForData() { return current; }
		public void SendDataToNode(int data) { response = data; }

		// Moves on to the node linked to the response sent; a response without a link ends the dialogue.
		public void UpdateGraph()
		{
			if (current != null && response >= 0) current = response < current.links.Length ? current.links[response] : null;
			response = -1;
		}
	}

	[Serializable]
	public class DiaQNode_Dlg
	{
		public string dialogueText = "";
		public string[] responses = new string[0];
		public DiaQNode_Dlg[] links = new DiaQNode_Dlg[0];
		public DiaQuest quest;

		public DiaQuest LinkedQuest() { return quest; }
		public string ParsedDialogueText(bool withQuestText = true) { return withQuestText && quest != null ? dialogueText + "\n" + quest.ParsedQuestText() : dialogueText; }
		public string ParsedResponseText(int i) { return responses[i]; }
	}

	// Setting accepted, completed or rewarded raises the matching DiaQEngine event when it becomes true.
	[Serializable]
	public class DiaQuest
	{
		public string name = "", text = "";
		public List<DiaQuestCondition> conditions = new List<DiaQuestCondition>();
		public List<DiaQuestReward> rewards = new List<DiaQuestReward>();
		bool mAccepted, mCompleted, mRewarded;

		public bool accepted { get { return mAccepted; } set { if (Set(ref mAccepted, value)) DiaQEngine.QuestChanged(0, this); } }
		public bool completed { get { return mCompleted; } set { if (Set(ref mCompleted, value)) DiaQEngine.QuestChanged(1, this); } }
		public bool rewarded { get { return mRewarded; } set { if (Set(ref mRewarded, value)) DiaQEngine.QuestChanged(2, this); } }
		public string ParsedQuestText() { return text; }
		public override string ToString() { return name; }

		static bool Set(ref bool field, bool value)
		{
			bool rising = value && !field;
			field = value;
			return rising;
		}
	}

	[Serializable]
	public class DiaQuestCondition
	{
		public string key = "", text = "";
		public int performedTimes, targetValue;
		public bool completed;
		public string ParsedConditionText() { return text; }
	}

	[Serializable]
	public class DiaQuestReward
	{
		[Serializable]
		public class KeyObject
		{
			public string dataProviderName, componentName, targetObjTypeData;
		}

		public string keyString = "";
		public KeyObject keyObject;
		public int value;
	}

	// Value block holding a DiaQuest.
	public class DiaQ_GetQuest_plyBlock : SystemObject_Value { }
}
