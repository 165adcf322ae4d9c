/*
 * Drives one player character in a networked Photon match. Every client holds a copy of each
 * player; only the owning client (photonView.isMine) reads mouse input, spends MP, updates the HUD
 * and saves statistics through AccountProvider, while [PunRPC] methods carry damage, heals,
 * debuffs, skills and notifications to the other copies. Update turns clicks into attacks or skill
 * aiming. It also counts down the shield and debuff timers on every copy and announces expiry to
 * the others. Casting an area skill takes two calls: UseSkill enters targeting mode, Update moves
 * the target circle, and UseSkill3–6 spend MP, broadcast the effect, act on the mobs inside the
 * circle and leave targeting mode.
 */
using plyGame;
using PhotonBlox;
using System.Collections;
using UnityEngine.AI;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using plyBloxKit;
using UnityEngine.UI;

public class GamePlayer : MonoBehaviour
{
    public enum Wpn { pistol, shotgun, automat }

    /// <summary>
    /// Health and mana are floats; the HUD shows them as "hp/maxHp" text and as a slider filled to
    /// the ratio hp / maxHp.
    /// </summary>
    [Header("Status")]
    public float hp = 100f;
    public float maxHp = 100f;
    public float mp = 10f;
    public float maxMp = 10f;
    /// <summary>
    /// Flat damage reduction: Hit subtracts it from each incoming hit, and a hit no bigger than the
    /// shield is fully absorbed.
    /// </summary>
    public float shield;
    /// <summary>
    /// Changed only through GiveMoney in this class, which also refreshes the dollar counter.
    /// </summary>
    public int money;

    [Header("Buff/DeBuff")]
    public bool SkillShield;
    public bool confusion;
    public bool faster;
    public bool slowly;
    /// <summary>
    /// These debuff flags are set by SetConfusion, SetSlowly and SetPoison. They are cleared by the
    /// Update timers, by the Remove* RPCs from the owning copy, or by Skill2.
    /// </summary>
    public bool poison;

    [Header("Weapon")]
    public Wpn currWeapon;

    [Header("Perk")]
    public bool saveAmmo;
    public bool hpRegen;
    public bool mpRegen;
    public bool ignoreShield;
    public bool fullShield;
    public bool criticalDamage;

    [Header("Network")]
    public bool readyToBattle;

    [Header("FX")]
    public GameObject hitFx;
    public Transform hud;
    public GameObject dmgFab;
    [Space(5)]
    public GameObject shieldEffect;

    [Header("Statistic")]
    public int kill;
    public int accuracy;
    /// <summary>
    /// Running total of damage taken, truncated to int on each hit; shield-absorbed hits add
    /// nothing.
    /// </summary>
    public int getDamage;
    public int pickupItemsCount;
    /// <summary>
    /// Counters raised by one per RPC call: AddAgressionNetwork, AddNoPain and AddEvasion.
    /// </summary>
    public int agression;
    public int noPain;
    public int evasion;
    
    /// <summary>
    /// Milestone flags set on every copy when the matching milestone RPC arrives; the money for
    /// them goes only to the owner.
    /// </summary>
    public bool firstBlood;
    public bool kill100;
    public bool kill500;
    public bool kill1000;

    [Header("UI")] 
    public Sprite fBloodIco;
    public Sprite deathIco;
    public Sprite classIco;
    public Sprite pickIco;
    public Sprite refIco;
    public Sprite error;

    Weapon weapon;
    Transform ui;
    LevelEngine lEngine;
    Text moneyText;

    /// <summary>
    /// True while an instrument is being played. Update then pins speed to 0, and the next valid
    /// click stops the instrument for everyone.
    /// </summary>
    bool nonBattle;
    [HideInInspector]
    public bool playInstruments;
    [HideInInspector]
    public bool isDead;
    [HideInInspector]
    public Animator animator;
    [HideInInspector]
    public bool extraLife;
    [HideInInspector]
    public float waveDamage;

    /// <summary>
    /// A single Poison() iterator is created in Start and stopped and started by SetPoison, Skill2
    /// and Update.
    /// </summary>
    IEnumerator poisonCoroutine;

    [HideInInspector]
    public bool skillTargetingMode;
    /// <summary>
    /// 0 means no area skill is pending. UseSkill sets 3–6 when targeting begins, and UseSkill3–6
    /// or StopSkillTarget reset it to 0. UseSkill does nothing while it is non-zero.
    /// </summary>
    [HideInInspector]
    public int activeSkill;
    /// <summary>
    /// Scene object "circleTarget". Update moves it to the clicked point while targeting, and it is
    /// parked at (-20, 0, -20) when targeting ends.
    /// </summary>
    Transform skillTargetObj;

    /// <summary>
    /// First wait of CheckRemotePosition; after the first send it becomes 1.5 seconds.
    /// </summary>
    float syncPositionTimer = 0.5f;
    [HideInInspector]
    public GameObject activeSkillGo;

    private Joystick joy;
    /// <summary>
    /// Kept as floats so SetAccuracy divides in floating point rather than integer arithmetic.
    /// </summary>
    private float accuracyHit;
    private float accuracyMiss;
    /// <summary>
    /// Kill count already reported to the account; KillInBD sends only the difference from kill.
    /// </summary>
    private int killBd;

    private PhotonView photonView;

    /// <summary>
    /// Starts at the same value as killScoreSave and only SetKill raises it. killScore minus that
    /// start value is therefore the number of kills since spawn, e.g. 1319 - 1314 = 5.
    /// </summary>
    private int killScore = 1314;
    private int killScoreSave = 1314;

    private void Awake ()
    {

    }

    private void Start ()
    {
        // Every later method depends on these references, so the scene must contain objects named
        // "_UI_", "_ENGINE_" and "circleTarget", and the UI must have "MobileJoystick" and
        // "Status/CountDollar"; a missing one makes Find return null.
        weapon = transform.GetComponent<Weapon> ();
        ui = GameObject.Find ("_UI_").transform;
        transform.tag = "Player";
        lEngine = GameObject.Find ("_ENGINE_").GetComponent<LevelEngine> ();
        skillTargetObj = GameObject.Find ("circleTarget").transform;
        joy = ui.Find ("MobileJoystick").GetComponent<Joystick> ();

        moneyText = ui.Find ("Status/CountDollar").GetComponent<Text> ();

        // Created once here so that later StopCoroutine calls refer to the same running iterator
        // that StartCoroutine was given.
        poisonCoroutine = Poison();

        // Runs on every copy, owner or not.
        StartCoroutine (StartNavMesh ());

        photonView = PhotonView.Get (gameObject);

        // Only the owner reports kill counts to the account, so the reporting loop runs once per
        // player across the match.
        if (photonView.isMine)
        {
            StartCoroutine (KillInBD ());
        }
    }

    private float gameTimer;
    [HideInInspector]
    public bool _reloaded;

