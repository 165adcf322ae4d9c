/*
 * Drives the local player's three firearms. It fires projectiles, tracks magazine and reserve
 * ammo, runs the fire-rate and reload countdowns and switches the active weapon, and it mirrors
 * shots, reloads and switches to other clients through Photon RPCs. Start caches the UI, audio
 * source, photon view and GamePlayer. SetupWeapon finds the animator, the weapon objects and their
 * spawn and muzzle transforms in the model hierarchy, and Attack and ChangeWeapon depend on both
 * having run. Attack and ReloadWeapon both write the ammo counters and UI texts, while Update
 * counts down the shared _pistolDelay cooldown and the _Reload timer that ReloadWeapon starts. The
 * PunRPC methods run on remote copies of this player and only touch visuals, sound and projectiles
 * that carry no damage data.
 */
using UnityEngine;
using UnityEngine.UI;
using plyGame;
using plyBloxKit;
using plyCommon;
using VacuumShaders.TerrainToMesh;

public class Weapon : MonoBehaviour {

    [Header("PistolSettings")]
    public GameObject pistol;
    public int pistolDamage;
    /// <summary>
    /// Reload duration in seconds; ReloadWeapon copies it into _Reload and valReload and sends it
    /// to other clients.
    /// </summary>
    public float pistolReload;
    /// <summary>
    /// Seconds between pistol shots; after each shot Attack stores this in the shared _pistolDelay
    /// cooldown.
    /// </summary>
    public float pistolDelay;
    /// <summary>
    /// Rounds in the pistol magazine; a reload refills it straight to pistolMaxAmmo without drawing
    /// on any reserve, hence the ∞ in its UI text.
    /// </summary>
    public int pistolAmmo;
    public int pistolMaxAmmo;
    public AudioClip pistolSound;
    [Space(5)]
    public Text pistolText;

    [Header("ShotgunSettings")]
    public GameObject shotgun;
    public int shotgunDamage;
    public float shotgunReload;
    public float shotgunDelay;
    public int shotgunAmmo;
    public int shotgunMaxAmmo;
    /// <summary>
    /// Reserve rounds outside the magazine; ReloadWeapon moves rounds from here into shotgunAmmo
    /// until the magazine reaches shotgunMaxAmmo or the reserve reaches zero.
    /// </summary>
    public int shotgunInventoryAmmo;
    public AudioClip shotgunSound;
    [Space(5)]
    public Text shotgunText;

    [Header("AutomatSettings")]
    public GameObject automat;
    public int automatDamage;
    public float automatReload;
    public float automatDelay;
    public int automatAmmo;
    public int automatMaxAmmo;
    /// <summary>
    /// Reserve for the automat, drawn down by ReloadWeapon in the same way as the shotgun reserve.
    /// </summary>
    public int automatInventoryAmmo;
    public AudioClip automatSound;
    [Space(5)]
    public Text automatText;

    [Header("Technical")]
    public GameObject ammoPrefab;
    /// <summary>
    /// Prefab instantiated for every shot, both locally in Attack and remotely in NetworkAttack;
    /// its AmmoScript receives the shot data.
    /// </summary>
    public GameObject networkAmmo;
    /// <summary>
    /// Start overwrites this from the account data, and it is sent with every NetworkAttack so
    /// remote projectiles share this player's colour.
    /// </summary>
    public string bulletColor;

    public Transform pistolPoint;
    public Transform pistolMuzzle;

    public Transform shotgunPoint;
    public Transform shotgunMuzzle;

    public Transform automatPoint;
    public Transform automatMuzzle;


    public GameObject guitar;
    public GameObject electricGuitar;

    [Header ("Bonus")]
    public string typeInstrument = "Guitar";
    
    /// <summary>
    /// GamePlayer on the same object; it supplies the current weapon and the three perk flags that
    /// Attack reads, and Update writes its _reloaded flag.
    /// </summary>
    private GamePlayer gplayer;

    private Transform ui;

    /// <summary>
    /// Assigned only in SetupWeapon; ChangeWeapon and NetworkChangeWeapon use it, so SetupWeapon
    /// has to run before them.
    /// </summary>
    private Animator animator;

    private PhotonView photonView;

    private AudioSource audio;

    /// <summary>
    /// Full length of the reload in progress, kept so Update can turn the remaining _Reload into a
    /// slider fraction between 0 and 1.
    /// </summary>
    private float valReload;

