/*
 * Drives one networked enemy that chases a chosen player, attacks it, takes damage and reports its
 * death to the level. Start registers every character under "[Photon Characters]" for damage
 * tracking and scales health by the player count. Update runs the ready delay, target upkeep, the
 * choice between chasing and attacking, and the cooldowns. The master client makes the choices
 * every client must agree on (target, outgoing hits, kill credit) and spreads them through the
 * PunRPC methods, while every client runs Hit and CheckStatus on its own copy. The master also
 * sends its position to the other clients on a timer so their copies can correct drift.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;
using PathologicalGames;
using UnityEngine.AI;
using UnityEngine.UI;
using plyGame;

/// <summary>
/// Each instance keeps its own hp, cooldowns and per-player damage tally, while the LevelEngine
/// found in Start is shared by all enemies and receives their kill counts.
/// </summary>
public class Enemy : MonoBehaviour {

	[Header ("Status")]
	public float hp;
	public float maxHp;
	public float shield;
	public float moveSpeed;

	[Header("Drop")]
	public int money;
	public string itemDrop;

	[Header("Melee attack")]
	public float mDistance;
	public float mDamage;
	public float mExecute;
	public float mCooldown;

	[Header("Distance attack")]
	public GameObject distanceBullet;
	public Transform bulletPoint;
	public float dDistance;
	public float dDamage;
	public float dExecute;
	public float dCooldown;

	[Header("Special Skill")]
	public bool confusion;
	public bool slowly;
	public bool boomKill;
	public bool darkAura;


	[Header("FX")]
	public GameObject hitFx;
	public Transform hud;
	public GameObject dmgFab;

	[Header("Audio")]
	public AudioClip hit1;
	public AudioClip hit2;
	public AudioClip death;
	public AudioClip boomSound;

	[Space(5)]
	public GameObject target;
	[Space (10)]
	public int lastAttacker;
	public int lastAttackerCount;
	[HideInInspector]
	public bool plyGameReady;
	[HideInInspector]
	public bool isReady;


	private bool isDead;
	/// <summary>
	/// One entry per character present at Start, holding that owner's nick, ID and damage dealt;
	/// CheckStatus picks the kill credit from it, so a player who joins later is not tracked.
	/// </summary>
	public List<Attacker> attacker = new List<Attacker> ();
	public List<GameObject> nearPlayer = new List<GameObject> ();

	private LevelEngine lEngine;
	private AudioSource audio;
	private Transform ui;
	private Transform playersParent;
	private int rewardedPlayer;
	private Animator animator;
	private GameObject mainPlayer;
	/// <summary>
	/// Seconds to wait after plyGameReady becomes true before the first target is picked and
	/// isReady is set.
	/// </summary>
	private float _readyTimer = 3f;
	private GameObject _target;
	/// <summary>
	/// Set by each attack coroutine; Update clears it whenever the melee cooldown has run out, so
	/// it blocks a new melee swing until mCooldown has elapsed.
	/// </summary>
	private bool _attacking;
	private float _cooldown;
	private float _D_cooldown;
	private bool freeze;
	/// <summary>
	/// The first position broadcast happens after 0.25 s, then CheckRemotePosition switches to one
	/// broadcast per second.
	/// </summary>
	private float syncPositionTimer = 0.25f;
	/// <summary>
	/// Ensures money is paid once, since hits can still arrive after hp has reached zero.
	/// </summary>
	private bool giveMoney;
	/// <summary>
	/// Keeps the master from calling FindNewTarget on every frame while the current target stays
	/// dead; FindNewTarget clears it again.
	/// </summary>
	private bool _searchNewTarget;

	/// <summary>
	/// Health scaling adds 25 percent of maxHp for each extra character: with three characters and
	/// maxHp 100, 100 + 100*25*2/100 gives 150, and hp starts full at that value.
	/// </summary>
	void Start () {

		lEngine = GameObject.Find ("_ENGINE_").GetComponent<LevelEngine>();
		playersParent = GameObject.Find("[Photon Characters]").transform;
		animator = transform.Find("model").GetComponent<Animator>();
		ui = lEngine.ui.transform;
		audio = transform.GetComponent<AudioSource> ();
		lEngine.TotalEnemy++;

		for (int i = 0; i < playersParent.childCount; i++) 
		{
			attacker.Add(new Attacker() 
			{
				nick = playersParent.GetChild(i).GetComponent<PhotonView>().owner.NickName,
				id = playersParent.GetChild(i).GetComponent<PhotonView>().owner.ID,
				damage = 0
			});
		}

		// The local player's own character, which is the one paid in Hit; it falls back to
		// Player.Instance when the Photon player has no tag object.
		mainPlayer = (GameObject)PhotonNetwork.player.TagObject;

		if (mainPlayer == null && Player.Instance)
		{
			mainPlayer = Player.Instance.gameObject;
		}

		if (GameObject.Find("[Photon Characters]").transform.childCount > 1)
		{
			maxHp += (maxHp * (25 * (GameObject.Find("[Photon Characters]").transform.childCount - 1))) / 100;
		}
		hp = maxHp;

	}

	/// <summary>
	/// The ranged branch runs only when dDistance is nonzero, its cooldown is done and no attack is
	/// running; otherwise the melee rules apply, so a ranged enemy fights in melee while its ranged
	/// cooldown counts down.
	/// </summary>
	void Update () {

		if (isReady && !isDead && target != null)
		{
			if (!target.GetComponent<GamePlayer>().isDead)
			{
				// With darkAura set, the aura replaces the bullet; in both cases the agent chases
				// until it is within dDistance, then stops and starts the attack.
				if (dDistance != 0 && _D_cooldown <= 0 && !_attacking)
				{
					if (!darkAura)
					{
						if (Vector3.Distance (transform.position, target.transform.position) >= dDistance)
						{
							transform.GetComponent<NavMeshAgent> ().isStopped = false;
							transform.GetComponent<NavMeshAgent> ().SetDestination (target.transform.position);
						}
						else
						{
							transform.GetComponent<NavMeshAgent> ().isStopped = true;
							StartCoroutine (DistanceAttack ());
							_D_cooldown = dCooldown;
						}
					} 
					else
					{
						if (Vector3.Distance (transform.position, target.transform.position) >= dDistance)
						{
							transform.GetComponent<NavMeshAgent> ().isStopped = false;
							transform.GetComponent<NavMeshAgent> ().SetDestination (target.transform.position);
						}
						else
						{
							transform.GetComponent<NavMeshAgent> ().isStopped = true;
							StartCoroutine (DarkAura ());
							_D_cooldown = dCooldown;
						}
					}
				}
				else
				{
					if (Vector3.Distance (transform.position, target.transform.position) >= mDistance)
					{
						transform.GetComponent<NavMeshAgent> ().isStopped = false;
						transform.GetComponent<NavMeshAgent> ().SetDestination (target.transform.position);
					}
					else
					{
						// Starting the coroutine sets _attacking, the next line sets _cooldown,
						// and that cooldown keeps _attacking true until it runs out.
						if (!_attacking)
						{
							transform.GetComponent<NavMeshAgent> ().isStopped = true;
							StartCoroutine (MeleeAttack ());
							_cooldown = mCooldown;
						}
					}
				}

			} 
			else
			{
				// Only the master picks a new target; its choice reaches the other clients through
				// the SetTarget RPC.
				if (PhotonNetwork.isMasterClient)
				{
					if (!_searchNewTarget)
					{
						_searchNewTarget = true;
						FindNewTarget ();	
					}	
				}
			}
			
		}

		// Every client sets isReady after the delay, but only the master picks the first target
		// (retrying through FindNewTarget if the random pick is dead) and starts the position
		// broadcast.
		if (!isReady && plyGameReady)
		{
			if (_readyTimer > 0)
			{
				_readyTimer -= 1 * Time.deltaTime;
			}
			else
			{
				if (PhotonNetwork.isMasterClient)
				{
					int id = Random.Range (0, GameObject.Find ("[Photon Characters]").transform.childCount);
					_target = GameObject.Find ("[Photon Characters]").transform.GetChild (id).gameObject;
					if (!_target.GetComponent<GamePlayer> ().isDead) 
					{
						int ids = _target.GetComponent<PhotonView> ().ownerId;
						PhotonView.Get (gameObject).photonView.RPC ("SetTarget", PhotonTargets.All, ids);
					} 
					else
					{
						FindNewTarget ();
					}
					StartCoroutine (CheckRemotePosition ());
				}
				isReady = true;
			}
		}

		if (_cooldown > 0)
		{
			_cooldown -= 1 * Time.deltaTime;
		}
		else
		{
			_attacking = false;
		}

		if (_D_cooldown > 0)
		{
			_D_cooldown -= 1 * Time.deltaTime;
		}
	}

	/// <summary>
	/// Picks a random character and, if it is alive, tells all clients to target it. A dead pick is
	/// stored as target directly, so the next Update sees a dead target and runs the search again.
	/// </summary>
	public void FindNewTarget()
	{
		int id = Random.Range (0, GameObject.Find ("[Photon Characters]").transform.childCount);
		_target = GameObject.Find ("[Photon Characters]").transform.GetChild (id).gameObject;
		if (!_target.GetComponent<GamePlayer> ().isDead) 
		{
			int ids = _target.GetComponent<PhotonView> ().ownerId;
			PhotonView.Get (gameObject).photonView.RPC ("SetTarget", PhotonTargets.All, ids);
		} 
		else
		{
			target = _target;
		}
		_searchNewTarget = false;
	}

	/// <summary>
	/// Moves the enemy straight to the given position with no distance threshold, unlike
	/// SyncPosition.
	/// </summary>
	[PunRPC]
	public void UpdatePosition (Vector3 pos)
	{
		Debug.Log ("Sync " + pos);
		transform.position = pos;
	}

	/// <summary>
	/// Resolves the Photon player ID to the character stored in that player's TagObject.
	/// </summary>
	[PunRPC]
	public void SetTarget (int id)
	{
		target = (GameObject)PhotonPlayer.Find(id).TagObject;
	}

	/// <summary>
	/// Switches the target to the given player's character. When this changes the target, the
	/// master also sends AddAgressionNetwork to that character on all clients, and a floating
	/// message is shown over the enemy.
	/// </summary>
	[PunRPC]
	public void SetNewTargetFromSkill (int id)
	{
		if (PhotonNetwork.isMasterClient) 
		{
			if (target != (GameObject)PhotonPlayer.Find (id).TagObject) 
			{
				PhotonView.Get ((GameObject)PhotonPlayer.Find (id).TagObject).photonView.RPC ("AddAgressionNetwork", PhotonTargets.All);
			}
		}
		target = (GameObject)PhotonPlayer.Find(id).TagObject;

		GameObject dmgObj = Instantiate (dmgFab, hud);
		dmgObj.GetComponent<Text>().color = Color.red;

		// Text is set only for Russian or English; any other language setting leaves the prefab's
		// own text.
		if (PlayerPrefs.GetString("Language", "English") == "Russian")
		{
			dmgObj.GetComponent<Text>().text = "Смена цели";
		}
		else if (PlayerPrefs.GetString("Language", "English") == "English")
		{
			dmgObj.GetComponent<Text>().text = "New target";
		}
	}

	public void SetNewTarget (int id)
	{

		if (PhotonNetwork.isMasterClient)
		{
			target.GetComponent<GamePlayer>().AddAgression();
		}
	}

	/// <summary>
	/// With shield at zero, later Hit calls take the full-damage branch.
	/// </summary>
	[PunRPC]
	public void BreakDefence ()
	{
		shield = 0;
		GameObject effect = Instantiate (Global.Var.breakDefenceFab, transform.Find("t"));
		effect.transform.localPosition = new Vector3(0, 0, 0);

		GameObject dmgObj = Instantiate (dmgFab, hud);
		dmgObj.GetComponent<Text>().color = Color.red;

		if (PlayerPrefs.GetString("Language", "English") == "Russian")
		{
			dmgObj.GetComponent<Text>().text = "Сломана защита";
		}
		else if (PlayerPrefs.GetString("Language", "English") == "English")
		{
			dmgObj.GetComponent<Text>().text = "Broken protection";
		}
	}

	/// <summary>
	/// Halves speed only on the first call, so moveSpeed 4 becomes 2; later calls only show the
	/// "already frozen" message. SyncPosition later reapplies this halved moveSpeed to the agent.
	/// </summary>
	[PunRPC]
	public void SetFreeze ()
	{
		if (!freeze) 
		{
			freeze = true;
			moveSpeed = moveSpeed / 2;
			transform.GetComponent<NavMeshAgent> ().speed = moveSpeed;

			GameObject dmgObj = Instantiate (dmgFab, hud);
			dmgObj.GetComponent<Text>().color = Color.cyan;

			if (PlayerPrefs.GetString("Language", "English") == "Russian")
			{
				dmgObj.GetComponent<Text>().text = "Заморожен - уменьшена скорость";
			}
			else if (PlayerPrefs.GetString("Language", "English") == "English")
			{
				dmgObj.GetComponent<Text>().text = "Frozen - reduced speed";
			}
		} 
		else 
		{
			GameObject dmgObj = Instantiate (dmgFab, hud);
			dmgObj.GetComponent<Text>().color = Color.cyan;

			if (PlayerPrefs.GetString("Language", "English") == "Russian")
			{
				dmgObj.GetComponent<Text>().text = "Уже заморожен";
			}
			else if (PlayerPrefs.GetString("Language", "English") == "English")
			{
				dmgObj.GetComponent<Text>().text = "Already frozen";
			}
		}
	}

	/// <summary>
	/// Runs on every client. i is the attacker's player ID, crit only changes the shown text, and
	/// ignore skips the shield. Three consecutive hits from the same player retarget the enemy to
	/// that player.
	/// </summary>
	[PunRPC]
	public void Hit (float dmg, string n, int i, bool crit, bool ignore, Quaternion bloodRotation)
	{

		if (lastAttacker == i)
		{
			lastAttackerCount += 1;
		}
		else
		{
			lastAttackerCount = 1;
		}

		// Example: hits from player 5, 5 and 5 give counts 1, 2 and 3, and the third switches the
		// target; a hit from another player resets the count to 1.
		if (lastAttackerCount >= 3)
		{
			if (PhotonNetwork.isMasterClient) 
			{
				if (target != (GameObject)PhotonPlayer.Find (i).TagObject) 
				{
					PhotonView.Get ((GameObject)PhotonPlayer.Find (i).TagObject).photonView.RPC ("AddAgressionNetwork", PhotonTargets.All);
				}
			}
			target = (GameObject)PhotonPlayer.Find(i).TagObject;
		}
		lastAttacker = i;

		int _clip = Random.Range (0, 2);
		if (_clip == 0)
		{
			audio.PlayOneShot (hit1);
		}
		else if (_clip == 1)
		{
			audio.PlayOneShot (hit2);
		}

		// The shield is a flat reduction: with dmg 30 and shield 10, hp drops by 20 and 20 is
		// shown, while dmg 8 against shield 10 leaves hp unchanged and shows the absorbed message.
		if (!ignore) 
		{
			if (shield == 0) 
			{
				GameObject fx = Instantiate (Global.Var.bloodEffect);
				fx.transform.position = transform.Find ("t").position;
				fx.transform.rotation = bloodRotation;
				hp -= dmg;
				GameObject dmgObj = Instantiate (dmgFab, hud);
				if (!crit)
				{   
					dmgObj.GetComponent<Text> ().text = (dmg).ToString ();
				}
				else
				{
					dmgObj.GetComponent<Text> ().text = "Критический - " + dmg;
				}

				for (int j = 0; j < attacker.Count; j++) 
				{
					if (attacker[j].id == i) 
					{
						attacker[j].damage += dmg;
					}
				}
			}
			else
			{
				if (dmg > shield)
				{
					GameObject fx = Instantiate (Global.Var.bloodEffect);
					fx.transform.position = transform.Find ("t").position;
					fx.transform.rotation = bloodRotation;
					hp -= dmg - shield;
					GameObject dmgObj = Instantiate (dmgFab, hud);
					if (!crit) 
					{   
						dmgObj.GetComponent<Text> ().text = (dmg - shield).ToString();
					}
					else 
					{
						dmgObj.GetComponent<Text> ().text = "Критический - " + (dmg - shield);
					}

					for (int j = 0; j < attacker.Count; j++) 
					{
						if (attacker[j].id == i) 
						{
							attacker[j].damage += dmg;
						}
					}
				}
				else if (dmg <= shield)
				{
					hp = hp;
					GameObject dmgObj = Instantiate (dmgFab, hud);
					dmgObj.GetComponent<Text>().color = Color.cyan;
					dmgObj.GetComponent<Text>().text = "Поглощение защитой";
				}
			}
		}
		else
		{
			GameObject fx = Instantiate (Global.Var.bloodEffect);
			fx.transform.position = transform.Find ("t").position;
			fx.transform.rotation = bloodRotation;
			hp -= dmg;
			GameObject dmgObj = Instantiate (dmgFab, hud);
			if (!crit) 
			{
				dmgObj.GetComponent<Text>().text = "Пробивной удар - " + dmg;
			}
			else
			{
				dmgObj.GetComponent<Text>().text = "Критический + Пробивной удар - " + dmg;
			}

			for (int j = 0; j < attacker.Count; j++) 
			{
				if (attacker[j].id == i) 
				{
					attacker[j].damage += dmg;
				}
			}
		}

		// Each client pays its own local character here, once per enemy.
		if (hp <= 0 && !giveMoney) {
			mainPlayer.GetComponent<GamePlayer>().GiveMoney (money);
			giveMoney = true;
		}
		CheckStatus ();
	}

	/// <summary>
	/// Called after every hit. The top damage dealer gets the kill, and when several players tie,
	/// lastAttacker gets it instead. The master records the kill and kills the actor while other
	/// clients count a phantom kill; isDead makes either count happen once.
	/// </summary>
	public void CheckStatus()
	{
		if(hp <= 0)
		{
			// rewardedPlayer ends as the last tied entry in list order, and the count of r tells
			// whether the top damage was unique.
			float _maxDamage = attacker.Select(v => v.damage).Max();
			List<bool> r = new List<bool>();

			for (int i = 0; i < attacker.Count; i++) 
			{
				if (attacker [i].damage == _maxDamage)
				{
					r.Add (true);
					rewardedPlayer = attacker [i].id;
				}
			}

			if (PhotonNetwork.isMasterClient && !isDead) 
			{
				// kill is checked before it is incremented, so the values 0, 99, 499 and 999
				// announce the 1st, 100th, 500th and 1000th kill.
				if(lEngine.kill == 0)
				{
					if (r.Count == 1)
					{
						PhotonView.Get ((GameObject)PhotonPlayer.Find (rewardedPlayer).TagObject).photonView.RPC ("FirstBlood", PhotonTargets.AllViaServer, PhotonPlayer.Find (rewardedPlayer).NickName);
					}
					else
					{
						PhotonView.Get ((GameObject)PhotonPlayer.Find (lastAttacker).TagObject).photonView.RPC ("FirstBlood", PhotonTargets.AllViaServer, PhotonPlayer.Find (rewardedPlayer).NickName);
					}
				}

				if(lEngine.kill == 99)
				{
					if (r.Count == 1)
					{
						PhotonView.Get ((GameObject)PhotonPlayer.Find (rewardedPlayer).TagObject).photonView.RPC ("Kill100", PhotonTargets.AllViaServer, PhotonPlayer.Find (rewardedPlayer).NickName);
					}
					else
					{
						PhotonView.Get ((GameObject)PhotonPlayer.Find (lastAttacker).TagObject).photonView.RPC ("Kill100", PhotonTargets.AllViaServer, PhotonPlayer.Find (rewardedPlayer).NickName);
					}
				}

				if(lEngine.kill == 499)
				{
					if (r.Count == 1)
					{
						PhotonView.Get ((GameObject)PhotonPlayer.Find (rewardedPlayer).TagObject).photonView.RPC ("Kill500", PhotonTargets.AllViaServer, PhotonPlayer.Find (rewardedPlayer).NickName);
					}
					else
					{
						PhotonView.Get ((GameObject)PhotonPlayer.Find (lastAttacker).TagObject).photonView.RPC ("Kill500", PhotonTargets.AllViaServer, PhotonPlayer.Find (rewardedPlayer).NickName);
					}
				}

				if(lEngine.kill == 999)
				{
					if (r.Count == 1)
					{
						PhotonView.Get ((GameObject)PhotonPlayer.Find (rewardedPlayer).TagObject).photonView.RPC ("Kill1000", PhotonTargets.AllViaServer, PhotonPlayer.Find (rewardedPlayer).NickName);
					}
					else
					{
						PhotonView.Get ((GameObject)PhotonPlayer.Find (lastAttacker).TagObject).photonView.RPC ("Kill1000", PhotonTargets.AllViaServer, PhotonPlayer.Find (rewardedPlayer).NickName);
					}
				}

				if (r.Count == 1)
				{
					PhotonView.Get ((GameObject)PhotonPlayer.Find (rewardedPlayer).TagObject).photonView.RPC ("SetKill", PhotonTargets.All);
					for (int i = 0; i < lEngine.waveKiller.Count; i++)
					{
						if (lEngine.waveKiller[i].id == rewardedPlayer)
						{
							lEngine.waveKiller[i].kills += 1;
						}
					}

					lEngine.lastKiller = rewardedPlayer;
				}
				else
				{
					PhotonView.Get ((GameObject)PhotonPlayer.Find (lastAttacker).TagObject).photonView.RPC ("SetKill", PhotonTargets.All);
					for (int i = 0; i < lEngine.waveKiller.Count; i++)
					{
						if (lEngine.waveKiller[i].id == lastAttacker)
						{
							lEngine.waveKiller[i].kills += 1;
						}
					}
					lEngine.lastKiller = lastAttacker;
				}
				lEngine.kill++;
				lEngine.refKill++;
				lEngine.CheckKills ();
				isDead = true;
				// With boomKill set, CheckNearPlayer hits the mobs around the enemy before the
				// actor is killed.
				if (boomKill)
				{
					CheckNearPlayer ();
				}

				transform.GetComponent<Actor> ().Kill ();
			} 
			else if (!PhotonNetwork.isMasterClient && !isDead)
			{
				lEngine.phantomKill++;
				lEngine.refKill++;
				isDead = true;
			}

			audio.PlayOneShot (death);
			if (boomKill)
			{
				audio.PlayOneShot (boomSound);
			}
			StopAllCoroutines ();
		}
	}

	/// <summary>
	/// On the master, sends a Hit RPC to every object in the mob list of the CircleTarget on the
	/// "trigger" child.
	/// </summary>
	public void CheckNearPlayer ()
	{
		if (PhotonNetwork.isMasterClient && transform.Find ("trigger").GetComponent<CircleTarget> ().mobs.Count != 0)
		{
			for (int i = 0; i < transform.Find ("trigger").GetComponent<CircleTarget> ().mobs.Count; i++) 
			{
				PhotonView.Get (transform.Find ("trigger").GetComponent<CircleTarget> ().mobs[i]).photonView.RPC ("Hit", PhotonTargets.AllViaServer, 10f, false);
			}
		}
	}

	/// <summary>
	/// Plays the animation, waits mExecute seconds, then on the master checks the range again: a
	/// target that moved beyond mDistance gets AddEvasion instead of damage.
	/// </summary>
	public IEnumerator MeleeAttack()
	{
		animator.SetTrigger ("MainAttack1");
		_attacking = true;
		yield return new WaitForSeconds (mExecute);
		if (PhotonNetwork.isMasterClient)
		{
			if(Vector3.Distance(this.transform.position, target.transform.position) <= mDistance)
			{
				if (!target.GetComponent<GamePlayer> ().fullShield)
				{
					PhotonView.Get (target).photonView.RPC ("Hit", PhotonTargets.AllViaServer, mDamage, false);
					if (slowly)
					{
						PhotonView.Get (target).photonView.RPC ("SetSlowly", PhotonTargets.AllViaServer);
					}
				}
				else
				{
					// Random.Range with ints returns 0 to 99, so a target with fullShield takes
					// the normal hit (and the slow) on rolls 6 to 99, and the hit with its flag
					// set to true on rolls 0 to 5, six chances in a hundred.
					int rnd = Random.Range (0, 100);
					if (rnd > 5)
					{
						PhotonView.Get (target).photonView.RPC ("Hit", PhotonTargets.AllViaServer, mDamage, false);
						if (slowly)
						{
							PhotonView.Get (target).photonView.RPC ("SetSlowly", PhotonTargets.AllViaServer);
						}
					}
					else
					{
						PhotonView.Get (target).photonView.RPC ("Hit", PhotonTargets.AllViaServer, mDamage, true);
					}
				}
			}
			else
			{
				PhotonView.Get (target).photonView.RPC ("AddEvasion", PhotonTargets.AllViaServer);
			}
		}
	}

	/// <summary>
	/// On the master, every client including the master gets an isNetwork bullet through
	/// CreateNetworkMonsterBullet, and the master also spawns its own bullet carrying dDamage.
	/// </summary>
	public IEnumerator DistanceAttack()
	{
		animator.SetTrigger ("Special");
		_attacking = true;
		yield return new WaitForSeconds (dExecute);
		if (PhotonNetwork.isMasterClient) 
		{
			PhotonView.Get (gameObject).photonView.RPC ("CreateNetworkMonsterBullet", PhotonTargets.All, bulletPoint.position);
			GameObject ammo = Instantiate (distanceBullet);
			ammo.transform.position = bulletPoint.position;
			ammo.transform.LookAt (target.transform.Find ("center"));
			ammo.GetComponent<MonsterAmmo> ().damage = dDamage;
		}
	}

	/// <summary>
	/// Waits mExecute seconds, then the master asks all clients to spawn the aura at the target's
	/// "auraPosition" child.
	/// </summary>
	public IEnumerator DarkAura ()
	{
		animator.SetTrigger ("Special");
		_attacking = true;
		yield return new WaitForSeconds (mExecute);
		if (PhotonNetwork.isMasterClient) 
		{
			Vector3 auraPos = target.transform.Find ("auraPosition").position;
			PhotonView.Get (gameObject).photonView.RPC ("CreateDarkAura", PhotonTargets.AllViaServer, auraPos);
		}
	}

	/// <summary>
	/// Aims at the "center" child of this client's copy of the target; the bullet is flagged
	/// isNetwork and its damage is not set here.
	/// </summary>
	[PunRPC]
	public void CreateNetworkMonsterBullet (Vector3 pos)
	{
		GameObject ammo = Instantiate (distanceBullet);
		ammo.transform.position = pos;
		ammo.transform.LookAt (target.transform.Find ("center"));
		ammo.GetComponent<MonsterAmmo> ().isNetwork = true;
	}

	[PunRPC]
	public void CreateDarkAura (Vector3 pos)
	{
		GameObject dmgObj = Instantiate (dmgFab, hud);
		dmgObj.GetComponent<Text>().color = Color.cyan;

		if (PlayerPrefs.GetString("Language", "English") == "Russian")
		{
			dmgObj.GetComponent<Text>().text = "Тёмная аура";
		}
		else if (PlayerPrefs.GetString("Language", "English") == "English")
		{
			dmgObj.GetComponent<Text>().text = "Dark aura";
		}

		GameObject darkAura = Instantiate (Global.Var.darkAura);
		darkAura.transform.position = pos;
	}

	/// <summary>
	/// Only drift larger than 0.8 units snaps position and rotation, so small differences from
	/// local pathing are left alone.
	/// </summary>
	[PunRPC]
	public void SyncPosition (Vector3 pos, Vector3 rot)
	{
		if (Vector3.Distance (transform.position, pos) > 0.8)
		{
			Debug.Log ("Enemy sync position: " + transform.name);
			transform.position = pos;
			transform.localEulerAngles = rot;
			transform.GetComponent<NavMeshAgent> ().speed = moveSpeed;
		}
		
	}

	/// <summary>
	/// Runs only on the master, is started once when it picks the first target, and loops until
	/// StopAllCoroutines runs on death.
	/// </summary>
	private IEnumerator CheckRemotePosition ()
	{
		for (;;) 
		{
			yield return new WaitForSeconds (syncPositionTimer);
			PhotonView.Get (gameObject).photonView.RPC ("SyncPosition", PhotonTargets.Others, transform.position, transform.localEulerAngles);
			syncPositionTimer = 1f;
		}
	}

}