    private float shieldTimer;
    private float confusionTimer;
    private float slowlyTimer;
    private float poisonTimer;
    /// <summary>
    /// Input handling is owner-only, but the timers below tick on every copy, so remote copies keep
    /// their own debuff flags in step.
    /// </summary>
    private void Update ()
    {
        if (photonView.isMine)
        {
            // Normal combat branch. The nonBattle branch below handles a player who is playing an
            // instrument.
            if (!nonBattle)
            {
                // Speed is set again on every frame: 4.5 normally, 2.7 when slowed, and 2.5 while
                // reloading or dead (the else branch).
                if (!_reloaded && !isDead)
                {
                    if (!slowly)
                    {
                        transform.GetComponent<PlayerTopDownNavController>().SetSpeed(4.5f);
                    }
                    else
                    {
                        transform.GetComponent<PlayerTopDownNavController>().SetSpeed(2.7f);
                    }

                    // Held mouse button, so attacks repeat every frame while it is held; the
                    // Weapon decides how often a shot actually fires.
                    if (Input.GetMouseButton(0))
                    {
                        if (!skillTargetingMode)
                        {
                            // Ignores clicks already used by the on-screen joystick or handled by
                            // plyInput, so touching the joystick does not also shoot.
                            if (!joy.isDown && !plyInput.MouseInputHandled)
                            {
                                RaycastHit hit;
                                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                                if (Physics.Raycast(ray, out hit, Mathf.Infinity))
                                {
                                    // A hit on layer 8 aims at the exact hit point; a hit on layer
                                    // 19 aims at the centre of the hit object. Hits on any other
                                    // layer do nothing.
                                    if (hit.transform.gameObject.layer == 8)
                                    { weapon.Attack(hit.point); }
                                    else if (hit.transform.gameObject.layer == 19)
                                    { weapon.Attack(hit.transform.position); }
                                }
                            }
                        }
                        else
                        {
                            // In targeting mode the same raycast moves the target circle instead
                            // of attacking; the skill fires later through UseSkill3–6.
                            if (!joy.isDown && !plyInput.MouseInputHandled)
                            {
                                RaycastHit hit;
                                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                                if (Physics.Raycast(ray, out hit, Mathf.Infinity))
                                {
                                    if (hit.transform.gameObject.layer == 8)
                                    { skillTargetObj.position = hit.point; }
                                    else if (hit.transform.gameObject.layer == 19)
                                    { skillTargetObj.position = hit.transform.position; }
                                }
                            }
                        }
                    }
                }
                else
                {
                    transform.GetComponent<PlayerTopDownNavController>().SetSpeed(2.5f);
                }
            }
            else
            {
                // Playing an instrument roots the player in place.
                transform.GetComponent<PlayerTopDownNavController>().SetSpeed(0f);

                if (Input.GetMouseButton(0))
                {
                    if (!skillTargetingMode)
                    {
                        if (!joy.isDown && !plyInput.MouseInputHandled)
                        {
                            // The click that ends the instrument is not swallowed: it is cleared
                            // for all copies and the same click goes on to attack or aim.
                            nonBattle = false;
                            photonView.RPC("StopPlayInstruments", PhotonTargets.All);

                            RaycastHit hit;
                            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                            if (Physics.Raycast(ray, out hit, Mathf.Infinity))
                            {
                                if (hit.transform.gameObject.layer == 8)
                                { weapon.Attack(hit.point); }
                                else if (hit.transform.gameObject.layer == 19)
                                { weapon.Attack(hit.transform.position); }
                            }
                        }
                    }
                    else
                    {
                        if (!joy.isDown && !plyInput.MouseInputHandled)
                        {
                            nonBattle = false;
                            photonView.RPC("StopPlayInstruments", PhotonTargets.All);

                            RaycastHit hit;
                            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                            if (Physics.Raycast(ray, out hit, Mathf.Infinity))
                            {
                                if (hit.transform.gameObject.layer == 8)
                                { skillTargetObj.position = hit.point; }
                                else if (hit.transform.gameObject.layer == 19)
                                { skillTargetObj.position = hit.transform.position; }
                            }
                        }
                    }
                }
            }
        }

        // Counts seconds played since the last save; SetBDStatistics, SetBDTime and
        // ShowInfoReferralReward reset it after storing it.
        gameTimer += 1f * Time.deltaTime;

        // shieldTimer is set to 6 by Skill1 and ExtraLife. The flag drops on the first frame after
        // the timer reaches 0 or below.
        if (SkillShield)
        {
            if(shieldTimer > 0)
            {
                shieldTimer -= 1f * Time.deltaTime;
            }
            else
            {
                SkillShield = false;
            }
        }

        if (confusion)
        {
            if (confusionTimer > 0)
            {
                // Shows whole seconds left, truncated: 6.8 seconds displays as "6".
                ui.Find("DeBuffPanel/Confusion/timer").GetComponent<Text>().text = "" + (int)confusionTimer;
                confusionTimer -= 1f * Time.deltaTime;
            }
            else
            {
                ui.Find("DeBuffPanel/Confusion").gameObject.SetActive(false);
                // Whichever copy's timer expires hides its panel and sends RemoveConfusion to the
                // other copies. The expiring copy clears its own flag directly on the next line.
                PhotonView.Get(gameObject).photonView.RPC("RemoveConfusion", PhotonTargets.Others);
                confusion = false;
            }
        }

        if (slowly)
        {
            if (slowlyTimer > 0)
            {
                ui.Find("DeBuffPanel/Slow/timer").GetComponent<Text>().text = "" + (int)slowlyTimer;
                slowlyTimer -= 1f * Time.deltaTime;
            }
            else
            {
                ui.Find("DeBuffPanel/Slow").gameObject.SetActive(false);
                PhotonView.Get(gameObject).photonView.RPC("RemoveSlowly", PhotonTargets.Others);
                slowly = false;
            }
        }

        if (poison)
        {
            if (poisonTimer > 0)
            {
                ui.Find("DeBuffPanel/Poison/timer").GetComponent<Text>().text = "" + (int)poisonTimer;
                poisonTimer -= 1f * Time.deltaTime;
            }
            else
            {
                ui.Find("DeBuffPanel/Poison").gameObject.SetActive(false);
                // Poison ticks are driven by the coroutine, so it must be stopped here; clearing
                // the flag alone would not stop the damage.
                StopCoroutine(poisonCoroutine);
                PhotonView.Get(gameObject).photonView.RPC("RemovePoison", PhotonTargets.Others);
                poison = false;
            }
        }
    }

    /// <summary>
    /// Adds m, which may be negative, and refreshes the dollar label. The change stays on this
    /// client; nothing is sent over the network.
    /// </summary>
    public void GiveMoney (int m)
    {
        money = money + m;
        moneyText.text = money.ToString ();
    }

    /// <summary>
    /// Any type other than "Hit" or "Miss" counts nothing but still recomputes and broadcasts the
    /// current accuracy.
    /// </summary>
    public void SetAccuracy(string type)
    {
        if(type == "Hit")
        {
            accuracyHit++;
        }
        else if(type == "Miss")
        {
            accuracyMiss++;
        }

        // Example: 3 hits and 1 miss give missPercent 1 / 4 * 100 = 25, so accuracy is 100 - 25 =
        // 75. The cast truncates, so 2 misses in 3 shots (66.7) give 34.
        float missPercent = accuracyMiss / (accuracyHit + accuracyMiss) * 100f;
        accuracy = 100 - (int)missPercent;

        // Keeps accuracy from going below 0.
        if (accuracy < 0)
            accuracy = 0;

        // Sent to others only; the local copy already holds the value.
        PhotonView.Get(gameObject).photonView.RPC("SyncAccuracy", PhotonTargets.Others, accuracy);
    }

    /// <summary>
    /// Each call restores 15% of the maximum for each enabled perk, truncated, then clamps to the
    /// maximum. With maxHp 90 that is 13.5, so hp gains 13. Then it shares hp and mp with the other
    /// copies.
    /// </summary>
    public void HpRegen()
    {
        if (hpRegen)
        {
            if (hp < maxHp)
            {
                // Regen happens only when below the maximum, but the HUD is refreshed on every
                // call while the perk is on.
                float plus = (maxHp * 15) / 100;
                hp += (int)plus;
                if (hp > maxHp)
                    hp = maxHp;
            }
                
            ui.Find("Status/CountHP").GetComponent<Text>().text = hp + "/" + maxHp;
            ui.Find("Status/BackHP/SliderHP").GetComponent<Slider>().value = hp / maxHp;
        }

        if (mpRegen)
        {
            if (mp < maxMp)
            {
                float plus = (maxMp * 15) / 100;
                mp += (int)plus;
                if (mp > maxMp)
                    mp = maxMp;
            }

            ui.Find("Status/CountMP").GetComponent<Text>().text = mp + "/" + maxMp;
            ui.Find("Status/BackMP/SliderMP").GetComponent<Slider>().value = mp / maxMp;

            // These thresholds match the MP costs in UseSkill and UseSkill3–6: skill 3 costs 5,
            // skills 1 and 2 cost 10, skill 4 costs 15, and skills 5 and 6 cost 20. The buttons
            // are only enabled here; the spending paths disable them.
            if (mp >= 5)
            {
                ui.Find("Skill/3").gameObject.GetComponent<Button>().interactable = true;
            }

            if (mp >= 10)
            {
                ui.Find("Skill/1").gameObject.GetComponent<Button>().interactable = true;
                ui.Find("Skill/2").gameObject.GetComponent<Button>().interactable = true;
            }

            if (mp >= 15)
            {
                ui.Find("Skill/4").gameObject.GetComponent<Button>().interactable = true;
            }

            if (mp >= 20)
            {
                ui.Find("Skill/5").gameObject.GetComponent<Button>().interactable = true;
                ui.Find("Skill/6").gameObject.GetComponent<Button>().interactable = true;
            }
        }

        // Sent even when neither perk is active, so remote copies get the current hp and mp on
        // each call.
        PhotonView.Get(gameObject).photonView.RPC("SyncStatus", PhotonTargets.Others, hp, mp);
    }

    [PunRPC]
    public void SyncAccuracy(int acc)
    {
        accuracy = acc;
    }

    /// <summary>
    /// Applied on every copy that receives it, so all copies run the same 10-second timer; only the
    /// owner shows the debuff panel.
    /// </summary>
    [PunRPC]
    public void SetConfusion()
    {
        confusionTimer = 10f;
        confusion = true;

        // The panel belongs to the local player's HUD, so only the owning copy may open it.
        if (photonView.isMine)
        {
            ui.Find("DeBuffPanel/Confusion").gameObject.SetActive(true);
        }

        GameObject dmg = Instantiate(dmgFab, hud);
        dmg.GetComponent<Text>().color = Color.magenta;
        dmg.GetComponent<Text>().text = "Путаница";
    }