    /// <summary>
    /// Cooldown shared by all three weapons, despite its name: any shot sets it to that weapon's
    /// delay, and Update counts it down to zero or slightly below.
    /// </summary>
    public float _pistolDelay;
    /// <summary>
    /// Seconds left in the current reload; while this is above zero, Update shows the Reloaded
    /// panel and keeps gplayer._reloaded true.
    /// </summary>
    public float _Reload;


    // Use this for initialization
    void Start () {
        gplayer = transform.GetComponent<GamePlayer>();

        // The scene must contain an object named _UI_; if it does not, Find returns null and the
        // .transform access throws.
        ui = GameObject.Find("_UI_").transform;

        audio = transform.GetComponent<AudioSource>();

        bulletColor = AccountProvider.Data.BulletColor;

        pistolText = ui.Find("Weapon/Pistol/Text").GetComponent<Text>();
        shotgunText = ui.Find("Weapon/Shotgun/Text").GetComponent<Text>();
        automatText = ui.Find("Weapon/Automat/Text").GetComponent<Text>();

        photonView = PhotonView.Get(this.gameObject);
    }
	
	void Update () {
        // Only the owning client runs the countdowns and the reload UI; remote copies of this
        // player skip them.
        if (photonView.isMine)
        {
            if (_pistolDelay > 0)
            {
                // The countdown is frame-rate independent: with a 0.25 s delay at 60 fps, about 15
                // frames pass before another shot is allowed.
                _pistolDelay -= 1 * Time.deltaTime;
            }

            if (_Reload > 0)
            {
                gplayer._reloaded = true;


                // The fraction of the reload still remaining, falling from 1 toward 0; with a 2 s
                // reload, 0.5 s in, it is 1.5 / 2 = 0.75.
                ui.Find("Reloaded/Slider").GetComponent<Slider>().value = _Reload / valReload;

                ui.Find("Reloaded").gameObject.SetActive(true);

                _Reload -= 1 * Time.deltaTime;
            }
            else
            {
                // Runs every frame once the timer has finished, so the panel stays hidden and the
                // flag stays false.
                ui.Find("Reloaded").gameObject.SetActive(false);
                gplayer._reloaded = false;
            }
        }

	}

