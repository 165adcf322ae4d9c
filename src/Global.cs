/*
 * Holds scene-wide UI objects and effect prefabs behind a static instance set in Awake, reached
 * through Var.
 */
using UnityEngine;
using UnityEngine.UI;

public class Global : MonoBehaviour {

	public static Global _instance = null;

	// UI part
	public GameObject ui;

    public GameObject shopInformer; 

	// UI part end

	// SkillEffectsPrefabs
	[Header("SkillEffectPrefab")]
	public GameObject provocationFab;
	public GameObject breakDefenceFab;
	public GameObject iceFab;
	public GameObject fireFab;
	// end
	// Effects
	[Header("FX")]
	public GameObject bloodEffect;
	public GameObject bloodExplosionEffect;
	[Space(10)]
	public GameObject darkAura;

	public static Global Var{
		// Logs an error yet still returns null if read before any Global has run Awake.
		get{
			if(_instance == null){
				Debug.LogError("[Global] Global error!");
			}
			return _instance;
		}
	}

	void Awake(){
		// A later Global's Awake replaces the earlier instance.
		_instance = this;
	}
}