    /// <summary>
    /// Lasts 7 seconds. The coroutine sends a 5-damage PoisonHit about once a second, so roughly
    /// 30–35 damage unless Skill2 clears it first.
    /// </summary>
    [PunRPC]
    public void SetPoison()
    {
        poisonTimer = 7f;
        poison = true;

        if (photonView.isMine)
        {
            ui.Find("DeBuffPanel/Poison").gameObject.SetActive(true);
            // The coroutine is stopped before it is started, so a second poison while already
            // poisoned does not run two damage loops.
            StopCoroutine(poisonCoroutine);
            StartCoroutine(poisonCoroutine);
        }

        GameObject dmg = Instantiate(dmgFab, hud);
        dmg.GetComponent<Text>().color = Color.magenta;
        // Only "Russian" and "English" have text; any other Language setting leaves the prefab's
        // default label.
        if (PlayerPrefs.GetString("Language", "English") == "Russian")
        {
            dmg.GetComponent<Text>().text = "Отравление";
        }
        else if (PlayerPrefs.GetString("Language", "English") == "English")
        {
            dmg.GetComponent<Text>().text = "Poison";
        }
    }

    /// <summary>
    /// Received from the copy whose timer expired. It only clears the flag; this copy's panel, if
    /// any, is hidden by its own Update.
    /// </summary>
    [PunRPC]
    public void RemoveConfusion()
    {
        confusion = false;
    }

    /// <summary>
    /// Clears the flag only. The poison coroutine runs only on the owner and is stopped there by
    /// Update or Skill2.
    /// </summary>
    [PunRPC]
    public void RemovePoison()
    {
        poison = false;
    }

    /// <summary>
    /// Slows to 2.7 speed for 10 seconds through the speed choice in Update; a repeated hit resets
    /// the timer instead of stacking.
    /// </summary>
    [PunRPC]
    public void SetSlowly()
    {
        slowlyTimer = 10f;
        slowly = true;

        if (photonView.isMine)
        {
            ui.Find("DeBuffPanel/Slow").gameObject.SetActive(true);
        }

        GameObject dmg = Instantiate(dmgFab, hud);
        dmg.GetComponent<Text>().color = Color.yellow;
        if (PlayerPrefs.GetString("Language", "English") == "Russian")
        {
            dmg.GetComponent<Text>().text = "Замедление";
        }
        else if (PlayerPrefs.GetString("Language", "English") == "English")
        {
            dmg.GetComponent<Text>().text = "Slow";
        }
    }

    [PunRPC]
    public void RemoveSlowly()
    {
        slowly = false;
    }

    /// <summary>
    /// Reward codes: 1 and 6 give 25 money, 2 gives 20 HP, 3 gives 10 MP, 4 gives shotgun ammo and
    /// 5 gives automat ammo. Any other code shows an empty reward text and grants nothing. The
    /// banner appears on every client.
    /// </summary>
    [PunRPC]
    public void WinnerWave(string Nick, int kills, int reward)
    {
        string rew = string.Empty;

        if (PlayerPrefs.GetString("Language", "English") == "Russian")
        {
            // The label is chosen before the notification text is built, so a code with no label
            // leaves rew as string.Empty.
            if (reward == 1 || reward == 6)
                rew = "25$";
            else if (reward == 2)
                rew = "HP +20";
            else if (reward == 3)
                rew = "MP +10";
            else if (reward == 4)
                rew = "Патроны для ружья";
            else if (reward == 5)
                rew = "Патроны для автомата";

            ui.Find("NotificationWinner").GetChild(0).GetComponent<Text>().text = "Игрок  <b>" + Nick + "</b>  убил большее кол-во монстров за атаку  <b>[" + kills + "]</b>  и в награду получает  -  <b>" + rew + "</b>";
        }
        else if (PlayerPrefs.GetString("Language", "English") == "English")
        {
            if (reward == 1 || reward == 6)
                rew = "25$";
            else if (reward == 2)
                rew = "HP +20";
            else if (reward == 3)
                rew = "MP +10";
            else if (reward == 4)
                rew = "Shotgun ammo";
            else if (reward == 5)
                rew = "Automat ammo";

            ui.Find("NotificationWinner").GetChild(0).GetComponent<Text>().text = "Player  <b>" + Nick + "</b>  killed more monsters per attack  <b>[" + kills + "]</b>  and receives a reward  -  <b>" + rew + "</b>";
        }

        ui.Find("NotificationWinner").gameObject.SetActive(true);

        // Only the winner's own client applies the reward, so it is granted once even though every
        // client receives the RPC.
        if (photonView.isMine)
        {
            if (reward == 1 || reward == 6)
            { GiveMoney(25); }
            else if (reward == 2)
            { HealHPWinner(); }
            else if(reward == 3)
            { HealMPWinner(); }
            else if(reward == 4)
            { weapon.shotgunInventoryAmmo += weapon.shotgunMaxAmmo; }
            else if (reward == 5)
            { weapon.automatInventoryAmmo += weapon.automatMaxAmmo; }
        }
    }

    /// <summary>
    /// Adds the truncated amount only when hp is below the maximum, then clamps. Example: hp 90,
    /// maxHp 100, plus 25 gives 115, clamped to 100. The green popup always shows the full amount,
    /// even at full health.
    /// </summary>
    [PunRPC]
    public void Heal(float plus, string type)
    {
        // A player already at full health gains nothing, but the popup below still appears.
        if (hp < maxHp)
        {
            hp += (int)plus;
            if (hp > maxHp)
                hp = maxHp;

            if (photonView.isMine)
            {
                GameObject.Find("_UI_").transform.Find("Status/CountHP").GetComponent<Text>().text = hp + "/" + maxHp;
                GameObject.Find("_UI_").transform.Find("Status/BackHP/SliderHP").GetComponent<Slider>().value = hp / maxHp;
            }
        }

        // The label comes from the item type "HP1", "HP2" or "HP3"; any other type leaves the
        // prefab text.
        GameObject dmg = Instantiate(dmgFab, hud);
        dmg.GetComponent<Text>().color = Color.green;
        if (type == "HP1")
        {
            if (PlayerPrefs.GetString("Language", "English") == "Russian")
            {
                dmg.GetComponent<Text>().text = "Таблетки - HP +" + (int)plus;
            }
            else if (PlayerPrefs.GetString("Language", "English") == "English")
            {
                dmg.GetComponent<Text>().text = "Tablets - HP +" + (int)plus;
            }
        }

        if (type == "HP2")
        {
            if (PlayerPrefs.GetString("Language", "English") == "Russian")
            {
                dmg.GetComponent<Text>().text = "Обезболивающее - HP +" + (int)plus;
            }
            else if (PlayerPrefs.GetString("Language", "English") == "English")
            {
                dmg.GetComponent<Text>().text = "Anesthetic - HP +" + (int)plus;
            }
        }

        if (type == "HP3")
        {
            if (PlayerPrefs.GetString("Language", "English") == "Russian")
            {
                dmg.GetComponent<Text>().text = "Аптечка - HP +" + (int)plus;
            }
            else if (PlayerPrefs.GetString("Language", "English") == "English")
            {
                dmg.GetComponent<Text>().text = "Kit - HP +" + (int)plus;
            }
        }
    }

    /// <summary>
    /// Reward path from WinnerWave, run only on the winner's client. It adds a flat 20 and
    /// refreshes the local HUD; no RPC is sent here.
    /// </summary>
    public void HealHPWinner()
    {
        hp += 20;
        ui.Find("Status/CountHP").GetComponent<Text>().text = hp + "/" + maxHp;
        ui.Find("Status/BackHP/SliderHP").GetComponent<Slider>().value = hp / maxHp;
    }

    public void HealMPWinner()
    {
        mp += 10;
        ui.Find("Status/CountMP").GetComponent<Text>().text = mp + "/" + maxMp;
        ui.Find("Status/BackMP/SliderMP").GetComponent<Slider>().value = mp / maxMp;
    }

    /// <summary>
    /// Gives a fixed +10 MP clamped to maxMp, and re-enables any skill buttons now affordable on
    /// the owner's HUD. The popup always reads +10.
    /// </summary>
    [PunRPC]
    public void HealMP()
    {
        if (mp < maxMp)
        {
            mp += 10;
            if (mp > maxMp)
                mp = maxMp;

            if (photonView.isMine)
            {
                GameObject.Find("_UI_").transform.Find("Status/CountMP").GetComponent<Text>().text = mp + "/" + maxMp;
                GameObject.Find("_UI_").transform.Find("Status/BackMP/SliderMP").GetComponent<Slider>().value = mp / maxMp;

                if (mp >= 5)
                {
                    ui.Find("Skill/3").gameObject.GetComponent<Button>().interactable = true;
                }

                if (mp >= 10)
                {
                    ui.Find("Skill/1").gameObject.GetComponent<Button>().interactable = true;
                    ui.Find("Skill/2").gameObject.GetComponent<Button>().interactable = true;
                }

                if (mp >= 15)
                {
                    ui.Find("Skill/4").gameObject.GetComponent<Button>().interactable = true;
                }

                if (mp >= 20)
                {
                    ui.Find("Skill/5").gameObject.GetComponent<Button>().interactable = true;
                    ui.Find("Skill/6").gameObject.GetComponent<Button>().interactable = true;
                }
            }
        }

        GameObject dmg = Instantiate(dmgFab, hud);
        dmg.GetComponent<Text>().color = Color.blue;
        if (PlayerPrefs.GetString("Language", "English") == "Russian")
        {
            dmg.GetComponent<Text>().text = "Вода - MP +10";
        }
        else if (PlayerPrefs.GetString("Language", "English") == "English")
        {
            dmg.GetComponent<Text>().text = "Water - MP +10";
        }
    }