    /// <summary>
    /// Fires one shot of the selected weapon at world point look once the shared cooldown has run
    /// out, or reloads when the magazine is empty. Each shot spawns a local projectile carrying
    /// damage and owner data and asks other clients to spawn a cosmetic copy. It then plays the
    /// sound, shows the muzzle flash, may spend a round and restarts the cooldown. Attack does not
    /// check _Reload, so here the reload timer only affects the UI and gplayer._reloaded.
    /// </summary>
    public void Attack(Vector3 look)
    {
        // The turn has to come first, because the projectile rotation set below is taken from this
        // object's yaw.
        transform.LookAt(look, Vector3.up);
        int criticalDamage;
        int ignoreShield;
        int saveAmmo;

        // Each perk rolls an integer from 0 to 99; a disabled perk uses 100, which can never pass
        // the thresholds below.
        if (gplayer.criticalDamage == false)
        {
             criticalDamage = 100;
        }
        else
        {
            criticalDamage = Random.Range(0, 100);
        }
        
        if(gplayer.ignoreShield == false)
        {
             ignoreShield = 100;
        }
        else
        {
            ignoreShield = Random.Range(0, 100);
        }

        if(gplayer.saveAmmo == false)
        {
            saveAmmo = 100;
        }
        else
        {
            saveAmmo = Random.Range(0, 100);
        }


        // The three branches differ only in which weapon fields they use, and all of them share
        // _pistolDelay as the cooldown.
        if (gplayer.currWeapon == GamePlayer.Wpn.pistol)
        {
            // While the cooldown is running the call does nothing, not even a reload, even when
            // the magazine is empty.
            if (_pistolDelay <= 0)
            {
                if (pistolAmmo > 0)
                {
                    // Sent to others only, because the local client spawns its own projectile
                    // below; sending to All would make NetworkAttack spawn a second one here.
                    PhotonView.Get(this.gameObject).photonView.RPC("NetworkAttack", PhotonTargets.Others, look, pistolPoint.position, bulletColor);
                    PhotonView.Get(this.gameObject).photonView.RPC("NetworkShoot", PhotonTargets.Others, "pistol");

                    // Only this local projectile gets damage, nick, owner and id; the remote
                    // copies made by NetworkAttack get just the colour and the isNetwork flag.
                    GameObject ammoTemp = Instantiate(networkAmmo);

                    ammoTemp.transform.position = pistolPoint.position;
                    ammoTemp.transform.rotation = Quaternion.Euler(0, transform.localEulerAngles.y, 0);
                    ammoTemp.GetComponent<AmmoScript>().damage = pistolDamage;
                    ammoTemp.GetComponent<AmmoScript>().nick = PhotonNetwork.player.NickName;
                    ammoTemp.GetComponent<AmmoScript>().owner = this.gameObject;
                    ammoTemp.GetComponent<AmmoScript>().id = PhotonNetwork.player.ID;
                    ammoTemp.GetComponent<AmmoScript>().color = bulletColor;
                    // Rolls from 0 to 10 pass, so with the perk on a shot is critical with an 11
                    // in 100 chance.
                    if (criticalDamage <= 10)
                    {
                        ammoTemp.GetComponent<AmmoScript>().critical = true;
                    }
                    // Rolls from 0 to 25 pass, a 26 in 100 chance of ignoring shields.
                    if(ignoreShield <= 25)
                    {
                        ammoTemp.GetComponent<AmmoScript>().ignoreShield = true;
                    }

                    audio.PlayOneShot(pistolSound);

                    pistolMuzzle.gameObject.SetActive(true);

                    // A round is spent only on rolls above 15, so with the perk on a shot is free
                    // on 16 of 100 rolls; with the perk off the value is 100 and a round is always
                    // spent.
                    if (saveAmmo > 15)
                    {
                        pistolAmmo--;
                    }
                    pistolText.text = pistolAmmo + "/∞";

                    _pistolDelay = pistolDelay;
                }
                else
                {
                    // An empty magazine turns the attack into a reload, and the pistol always
                    // refills fully.
                    ReloadWeapon();
                }
            }
            
        }
        else if (gplayer.currWeapon == GamePlayer.Wpn.shotgun)
        {
            if(_pistolDelay <= 0)
            {
                if (shotgunAmmo > 0)
                {

                    PhotonView.Get(this.gameObject).photonView.RPC("NetworkAttack", PhotonTargets.Others, look, shotgunPoint.position, bulletColor);

                    GameObject ammoTemp = Instantiate(networkAmmo);

                    ammoTemp.transform.position = shotgunPoint.position;
                    ammoTemp.transform.rotation = Quaternion.Euler(0, transform.localEulerAngles.y, 0);
                    ammoTemp.GetComponent<AmmoScript>().damage = shotgunDamage;
                    ammoTemp.GetComponent<AmmoScript>().nick = PhotonNetwork.player.NickName;
                    ammoTemp.GetComponent<AmmoScript>().id = PhotonNetwork.player.ID;
                    ammoTemp.GetComponent<AmmoScript>().owner = this.gameObject;
                    ammoTemp.GetComponent<AmmoScript>().color = bulletColor;
                    if (criticalDamage <= 10)
                    {
                        ammoTemp.GetComponent<AmmoScript>().critical = true;
                    }
                    if (ignoreShield <= 25)
                    {
                        ammoTemp.GetComponent<AmmoScript>().ignoreShield = true;
                    }

                    audio.PlayOneShot(shotgunSound);

                    shotgunMuzzle.gameObject.SetActive(true);

                    if (saveAmmo > 15)
                    {
                        shotgunAmmo--;
                    }

                    // Shows magazine and reserve, for example 5/12.
                    shotgunText.text = shotgunAmmo + "/" + shotgunInventoryAmmo;

                    // The shotgun's own delay goes into the shared cooldown, so switching weapons
                    // right after a shot still waits it out.
                    _pistolDelay = shotgunDelay;
                }
                else
                {
                    // With no reserve left, ReloadWeapon leaves the magazine empty and starts no
                    // timer, so each further attack just repeats this call.
                    ReloadWeapon();
                }
            }
            
        }
        else if (gplayer.currWeapon == GamePlayer.Wpn.automat)
        {
            if (_pistolDelay <= 0)
            {
                if (automatAmmo > 0)
                {
                    PhotonView.Get(this.gameObject).photonView.RPC("NetworkAttack", PhotonTargets.Others, look, automatPoint.position, bulletColor);
                    GameObject ammoTemp = Instantiate(networkAmmo);


                    ammoTemp.transform.position = automatPoint.position;
                    ammoTemp.transform.rotation = Quaternion.Euler(0, transform.localEulerAngles.y, 0);
                    ammoTemp.GetComponent<AmmoScript>().damage = automatDamage;
                    ammoTemp.GetComponent<AmmoScript>().nick = PhotonNetwork.player.NickName;
                    ammoTemp.GetComponent<AmmoScript>().id = PhotonNetwork.player.ID;
                    ammoTemp.GetComponent<AmmoScript>().owner = this.gameObject;
                    ammoTemp.GetComponent<AmmoScript>().color = bulletColor;
                    if (criticalDamage <= 10)
                    {
                        ammoTemp.GetComponent<AmmoScript>().critical = true;
                    }
                    if (ignoreShield <= 25)
                    {
                        ammoTemp.GetComponent<AmmoScript>().ignoreShield = true;
                    }

                    audio.PlayOneShot(automatSound);

                    automatMuzzle.gameObject.SetActive(true);

                    if (saveAmmo > 15)
                    {
                        automatAmmo--;
                    }

                    automatText.text = automatAmmo + "/" + automatInventoryAmmo;

                    _pistolDelay = automatDelay;
                }
                else
                {
                    ReloadWeapon();
                }
            }
            
        }

    }

