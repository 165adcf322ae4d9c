// Stand-in for UnityEngine animation: Animator keeps its bool/trigger parameters and the state last played (no state machine runs; a trigger stays set), legacy Animation keeps its playing state.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Avatar : Object { }

	public class RuntimeAnimatorController : Object { }

	public struct AnimatorStateInfo
	{
		internal string stateName;
		// Matches the bare state name or the layer-qualified path ("Base Layer.Idle").
		public bool IsName(string name) { return !string.IsNullOrEmpty(stateName) && (name == stateName || name.EndsWith("." + stateName)); }
	}

	public class Animator : Behaviour
	{
		public Avatar avatar;
		public RuntimeAnimatorController runtimeAnimatorController;
		Dictionary<string, bool> parameters = new Dictionary<string, bool>();
		Dictionary<int, string> states = new Dictionary<int, string>();
		public void SetTrigger(string name) { parameters[name] = true; }
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public bool GetBool(string name) { bool v; return parameters.TryGetValue(name, out v) && v; }
		public void Play(string stateName, int layer = -1) { states[layer < 0 ? 0 : layer] = stateName; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
		{
			if (layer < 0) { Debug.LogError("Invalid Layer Index '" + layer + "'"); return new AnimatorStateInfo(); }
			string s; states.TryGetValue(layer, out s); return new AnimatorStateInfo { stateName = s };
		}
	}

	public class Animation : Behaviour
	{
		public bool isPlaying;
		public bool Play() { isPlaying = true; return true; }
	}
}