    /// <summary>
    /// Restores 5% of maxHp and 25% of maxMp, each truncated and clamped. With maxHp 100 and maxMp
    /// 10 that is +5 HP and +2 MP (2.5 truncated). The popup shows the same truncated numbers.
    /// </summary>
    [PunRPC]
    public void UseApple()
    {
        float appleHp = (maxHp * 5) / 100;
        float appleMp = (maxMp * 25) / 100;
        if (hp < maxHp)
        {
            hp += (int)appleHp;
            if (hp > maxHp)
                hp = maxHp;
        }
        if (mp < maxMp)
        {
            mp += (int)appleMp;
            if (mp > maxMp)
                mp = maxMp;
        }

        // HUD and button updates are owner-only; the hp and mp values change on every copy.
        if (photonView.isMine)
        {
            GameObject.Find("_UI_").transform.Find("Status/CountHP").GetComponent<Text>().text = hp + "/" + maxHp;
            GameObject.Find("_UI_").transform.Find("Status/BackHP/SliderHP").GetComponent<Slider>().value = hp / maxHp;

            GameObject.Find("_UI_").transform.Find("Status/CountMP").GetComponent<Text>().text = mp + "/" + maxMp;
            GameObject.Find("_UI_").transform.Find("Status/BackMP/SliderMP").GetComponent<Slider>().value = mp / maxMp;

            if (mp >= 5)
            {
                ui.Find("Skill/3").gameObject.GetComponent<Button>().interactable = true;
            }

            if (mp >= 10)
            {
                ui.Find("Skill/1").gameObject.GetComponent<Button>().interactable = true;
                ui.Find("Skill/2").gameObject.GetComponent<Button>().interactable = true;
            }

            if (mp >= 15)
            {
                ui.Find("Skill/4").gameObject.GetComponent<Button>().interactable = true;
            }

            if (mp >= 20)
            {
                ui.Find("Skill/5").gameObject.GetComponent<Button>().interactable = true;
                ui.Find("Skill/6").gameObject.GetComponent<Button>().interactable = true;
            }
        }

        GameObject dmg = Instantiate(dmgFab, hud);
        dmg.GetComponent<Text>().color = Color.magenta;
        if (PlayerPrefs.GetString("Language", "English") == "Russian")
        {
            dmg.GetComponent<Text>().text = "Яблоко - HP +" + (int)appleHp + " | MP +" + (int)appleMp;
        }
        else if (PlayerPrefs.GetString("Language", "English") == "English")
        {
            dmg.GetComponent<Text>().text = "Apple - HP +" + (int)appleHp + " | MP +" + (int)appleMp;
        }
    }

    /// <summary>
    /// Any type sets nonBattle and playInstruments, but only "Guitar" and "ElectricGuitar" start
    /// the animation and show an instrument object.
    /// </summary>
    [PunRPC]
    public void PlayInstruments(string type)
    {
        if(type == "Guitar")
        {
            animator.SetBool("GuitarPlay", true);
            weapon.guitar.SetActive(true);
        }
        else if(type == "ElectricGuitar")
        {
            animator.SetBool("GuitarPlay", true);
            weapon.electricGuitar.SetActive(true);
        }

        nonBattle = true;
        playInstruments = true;
    }

    /// <summary>
    /// Sent to all copies by the owner's next click in Update. It hides both instrument objects
    /// whichever one was active.
    /// </summary>
    [PunRPC]
    public void StopPlayInstruments()
    {
        animator.SetBool("GuitarPlay", false);
        weapon.guitar.SetActive(false);
        weapon.electricGuitar.SetActive(false);

        nonBattle = false;
        playInstruments = false;
    }

    /// <summary>
    /// Poison damage goes straight to hp, skipping shield, SkillShield and fullShield, unlike Hit.
    /// </summary>
    [PunRPC]
    public void PoisonHit(float dmg)
    {
        hp -= dmg;

        GameObject dmgObj = Instantiate(dmgFab, hud);
        if (PlayerPrefs.GetString("Language", "English") == "Russian")
        {
            dmgObj.GetComponent<Text>().text = "Яд: " + dmg;
        }
        else if (PlayerPrefs.GetString("Language", "English") == "English")
        {
            dmgObj.GetComponent<Text>().text = "Poison: " + dmg;
        }

        // Counts in getDamage and waveDamage the same way a normal hit does.
        getDamage += (int)dmg;
        waveDamage++;

        // Only the owner vibrates and runs the death check, so OnPlayerDeath and extra-life
        // handling start once, on the owning client.
        if (photonView.isMine)
        {
            ui.Find("Status/CountHP").GetComponent<Text>().text = hp + "/" + maxHp;
            ui.Find("Status/BackHP/SliderHP").GetComponent<Slider>().value = hp / maxHp;

            GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibrat(400);
            CheckStatus();
        }
    }

    /// <summary>
    /// The fullShield parameter hides the field of the same name, so the caller's flag decides full
    /// absorption, not this player's perk. SkillShield is checked first and overrides everything.
    /// </summary>
    [PunRPC]
    public void Hit(float dmg, bool fullShield)
    {
        if (!SkillShield)
        {
            if (!fullShield)
            {
                // With no shield the whole damage is taken, e.g. 30 damage leaves 70 of 100 hp.
                if (shield == 0)
                {
                    hp -= dmg;
                    GameObject dmg_Object = Instantiate(dmgFab, hud);
                    dmg_Object.GetComponent<Text>().text = dmg.ToString();

                    getDamage += (int)dmg;
                    waveDamage++;

                }
                else if (dmg > shield)
                {
                    // Partial absorption: 30 damage against shield 10 removes 20 hp, shows "20"
                    // and adds 20 to getDamage.
                    hp = hp - (dmg - shield);
                    GameObject dmg_Object = Instantiate(dmgFab, hud);
                    dmg_Object.GetComponent<Text>().text = (dmg - shield).ToString();

                    getDamage += (int)(dmg - shield);
                    waveDamage++;

                }
                else if (dmg <= shield)
                {
                    hp = hp;
                    // Damage at or below the shield is fully absorbed: hp, getDamage and
                    // waveDamage stay the same and a cyan message is shown.
                    GameObject dmg_Object = Instantiate(dmgFab, hud);
                    dmg_Object.GetComponent<Text>().color = Color.cyan;

                    if (PlayerPrefs.GetString("Language", "English") == "Russian")
                    {
                        dmg_Object.GetComponent<Text>().text = "Поглощение защитой";
                    }
                    else if (PlayerPrefs.GetString("Language", "English") == "English")
                    {
                        dmg_Object.GetComponent<Text>().text = "Absorption protection";
                    }
                }

                // Runs after any of the three shield cases, so even an absorbed hit vibrates the
                // owner's device and re-checks death.
                if (photonView.isMine)
                {
                    ui.Find("Status/CountHP").GetComponent<Text>().text = hp + "/" + maxHp;
                    ui.Find("Status/BackHP/SliderHP").GetComponent<Slider>().value = hp / maxHp;

                    GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibrat(800);
                    CheckStatus();
                }
            }
            else
            {
                // Full absorption vibrates but skips CheckStatus, since hp has not changed.
                GameObject dmg_Object = Instantiate(dmgFab, hud);

                if (PlayerPrefs.GetString("Language", "English") == "Russian")
                {
                    dmg_Object.GetComponent<Text>().text = "Полное поглощение урона";
                }
                else if (PlayerPrefs.GetString("Language", "English") == "English")
                {
                    dmg_Object.GetComponent<Text>().text = "Full damage absorption";
                }

                GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibrat(800);
            }
        }
        else
        {
            // SkillShield hits cause no vibration and no stats change, only a cyan "0".
            GameObject dmg_Object = Instantiate(dmgFab, hud);
            dmg_Object.GetComponent<Text>().color = Color.cyan;
            dmg_Object.GetComponent<Text>().text = "0";
        }
    }

    /// <summary>
    /// Every client shows the notification and sets the flag on this player's copy; the +50 money
    /// is credited only on the owning client. Kill100, Kill500 and Kill1000 follow the same pattern
    /// with 100, 300 and 700.
    /// </summary>
    [PunRPC]
    public void FirstBlood(string nick)
    {
        if (PlayerPrefs.GetString("Language", "English") == "Russian")
        {
            ui.GetComponent<UI>().ShowNotification("Игрок " + nick + " совершил первое убийство [+ 50$]", fBloodIco);
        }
        else if (PlayerPrefs.GetString("Language", "English") == "English")
        {
            ui.GetComponent<UI>().ShowNotification("Player " + nick + " did the first kill [+ 50$]", fBloodIco);
        }
        firstBlood = true;
        if (photonView.isMine)
        { GiveMoney(50); }
    }