    /// <summary>
    /// Runs on remote clients in response to Attack. It turns this player's copy toward the target
    /// and spawns a projectile at the sender's spawn point in the sender's colour, flagged
    /// isNetwork and carrying no damage or owner data.
    /// </summary>
    [PunRPC]
    public void NetworkAttack(Vector3 look, Vector3 createPos, string color)
    {
        transform.LookAt(look);

        GameObject ammoTemp = Instantiate(networkAmmo);
        ammoTemp.transform.position = createPos;

        ammoTemp.transform.rotation = Quaternion.Euler(0, transform.localEulerAngles.y, 0);
        ammoTemp.GetComponent<AmmoScript>().color = color;
        ammoTemp.GetComponent<AmmoScript>().isNetwork = true;
    }

    /// <summary>
    /// Runs on remote clients after ReloadWeapon; it passes the reload duration to the plyBlox
    /// variable max on this player's HUD slider and shows that slider.
    /// </summary>
    [PunRPC]
    public void NetworkReload(float reloadTimer)
    {
        transform.Find("HUD/Canvas/Slider").GetComponent<plyBlox>().SetLocalVarValue("max", reloadTimer);
        transform.Find("HUD/Canvas/Slider").gameObject.SetActive(true);
    }

    /// <summary>
    /// Remote counterpart of ChangeWeapon: it swaps the visible weapon model and the SetRifle
    /// animator flag but leaves the UI and gplayer.currWeapon untouched. wpn must be exactly
    /// Pistol, Shotgun or Automat, as ChangeWeapon sends it; any other value changes nothing.
    /// </summary>
    [PunRPC]
    public void NetworkChangeWeapon(string wpn)
    {
        if (wpn == "Pistol")
        {
            animator.SetBool("SetRifle", false);
            pistol.SetActive(true);
            shotgun.SetActive(false);
            automat.SetActive(false);
        }
        else if (wpn == "Shotgun")
        {
            animator.SetBool("SetRifle", true);
            pistol.SetActive(false);
            shotgun.SetActive(true);
            automat.SetActive(false);
        }
        else if (wpn == "Automat")
        {
            animator.SetBool("SetRifle", true);
            pistol.SetActive(false);
            shotgun.SetActive(false);
            automat.SetActive(true);
        }
    }

    /// <summary>
    /// Selects a weapon by name, or reloads it when it is already selected. A switch updates
    /// gplayer.currWeapon, the SetRifle flag (false for the pistol, true for the other two), the UI
    /// selection markers and the active model, then forwards the same name to other clients. Names
    /// other than Pistol, Shotgun and Automat only trigger the vibration and the
    /// StopPlayInstruments call.
    /// </summary>
    public void ChangeWeapon(string wpn)
    {
        GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();

        // Sent to All, this client included, before any switch; it goes out on every call,
        // including calls that end up reloading.
        PhotonView.Get(this.gameObject).photonView.RPC("StopPlayInstruments", PhotonTargets.All);

        if (wpn == "Pistol")
        {
            if (gplayer.currWeapon == GamePlayer.Wpn.pistol)
            {
                ReloadWeapon();
            }
            else
            {
                gplayer.currWeapon = GamePlayer.Wpn.pistol;

                animator.SetBool("SetRifle", false);

                ui.Find("Weapon/Pistol/select").gameObject.SetActive(true);
                ui.Find("Weapon/Shotgun/select").gameObject.SetActive(false);
                ui.Find("Weapon/Automat/select").gameObject.SetActive(false);



                pistol.SetActive(true);
                shotgun.SetActive(false);
                automat.SetActive(false);

                PhotonView.Get(this.gameObject).photonView.RPC("NetworkChangeWeapon", PhotonTargets.Others, wpn);
            }
            

        }
        else if (wpn == "Shotgun")
        {
            if (gplayer.currWeapon == GamePlayer.Wpn.shotgun)
            {
                ReloadWeapon();
            }
            else
            {
                gplayer.currWeapon = GamePlayer.Wpn.shotgun;

                animator.SetBool("SetRifle", true);
                ui.Find("Weapon/Pistol/select").gameObject.SetActive(false);
                ui.Find("Weapon/Shotgun/select").gameObject.SetActive(true);
                ui.Find("Weapon/Automat/select").gameObject.SetActive(false);

                pistol.SetActive(false);
                shotgun.SetActive(true);
                automat.SetActive(false);

                PhotonView.Get(this.gameObject).photonView.RPC("NetworkChangeWeapon", PhotonTargets.Others, wpn);
            }
           

        }
        else if (wpn == "Automat")
        {
            if (gplayer.currWeapon == GamePlayer.Wpn.automat)
            {
                ReloadWeapon();
            }
            else
            {
                gplayer.currWeapon = GamePlayer.Wpn.automat;

                animator.SetBool("SetRifle", true);

                ui.Find("Weapon/Pistol/select").gameObject.SetActive(false);
                ui.Find("Weapon/Shotgun/select").gameObject.SetActive(false);
                ui.Find("Weapon/Automat/select").gameObject.SetActive(true);

                pistol.SetActive(false);
                shotgun.SetActive(false);
                automat.SetActive(true);

                PhotonView.Get(this.gameObject).photonView.RPC("NetworkChangeWeapon", PhotonTargets.Others, wpn);
            }
            

        }
    }

    /// <summary>
    /// Refills the current weapon's magazine at once, starts the _Reload timer that Update
    /// displays, refreshes the ammo text and informs other clients. The rounds are usable
    /// immediately; only the UI and gplayer._reloaded wait for the timer.
    /// </summary>
    public void ReloadWeapon()
    {
        if(gplayer.currWeapon == GamePlayer.Wpn.pistol)
        {
            _Reload = pistolReload;
            valReload = pistolReload;
            pistolAmmo = pistolMaxAmmo;
            pistolText.text = pistolAmmo + "/∞";

            PhotonView.Get(this.gameObject).photonView.RPC("NetworkReload", PhotonTargets.Others, pistolReload);

        }else if(gplayer.currWeapon == GamePlayer.Wpn.shotgun)
        {
            // With an empty reserve there is no timer and no ammo change, but the text refresh and
            // the RPC below still run.
            if (shotgunInventoryAmmo != 0)
            {
                _Reload = shotgunReload;
                valReload = shotgunReload;

                // Rounds needed to fill the magazine. With max 8 and 3 loaded, 5 are needed: with
                // 12 in reserve the magazine becomes 8 and the reserve 7, and with 2 in reserve
                // the magazine becomes 5 and the reserve 0.
                int remainingAmmoInClip = shotgunMaxAmmo - shotgunAmmo;

                if (remainingAmmoInClip <= shotgunInventoryAmmo)
                {
                    shotgunAmmo += remainingAmmoInClip;
                    shotgunInventoryAmmo -= remainingAmmoInClip;
                }
                else
                {
                    shotgunAmmo += shotgunInventoryAmmo;
                    shotgunInventoryAmmo = 0;
                }
            }

            shotgunText.text = shotgunAmmo + "/" + shotgunInventoryAmmo;
            PhotonView.Get(this.gameObject).photonView.RPC("NetworkReload", PhotonTargets.Others, shotgunReload);
        }
        else if (gplayer.currWeapon == GamePlayer.Wpn.automat)
        {
            if (automatInventoryAmmo != 0)
            {
                _Reload = automatReload;
                valReload = automatReload;

                // Same fill arithmetic as the shotgun branch, applied to the automat's magazine
                // and reserve.
                int remainingAmmoInClip = automatMaxAmmo - automatAmmo;

                if (remainingAmmoInClip <= automatInventoryAmmo)
                {
                    automatAmmo += remainingAmmoInClip;
                    automatInventoryAmmo -= remainingAmmoInClip;
                }
                else
                {
                    automatAmmo += automatInventoryAmmo;
                    automatInventoryAmmo = 0;
                }
            }

            automatText.text = automatAmmo + "/" + automatInventoryAmmo;
            PhotonView.Get(this.gameObject).photonView.RPC("NetworkReload", PhotonTargets.Others, automatReload);
        }
    }