    [PunRPC]
    public void Kill100(string nick)
    {
        if (PlayerPrefs.GetString("Language", "English") == "Russian")
        {
            ui.GetComponent<UI>().ShowNotification("Игрок " + nick + " совершил 100е убийство [+ 100$]", fBloodIco);
        }
        else if (PlayerPrefs.GetString("Language", "English") == "English")
        {
            ui.GetComponent<UI>().ShowNotification("Player " + nick + " did the 100 kill [+ 100$]", fBloodIco);
        }
        kill100 = true;
        if (photonView.isMine)
        { GiveMoney(100); }
    }

    [PunRPC]
    public void Kill500(string nick)
    {
        if (PlayerPrefs.GetString("Language", "English") == "Russian")
        {
            ui.GetComponent<UI>().ShowNotification("Игрок " + nick + " совершил 500е убийство [+ 300$]", fBloodIco);
        }
        else if (PlayerPrefs.GetString("Language", "English") == "English")
        {
            ui.GetComponent<UI>().ShowNotification("Player " + nick + " did the 500 kill [+ 300$]", fBloodIco);
        }
        kill500 = true;
        if (photonView.isMine)
        { GiveMoney(300); }
    }

    [PunRPC]
    public void Kill1000(string nick)
    {
        if (PlayerPrefs.GetString("Language", "English") == "Russian")
        {
            ui.GetComponent<UI>().ShowNotification("Игрок " + nick + " совершил 1000е убийство [+ 700$]", fBloodIco);
        }
        else if (PlayerPrefs.GetString("Language", "English") == "English")
        {
            ui.GetComponent<UI>().ShowNotification("Player " + nick + " did the 1000 kill [+ 700$]", fBloodIco);
        }
        kill1000 = true;
        if (photonView.isMine)
        { GiveMoney(700); }
    }

    /// <summary>
    /// Raises both counters: kill feeds the account count and killScore feeds the leaderboard path
    /// in KillInBD.
    /// </summary>
    [PunRPC]
    public void SetKill()
    {
        kill = kill + 1;
        killScore++;
    }

    [PunRPC]
    public void AddEvasion()
    {
        evasion++;
    }

    /// <summary>
    /// Sent to all copies including this one, so the local counter also rises through
    /// AddAgressionNetwork rather than directly.
    /// </summary>
    public void AddAgression()
    {
        PhotonView.Get(gameObject).photonView.RPC("AddAgressionNetwork", PhotonTargets.All);
    }

    [PunRPC]
    public void AddAgressionNetwork()
    {
        agression++;
    }
        
    [PunRPC]
    public void AddNoPain()
    {
        noPain++;
    }

    /// <summary>
    /// Shows the kill count above the nickname. On the owner it also saves play time, through
    /// SetBDStatistics.
    /// </summary>
    [PunRPC]
    public void ShowKills()
    {
        transform.Find("HUD/Canvas/Nick/kill/text").GetComponent<Text>().text = kill.ToString();
        transform.Find("HUD/Canvas/Nick/kill").gameObject.SetActive(true);

        if (photonView.isMine)
        {
            SetBDStatistics();
        }
    }

    [PunRPC]
    public void HideKills()
    {
        transform.Find("HUD/Canvas/Nick/kill").gameObject.SetActive(false);
    }

    /// <summary>
    /// Only the owner reacts. A living player gets the level's victory state and statistics screen,
    /// but the account records the victory whether or not the player is dead.
    /// </summary>
    [PunRPC]
    public void Victory()
    {
        if (photonView.isMine)
        {
            if (!isDead)
            {
                lEngine.victory = true;
                ui.Find("MiniMenu/ButtonStatistics").GetComponent<Statistics>().ShowStatistics();
            }

            AccountProvider.Data.SetVictory();
        }
    }

    /// <summary>
    /// Call after any hp loss on the owner. It does nothing while hp is above 0.
    /// </summary>
    public void CheckStatus ()
    {
        if (hp <= 0)
        {
            ui.Find("Status/CountHP").GetComponent<Text>().text = "0/" + maxHp;

            // isDead guards against running the death sequence twice when several hits land after
            // hp reaches 0.
            if (!extraLife)
            {
                if (!isDead)
                {
                    OnPlayerDeath();
                }
            }
            else
            {
                // The extra life is spent before the broadcast, so a second lethal hit right after
                // the revive kills normally.
                extraLife = false;
                hp = maxHp;
                ui.Find("Status/CountHP").GetComponent<Text>().text = hp + "/" + maxHp;

                // Sent to all copies including this one. ExtraLife gives the player 6 seconds of
                // SkillShield everywhere and announces the revive.
                PhotonView.Get(gameObject).photonView.RPC("ExtraLife", PhotonTargets.AllViaServer, PhotonNetwork.player.NickName);
            }
        }
    }

    /// <summary>
    /// Owner-side death: kills the Actor, plays the death animation, tells other clients, switches
    /// to the death camera and death UI, and records the death only in network games.
    /// </summary>
    public void OnPlayerDeath()
    {
        transform.GetComponent<Actor>().Kill();
        animator.SetTrigger("OnDeath");
        // Others mark their copy dead and show the death notice; the local copy sets isDead at the
        // end of this method.
        PhotonView.Get(gameObject).photonView.RPC("Dead", PhotonTargets.Others, PhotonNetwork.player.NickName);

        lEngine.mainCamera.GetComponent<DeathCameraController>().enabled = true;
        transform.GetComponent<TopDownCamera>().enabled = false;

        ui.gameObject.SetActive(false);
        lEngine.deathUi.gameObject.SetActive(true);

        if (lEngine.isNetwork)
        {
            AccountProvider.Data.SetDeath();
        }

        // Set last; CheckStatus reads it to avoid a second death sequence.
        isDead = true;
    }

    /// <summary>
    /// Saves play time to the account only in non-single network games. It requires more than 5
    /// unsaved seconds and a living player.
    /// </summary>
    public void SetBDStatistics()
    {
        lEngine.transform.GetComponent<LevelAudioEngine>().SetWaiting();

        if (!plyBloxGlobal.Instance.GetVariable("Single").boolValue && lEngine.isNetwork)
        {
            if (gameTimer > 5f)
            {
                if (!isDead)
                {
                    AccountProvider.Data.SetGameTime("total", (int)gameTimer);

                    // The stored maximum is replaced only when the level's current gameTime is
                    // larger, e.g. stored 300 and gameTime 412.7 stores 412.
                    if (AccountProvider.Data.maxTime < (int)lEngine.gameTime)
                    {
                        AccountProvider.Data.SetGameTime("max", (int)lEngine.gameTime);
                    }

                    // Resetting after saving makes the next save add only the time since this one,
                    // so the total is not counted twice.
                    gameTimer = 0f;
                }
            }
        }
    }

    /// <summary>
    /// Shows the referral notice, then saves play time like SetBDTime, without the 5-second and
    /// alive checks that SetBDStatistics uses.
    /// </summary>
    public void ShowInfoReferralReward()
    {
        if (PlayerPrefs.GetString("Language", "English") == "Russian")
        {
            ui.GetComponent<UI>().ShowNotification("Вы получили реферальную награду!", refIco);
        }
        else if (PlayerPrefs.GetString("Language", "English") == "English")
        {
            ui.GetComponent<UI>().ShowNotification("You have received a referral award!", refIco);
        }

        if (!plyBloxGlobal.Instance.GetVariable("Single").boolValue && lEngine.isNetwork)
        {
            AccountProvider.Data.SetGameTime("total", (int)gameTimer);

            if (AccountProvider.Data.maxTime < (int)lEngine.gameTime)
            {
                AccountProvider.Data.SetGameTime("max", (int)lEngine.gameTime);
            }

            gameTimer = 0f;
        }
    }

    /// <summary>
    /// Same time saving as SetBDStatistics, without the minimum time or alive checks; any unsaved
    /// seconds, even 0, are added.
    /// </summary>
    public void SetBDTime()
    {
        if (!plyBloxGlobal.Instance.GetVariable("Single").boolValue && lEngine.isNetwork)
        {
            AccountProvider.Data.SetGameTime("total", (int)gameTimer);

            if (AccountProvider.Data.maxTime < (int)lEngine.gameTime)
            {
                AccountProvider.Data.SetGameTime("max", (int)lEngine.gameTime);
            }

            gameTimer = 0f;
        }
    }

    /// <summary>
    /// Received by non-owner copies from OnPlayerDeath. It marks the copy dead and shows the death
    /// notice.
    /// </summary>
    [PunRPC]
    public void Dead(string nick)
    {
        isDead = true;
        if (PlayerPrefs.GetString("Language", "English") == "Russian")
        {
            ui.GetComponent<UI>().ShowNotification("Игрок " + nick + " пал смертью храбрых", deathIco);
        }
        else if (PlayerPrefs.GetString("Language", "English") == "English")
        {
            ui.GetComponent<UI>().ShowNotification("Player " + nick + " died a heroic death", deathIco);
        }
    }

    /// <summary>
    /// Same 6-second shield as Skill1, but the shield object is only switched on when not already
    /// active, so its effect does not restart.
    /// </summary>
    [PunRPC]
    public void ExtraLife(string nick)
    {
        SkillShield = true;
        shieldTimer = 6f;

        if (!transform.Find("SkillShield").gameObject.activeInHierarchy)
        {
            transform.Find("SkillShield").gameObject.SetActive(true);
        }


        if (PlayerPrefs.GetString("Language", "English") == "Russian")
        {
            ui.GetComponent<UI>().ShowNotification("Игрок " + nick + " был воскрешен с помощью экстра жизни", deathIco);
        }
        else if (PlayerPrefs.GetString("Language", "English") == "English")
        {
            ui.GetComponent<UI>().ShowNotification("Player " + nick + " was resurrected with the help of extra life", deathIco);
        }
    }

    /// <summary>
    /// Runs on every client. Each one updates the badge, plays the ready sound and asks the
    /// LevelEngine to check whether everyone is ready.
    /// </summary>
    [PunRPC]
    public void SetReadyToBattle (string nick)
    {
        readyToBattle = true;
        transform.Find("HUD/Canvas/Nick/ready").gameObject.SetActive (true);

        if (PlayerPrefs.GetString("Language", "English") == "Russian")
        {
            ui.GetComponent<UI>().ShowNotification("Игрок " + nick + " подтвердил готовность", classIco);
        }
        else if (PlayerPrefs.GetString("Language", "English") == "English")
        {
            ui.GetComponent<UI>().ShowNotification("Player " + nick + " confirmed that he is ready", classIco);
        }

        GameObject.Find("_ENGINE_").transform.Find("ready").GetComponent<AudioSource>().Play();
        GameObject.Find("_ENGINE_").GetComponent<LevelEngine>().CheckReady();
    }

    [PunRPC]
    public void HideReady ()
    {
        readyToBattle = false;
        transform.Find("HUD/Canvas/Nick/ready").gameObject.SetActive (false);
    }

    /// <summary>
    /// Overwrites the remote copy's values without clamping or HUD updates; it is sent by HpRegen.
    /// </summary>
    [PunRPC]
    public void SyncStatus(float h, float m)
    {
        hp = h;
        mp = m;
    }

    /// <summary>
    /// Copies the owner's full stat and perk set onto a remote copy, including the Inventory bag
    /// slot count.
    /// </summary>
    [PunRPC]
    public void SyncPlayer (float h, float maxhp, float m, float maxmp, float shild, int bagSlots, bool saveAmm, bool hreg, bool mreg, bool ignors, bool fs, bool cd)
    {
        hp = h;
        maxHp = maxhp;

        mp = m;
        maxMp = maxmp;

        shield = shild;

        transform.GetComponent<Inventory>().currSlots = bagSlots;

        saveAmmo = saveAmm;
        hpRegen = hreg;
        mpRegen = mreg;
        ignoreShield = ignors;
        fullShield = fs;
        criticalDamage = cd;
    }

    #region SKILLS

    /// <summary>
    /// Skills 1 and 2 act at once and spend 10 MP each. Skills 3–6 only enter targeting mode; their
    /// MP is spent in UseSkill3–6 once the target is confirmed. The whole method is skipped while a
    /// targeted skill is pending.
    /// </summary>
    public void UseSkill(int number)
    {
        if (activeSkill == 0)
        {
            #region SELF STATUS BUFF
            // The button thresholds assume MP has already been checked. This method does not
            // compare mp with the cost, so the caller must only allow affordable skills.
            if (number == 1)
            {
                PhotonView.Get(gameObject).photonView.RPC("Skill1", PhotonTargets.AllViaServer);
                #region Status
                mp -= 10;
                ui.Find("Status/CountMP").GetComponent<Text>().text = mp + "/" + maxMp;
                ui.Find("Status/BackMP/SliderMP").GetComponent<Slider>().value = mp / maxMp;
                #endregion
                #region Buttons
                // Mirror of the enabling thresholds: after 10 MP is spent, with 12 MP left, skill
                // 3 stays enabled while skills 1, 2, 4, 5 and 6 are disabled.
                if (mp < 5)
                {
                    ui.Find("Skill/3").gameObject.GetComponent<Button>().interactable = false;
                }

                if (mp < 10)
                {
                    ui.Find("Skill/1").gameObject.GetComponent<Button>().interactable = false;
                    ui.Find("Skill/2").gameObject.GetComponent<Button>().interactable = false;
                }

                if (mp < 15)
                {
                    ui.Find("Skill/4").gameObject.GetComponent<Button>().interactable = false;
                }

                if (mp < 20)
                {
                    ui.Find("Skill/5").gameObject.GetComponent<Button>().interactable = false;
                    ui.Find("Skill/6").gameObject.GetComponent<Button>().interactable = false;
                }
                #endregion
            }

            if (number == 2)
            {
                #region Status
                mp -= 10;
                ui.Find("Status/CountMP").GetComponent<Text>().text = mp + "/" + maxMp;
                ui.Find("Status/BackMP/SliderMP").GetComponent<Slider>().value = mp / maxMp;
                #endregion
                #region Buttons
                if (mp < 5)
                {
                    ui.Find("Skill/3").gameObject.GetComponent<Button>().interactable = false;
                }

                if (mp < 10)
                {
                    ui.Find("Skill/1").gameObject.GetComponent<Button>().interactable = false;
                    ui.Find("Skill/2").gameObject.GetComponent<Button>().interactable = false;
                }

                if (mp < 15)
                {
                    ui.Find("Skill/4").gameObject.GetComponent<Button>().interactable = false;
                }

                if (mp < 20)
                {
                    ui.Find("Skill/5").gameObject.GetComponent<Button>().interactable = false;
                    ui.Find("Skill/6").gameObject.GetComponent<Button>().interactable = false;
                }
                #endregion

                PhotonView.Get(gameObject).photonView.RPC("Skill2", PhotonTargets.AllViaServer);
            }
            #endregion
            #region AREA ATTACK
            // Targeting begins: the stop button and help appear, the skill button is highlighted
            // through its "sel" child, and Update now moves the target circle on click instead of
            // attacking.
            if (number == 3)
            {
                ui.Find("ButtonStopSkill").gameObject.SetActive(true);
                ui.Find("SkillHelp").gameObject.SetActive(true);
                skillTargetingMode = true;
                activeSkill = 3;

                activeSkillGo = ui.Find("Skill/3").gameObject;
                activeSkillGo.transform.Find("sel").gameObject.SetActive(true);
            }
            if (number == 4)
            {
                ui.Find("ButtonStopSkill").gameObject.SetActive(true);
                ui.Find("SkillHelp").gameObject.SetActive(true);
                skillTargetingMode = true;
                activeSkill = 4;

                activeSkillGo = ui.Find("Skill/4").gameObject;
                activeSkillGo.transform.Find("sel").gameObject.SetActive(true);
            }
            if (number == 5)
            {
                ui.Find("ButtonStopSkill").gameObject.SetActive(true);
                ui.Find("SkillHelp").gameObject.SetActive(true);
                skillTargetingMode = true;
                activeSkill = 5;

                activeSkillGo = ui.Find("Skill/5").gameObject;
                activeSkillGo.transform.Find("sel").gameObject.SetActive(true);
            }
            if (number == 6)
            {
                ui.Find("ButtonStopSkill").gameObject.SetActive(true);
                ui.Find("SkillHelp").gameObject.SetActive(true);
                skillTargetingMode = true;
                activeSkill = 6;

                activeSkillGo = ui.Find("Skill/6").gameObject;
                activeSkillGo.transform.Find("sel").gameObject.SetActive(true);
            }
            #endregion
        }
    }

    #region Areas of skills