    /// <summary>
    /// Remote sound and muzzle flash for a shot. Its keys are lowercase (pistol, shotgun), unlike
    /// the capitalised names that NetworkChangeWeapon expects.
    /// </summary>
    [PunRPC]
    public void NetworkShoot(string wpn)
    {
        if(wpn == "pistol")
        {
            audio.PlayOneShot(pistolSound);
            pistolMuzzle.gameObject.SetActive(true);
        }else if(wpn == "shotgun")
        {

        }
    }

    /// <summary>
    /// Binds this component and GamePlayer to the spawned model. It caches the model's Animator,
    /// finds each weapon object with its projectile spawn point and muzzle flash by fixed bone
    /// paths, finds the two guitars and then enables BasicMecanimControl. If a path is missing from
    /// the model, Find returns null and the access throws, so the hierarchy must keep these names.
    /// Any values set in the inspector are overwritten.
    /// </summary>
    public void SetupWeapon()
    {
        animator = transform.Find("model").GetComponent<Animator>();
        transform.GetComponent<GamePlayer>().animator = transform.Find("model").GetComponent<Animator>();

        pistol = transform.Find("model/Reference/Hips/Spine/Spine1/Spine2/RightShoulder/RightArm/RightForeArm/RightHand/Handgun").gameObject;
        pistolPoint = transform.Find("model/Reference/Hips/Spine/Spine1/Spine2/RightShoulder/RightArm/RightForeArm/RightHand/Handgun/pistolPoint").transform;
        pistolMuzzle = transform.Find("model/Reference/Hips/Spine/Spine1/Spine2/RightShoulder/RightArm/RightForeArm/RightHand/Handgun/pistoleMuzzle/muzzleFlashPREFAB").transform;

        shotgun = transform.Find("model/Reference/Hips/Spine/Spine1/Spine2/RightShoulder/RightArm/RightForeArm/RightHand/Shotgun").gameObject;
        shotgunPoint = transform.Find("model/Reference/Hips/Spine/Spine1/Spine2/RightShoulder/RightArm/RightForeArm/RightHand/Shotgun/shotgunPoint").transform;
        shotgunMuzzle = transform.Find("model/Reference/Hips/Spine/Spine1/Spine2/RightShoulder/RightArm/RightForeArm/RightHand/Shotgun/pistoleMuzzle/ShotgunFlashPREFAB").transform;

        automat = transform.Find("model/Reference/Hips/Spine/Spine1/Spine2/RightShoulder/RightArm/RightForeArm/RightHand/Automat").gameObject;
        automatPoint = transform.Find("model/Reference/Hips/Spine/Spine1/Spine2/RightShoulder/RightArm/RightForeArm/RightHand/Automat/automatPoint").transform;
        automatMuzzle = transform.Find("model/Reference/Hips/Spine/Spine1/Spine2/RightShoulder/RightArm/RightForeArm/RightHand/Automat/pistoleMuzzle/AutomatFlashPREFAB").transform;

        guitar = transform.Find("model/Reference/Hips/Spine/Spine1/Spine2/LeftShoulder/Guitar").gameObject;
        electricGuitar = transform.Find("model/Reference/Hips/Spine/Spine1/Spine2/LeftShoulder/ElectricGuitar").gameObject;

        // Enabled last, after GamePlayer has been given the animator.
        transform.GetComponent<BasicMecanimControl>().enabled = true;
    }
}