    /// <summary>
    /// Shield for 6 seconds on every copy. If the effect object is already active it is switched
    /// off and on again so it re-enables and restarts.
    /// </summary>
    [PunRPC]
    public void Skill1()
    {
        SkillShield = true;
        shieldTimer = 6f;

        if (!transform.Find("SkillShield").gameObject.activeInHierarchy)
        {
            transform.Find("SkillShield").gameObject.SetActive(true);
        }
        else
        {
            // Deactivating then reactivating in the same call triggers the object's enable again
            // without leaving it hidden.
            transform.Find("SkillShield").gameObject.SetActive(false);
            transform.Find("SkillShield").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Clears confusion, poison and slow at once on every copy, hides their panels, stops the
    /// poison coroutine and restarts the "clear" effect.
    /// </summary>
    [PunRPC]
    public void Skill2()
    {
        confusion = false;
        ui.Find("DeBuffPanel/Confusion").gameObject.SetActive(false);

        poison = false;
        StopCoroutine(poisonCoroutine);
        ui.Find("DeBuffPanel/Poison").gameObject.SetActive(false);

        slowly = false;
        ui.Find("DeBuffPanel/Slow").gameObject.SetActive(false);

        GameObject dmg = Instantiate(dmgFab, hud);
        dmg.GetComponent<Text>().color = Color.green;

        if (!transform.Find("clear").gameObject.activeInHierarchy)
        {
            transform.Find("clear").gameObject.SetActive(true);
        }
        else
        {
            transform.Find("clear").gameObject.SetActive(false);
            transform.Find("clear").gameObject.SetActive(true);
        }

        if (PlayerPrefs.GetString("Language", "English") == "Russian")
        {
            dmg.GetComponent<Text>().text = "Полное очищение";
        }
        else if (PlayerPrefs.GetString("Language", "English") == "English")
        {
            dmg.GetComponent<Text>().text = "Full clearing";
        }
    }

    /// <summary>
    /// Spawns the Global.Var.provocationFab prefab at the target point and turns the caster toward
    /// the look point. The effect on mobs is sent separately by UseSkill3.
    /// </summary>
    [PunRPC]
    public void Skill3(Vector3 pos, Vector3 look)
    {
        GameObject skillObj = Instantiate(Global.Var.provocationFab);
        skillObj.transform.position = pos;
        transform.LookAt(look);

        GameObject dmg = Instantiate(dmgFab, hud);
        dmg.GetComponent<Text>().color = Color.cyan;
        if (PlayerPrefs.GetString("Language", "English") == "Russian")
        {
            dmg.GetComponent<Text>().text = "Провокация";
        }
        else if (PlayerPrefs.GetString("Language", "English") == "English")
        {
            dmg.GetComponent<Text>().text = "Provocation";
        }
    }

    /// <summary>
    /// Only turns the caster and shows the label; no prefab is spawned, and the armour break on
    /// mobs comes from UseSkill4.
    /// </summary>
    [PunRPC]
    public void Skill4(Vector3 pos, Vector3 look)
    {
        transform.LookAt(look);

        GameObject dmg = Instantiate(dmgFab, hud);
        dmg.GetComponent<Text>().color = Color.cyan;
        if (PlayerPrefs.GetString("Language", "English") == "Russian")
        {
            dmg.GetComponent<Text>().text = "Разлом брони";
        }
        else if (PlayerPrefs.GetString("Language", "English") == "English")
        {
            dmg.GetComponent<Text>().text = "Break defence";
        }
    }

    /// <summary>
    /// Spawns the Global.Var.iceFab prefab at the target point and faces the look point; the freeze
    /// on mobs is sent by UseSkill5.
    /// </summary>
    [PunRPC]
    public void Skill5(Vector3 pos, Vector3 look)
    {
        GameObject skillObj = Instantiate(Global.Var.iceFab);
        skillObj.transform.position = pos;
        transform.LookAt(look);

        GameObject dmg = Instantiate(dmgFab, hud);
        dmg.GetComponent<Text>().color = Color.cyan;
        if (PlayerPrefs.GetString("Language", "English") == "Russian")
        {
            dmg.GetComponent<Text>().text = "Заморозка";
        }
        else if (PlayerPrefs.GetString("Language", "English") == "English")
        {
            dmg.GetComponent<Text>().text = "Freeze";
        }
    }

    /// <summary>
    /// Spawns the Global.Var.fireFab prefab at the target point and faces the look point; damage to
    /// mobs is sent by UseSkill6.
    /// </summary>
    [PunRPC]
    public void Skill6(Vector3 pos, Vector3 look)
    {
        GameObject skillObj = Instantiate(Global.Var.fireFab);
        skillObj.transform.position = pos;
        transform.LookAt(look);

        GameObject dmg = Instantiate(dmgFab, hud);
        dmg.GetComponent<Text>().color = Color.cyan;
        if (PlayerPrefs.GetString("Language", "English") == "Russian")
        {
            dmg.GetComponent<Text>().text = "Огонь";
        }
        else if (PlayerPrefs.GetString("Language", "English") == "English")
        {
            dmg.GetComponent<Text>().text = "Fire";
        }
    }

    #endregion

    #region Use Skills

    /// <summary>
    /// Confirms skill 3: spends 5 MP, broadcasts the effect, makes every mob in the circle target
    /// this player, leaves targeting mode and updates the HUD.
    /// </summary>
    public void UseSkill3()
    {
        #region Status
        mp -= 5;

        // The look point is the circle's child "t", read before the circle is moved away.
        Vector3 look = skillTargetObj.Find("t").position;
        // The broadcast must come before the circle is parked below, or Skill3 would receive the
        // park position.
        PhotonView.Get(gameObject).photonView.RPC("Skill3", PhotonTargets.AllViaServer, skillTargetObj.position, look);

        activeSkill = 0;
        skillTargetingMode = false;
        ui.Find("SkillHelp").gameObject.SetActive(false);
        ui.Find("ButtonStopSkill").gameObject.SetActive(false);
        // Parks the circle at (-20, 0, -20) between casts.
        skillTargetObj.position = new Vector3(-20, 0, -20);

        // Each mob collected by CircleTarget receives the player's network ID. The list is cleared
        // afterwards so the next cast does not hit the same mobs again.
        if (skillTargetObj.GetComponent<CircleTarget>().mobs.Count != 0)
        {
            for (int i = 0; i < skillTargetObj.GetComponent<CircleTarget>().mobs.Count; i++)
            {
                PhotonView.Get(skillTargetObj.GetComponent<CircleTarget>().mobs[i]).photonView.RPC("SetNewTargetFromSkill", PhotonTargets.AllViaServer, PhotonNetwork.player.ID);
            }
            skillTargetObj.GetComponent<CircleTarget>().mobs.Clear(); 
        }

        // Depends on UseSkill having set activeSkillGo; calling this without entering targeting
        // first throws on the null reference.
        activeSkillGo.transform.Find("sel").gameObject.SetActive(false);
        activeSkillGo = null;

        ui.Find("Status/CountMP").GetComponent<Text>().text = mp + "/" + maxMp;
        ui.Find("Status/BackMP/SliderMP").GetComponent<Slider>().value = mp / maxMp;
        #endregion
        #region Buttons
        // Disables every button the remaining MP cannot afford, using the same thresholds HpRegen
        // and HealMP use for enabling.
        if (mp < 5)
        {
            ui.Find("Skill/3").gameObject.GetComponent<Button>().interactable = false;
        }

        if (mp < 10)
        {
            ui.Find("Skill/1").gameObject.GetComponent<Button>().interactable = false;
            ui.Find("Skill/2").gameObject.GetComponent<Button>().interactable = false;
        }

        if (mp < 15)
        {
            ui.Find("Skill/4").gameObject.GetComponent<Button>().interactable = false;
        }

        if (mp < 20)
        {
            ui.Find("Skill/5").gameObject.GetComponent<Button>().interactable = false;
            ui.Find("Skill/6").gameObject.GetComponent<Button>().interactable = false;
        }
        #endregion
    }

    /// <summary>
    /// Skill 4 costs 15 MP; each mob in the circle receives BreakDefence. The flow is otherwise the
    /// same as UseSkill3.
    /// </summary>
    public void UseSkill4()
    {
        #region Status
        mp -= 15;

        Vector3 look = skillTargetObj.Find("t").position;
        PhotonView.Get(gameObject).photonView.RPC("Skill4", PhotonTargets.AllViaServer, skillTargetObj.position, look);

        activeSkill = 0;
        skillTargetingMode = false;
        ui.Find("SkillHelp").gameObject.SetActive(false);
        ui.Find("ButtonStopSkill").gameObject.SetActive(false);
        skillTargetObj.position = new Vector3(-20, 0, -20);

        if (skillTargetObj.GetComponent<CircleTarget>().mobs.Count != 0)
        {
            for (int i = 0; i < skillTargetObj.GetComponent<CircleTarget>().mobs.Count; i++)
            {
                PhotonView.Get(skillTargetObj.GetComponent<CircleTarget>().mobs[i]).photonView.RPC("BreakDefence", PhotonTargets.AllViaServer);
            }
            skillTargetObj.GetComponent<CircleTarget>().mobs.Clear();
        }

        activeSkillGo.transform.Find("sel").gameObject.SetActive(false);
        activeSkillGo = null;

        ui.Find("Status/CountMP").GetComponent<Text>().text = mp + "/" + maxMp;
        ui.Find("Status/BackMP/SliderMP").GetComponent<Slider>().value = mp / maxMp;
        #endregion
        #region Buttons
        if (mp < 5)
        {
            ui.Find("Skill/3").gameObject.GetComponent<Button>().interactable = false;
        }

        if (mp < 10)
        {
            ui.Find("Skill/1").gameObject.GetComponent<Button>().interactable = false;
            ui.Find("Skill/2").gameObject.GetComponent<Button>().interactable = false;
        }

        if (mp < 15)
        {
            ui.Find("Skill/4").gameObject.GetComponent<Button>().interactable = false;
        }

        if (mp < 20)
        {
            ui.Find("Skill/5").gameObject.GetComponent<Button>().interactable = false;
            ui.Find("Skill/6").gameObject.GetComponent<Button>().interactable = false;
        }
        #endregion
    }

    /// <summary>
    /// Skill 5 costs 20 MP; each mob in the circle receives SetFreeze. Here the MP text is
    /// refreshed before the highlight is removed, which has no effect on the result.
    /// </summary>
    public void UseSkill5()
    {
        #region Status
        mp -= 20;

        Vector3 look = skillTargetObj.Find("t").position;
        PhotonView.Get(gameObject).photonView.RPC("Skill5", PhotonTargets.AllViaServer, skillTargetObj.position, look);

        activeSkill = 0;
        skillTargetingMode = false;
        ui.Find("SkillHelp").gameObject.SetActive(false);
        ui.Find("ButtonStopSkill").gameObject.SetActive(false);
        skillTargetObj.position = new Vector3(-20, 0, -20);

        if (skillTargetObj.GetComponent<CircleTarget>().mobs.Count != 0)
        {
            for (int i = 0; i < skillTargetObj.GetComponent<CircleTarget>().mobs.Count; i++)
            {
                PhotonView.Get(skillTargetObj.GetComponent<CircleTarget>().mobs[i]).photonView.RPC("SetFreeze", PhotonTargets.AllViaServer);
            }
            skillTargetObj.GetComponent<CircleTarget>().mobs.Clear();
        }

        ui.Find("Status/CountMP").GetComponent<Text>().text = mp + "/" + maxMp;
        ui.Find("Status/BackMP/SliderMP").GetComponent<Slider>().value = mp / maxMp;

        activeSkillGo.transform.Find("sel").gameObject.SetActive(false);
        activeSkillGo = null;
        #endregion
        #region Buttons
        if (mp < 5)
        {
            ui.Find("Skill/3").gameObject.GetComponent<Button>().interactable = false;
        }

        if (mp < 10)
        {
            ui.Find("Skill/1").gameObject.GetComponent<Button>().interactable = false;
            ui.Find("Skill/2").gameObject.GetComponent<Button>().interactable = false;
        }

        if (mp < 15)
        {
            ui.Find("Skill/4").gameObject.GetComponent<Button>().interactable = false;
        }

        if (mp < 20)
        {
            ui.Find("Skill/5").gameObject.GetComponent<Button>().interactable = false;
            ui.Find("Skill/6").gameObject.GetComponent<Button>().interactable = false;
        }
        #endregion
    }

    /// <summary>
    /// Skill 6 costs 20 MP and sends each mob in the circle a Hit with fixed damage 80, tagged with
    /// the caster's nickname and network ID.
    /// </summary>
    public void UseSkill6()
    {
        #region Status
        mp -= 20;

        Vector3 look = skillTargetObj.Find("t").position;
        PhotonView.Get(gameObject).photonView.RPC("Skill6", PhotonTargets.AllViaServer, skillTargetObj.position, look);

        activeSkill = 0;
        skillTargetingMode = false;
        ui.Find("SkillHelp").gameObject.SetActive(false);
        ui.Find("ButtonStopSkill").gameObject.SetActive(false);
        skillTargetObj.position = new Vector3(-20, 0, -20);

        if (skillTargetObj.GetComponent<CircleTarget>().mobs.Count != 0)
        {
            for (int i = 0; i < skillTargetObj.GetComponent<CircleTarget>().mobs.Count; i++)
            {
                // The two false flags and the caster's rotation complete the mob Hit signature;
                // the same values go to every mob in the list.
                PhotonView.Get(skillTargetObj.GetComponent<CircleTarget>().mobs[i]).photonView.RPC("Hit", PhotonTargets.AllViaServer, 80f, PhotonNetwork.player.NickName , PhotonNetwork.player.ID, false, false, transform.rotation);
            }
            skillTargetObj.GetComponent<CircleTarget>().mobs.Clear();
        }

        activeSkillGo.transform.Find("sel").gameObject.SetActive(false);
        activeSkillGo = null;

        ui.Find("Status/CountMP").GetComponent<Text>().text = mp + "/" + maxMp;
        ui.Find("Status/BackMP/SliderMP").GetComponent<Slider>().value = mp / maxMp;
        #endregion
        #region Buttons
        if (mp < 5)
        {
            ui.Find("Skill/3").gameObject.GetComponent<Button>().interactable = false;
        }

        if (mp < 10)
        {
            ui.Find("Skill/1").gameObject.GetComponent<Button>().interactable = false;
            ui.Find("Skill/2").gameObject.GetComponent<Button>().interactable = false;
        }

        if (mp < 15)
        {
            ui.Find("Skill/4").gameObject.GetComponent<Button>().interactable = false;
        }

        if (mp < 20)
        {
            ui.Find("Skill/5").gameObject.GetComponent<Button>().interactable = false;
            ui.Find("Skill/6").gameObject.GetComponent<Button>().interactable = false;
        }
        #endregion
    }

    #endregion

    /// <summary>
    /// Cancels a pending targeted skill without spending MP: clears the mode, hides the help, parks
    /// the circle and removes the button highlight. Requires activeSkillGo to be set.
    /// </summary>
    public void StopSkillTarget()
    {
        activeSkill = 0;
        ui.Find("SkillHelp").gameObject.SetActive(false);
        skillTargetingMode = false;
        skillTargetObj.position = new Vector3(-20, 0, -20);

        activeSkillGo.transform.Find("sel").gameObject.SetActive(false);
        activeSkillGo = null;
    }

    #endregion

    /// <summary>
    /// Keeps the NavMeshAgent off for the first 0.2 seconds after Start, then re-enables it.
    /// </summary>
    IEnumerator StartNavMesh ()
    {
        transform.GetComponent<NavMeshAgent> ().enabled = false;
        yield return new WaitForSeconds (0.2f);
        transform.GetComponent<NavMeshAgent> ().enabled = true;
    }

    /// <summary>
    /// Correction from the owner: the remote copy snaps to the sent position and rotation only when
    /// more than 0.7 units away. Smaller drift is left to normal movement, so small differences do
    /// not cause jitter.
    /// </summary>
    [PunRPC]
    public void SyncPosition (Vector3 pos, Vector3 rot)
    {
        if (Vector3.Distance (transform.position, pos) > 0.7)
        {
            transform.position = pos;
            transform.localEulerAngles = rot;
        }
    }

    /// <summary>
    /// Owner-side loop sending position and rotation to the other copies: the first send after 0.5
    /// seconds, then every 1.5 seconds.
    /// </summary>
    IEnumerator CheckRemotePosition ()
    {
    	while(true)
    	{
			yield return new WaitForSeconds (syncPositionTimer);
			PhotonView.Get (gameObject).photonView.RPC ("SyncPosition", PhotonTargets.Others, transform.position, transform.localEulerAngles);
			syncPositionTimer = 1.5f;
		}
    }

    /// <summary>
    /// Each second sends 5 poison damage through the server to every copy; it runs until
    /// StopCoroutine is called from Update or Skill2.
    /// </summary>
    IEnumerator Poison()
    {
        while (true)
        {
            yield return new WaitForSeconds(1f);
            PhotonView.Get(gameObject).photonView.RPC("PoisonHit", PhotonTargets.AllViaServer, 5f);
        }
    }

    /// <summary>
    /// Every 4 seconds the owner reports kills. In network games it sends the increase since the
    /// last report, e.g. kill 12 and killBd 9 send 3. Otherwise it sends the cumulative count
    /// killScore - 1314 to the leaderboard.
    /// </summary>
    IEnumerator KillInBD()
    {
        while (true)
        {
            yield return new WaitForSeconds(4f);

            if (photonView.isMine)
            {
                if (lEngine.isNetwork)
                {
                    // Nothing is sent when no new kills arrived, so the account is not written
                    // every 4 seconds without need.
                    if (killBd != kill)
                    {
                        AccountProvider.Data.SetKillCount(kill - killBd);
                        killBd = kill;
                    }
                }
                else
                {
                    // The leaderboard gets the full total rather than a delta; killScoreSave only
                    // detects whether it changed.
                    if (killScore != killScoreSave)
                    {
                        AccountProvider.Data.SetKillToLeaderboard(killScore - 1314);
                        killScoreSave = killScore;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Entering a trigger tagged "DarkAura" applies confusion and slow by direct calls, not RPCs,
    /// so each client applies them to its own copy when its physics sees the contact.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if(other.tag == "DarkAura")
        {
            SetConfusion();
            SetSlowly();
        }
    }

    /// <summary>
    /// On destroy, tells the LevelEngine to disconnect PhotonNetwork.player, the local player,
    /// whichever copy is being destroyed.
    /// </summary>
    public void OnDestroy()
    {
        lEngine.Disconnect (PhotonNetwork.player);
    }
}
