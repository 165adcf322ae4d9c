/*
 * When the owning client starts, it sends a buffered RPC to all clients carrying its account skin
 * and nick color, so every client, including ones that join later, runs SetupCustomization on its
 * copy of this object. That RPC tints the HUD nickname and instantiates the chosen character
 * prefab as a child. It wires the shared avatar and animator controller into the prefab and gives
 * its Animator to BasicMecanimControl. It then parents three named weapons under the model's right
 * hand bone and two guitars under its left shoulder, and calls Weapon.SetupWeapon last.
 */
using UnityEngine;
using plyGame;
using UnityEngine.UI;

public class Customization : MonoBehaviour
{
    public string model;
    [Space(10)]
    public GameObject policeUniversal;

    [Header("Male")]
    public GameObject policeM1;
    public GameObject policeM2;
    public GameObject policeM3;

    [Header("Female")]
    public GameObject pilotF1;
    public GameObject pilotF2;
    public GameObject policeF1;
    public GameObject policeF2;

    [Header("Animator")]
    public RuntimeAnimatorController controller;
    public Avatar avatar;

    [Header("Weapon")]
    public GameObject pistol;
    public GameObject shotgun;
    public GameObject automat;

    [Space(10)]
    public GameObject guitar;
    public GameObject electricGuitar;

    private GameObject mdl;
    private Transform handParent;
    private Transform guitarParent;
    private PhotonView pv;

    private void Start()
    {
        pv = GetComponent<PhotonView>();

        // Only the owner sends, so each player's setup is issued once; AllBuffered has Photon
        // replay it to late joiners.
        if (pv.isMine)
        {
            PhotonView.Get(this.gameObject).photonView.RPC(
                    "SetupCustomization",
                    PhotonTargets.AllBuffered,
                    AccountProvider.Data.Skin,
                    AccountProvider.Data.NickColor
                );
        }
    }

    [PunRPC]
    public void SetupCustomization(string md, string nickColor){
        // set nick color
        if(nickColor == "white"){
            // A color string other than these five leaves the nickname Text's current color
            // unchanged.
            transform.Find("HUD/Canvas/Nick").GetComponent<Text>().color = Color.white;
        }else if(nickColor == "green"){
            transform.Find("HUD/Canvas/Nick").GetComponent<Text>().color = Color.green;
        }else if(nickColor == "red"){
            transform.Find("HUD/Canvas/Nick").GetComponent<Text>().color = Color.red;
        }else if(nickColor == "cyan"){
            transform.Find("HUD/Canvas/Nick").GetComponent<Text>().color = Color.cyan;
        }else if(nickColor == "yellow"){
            transform.Find("HUD/Canvas/Nick").GetComponent<Text>().color = Color.yellow;
        }

        model = md;

        // A model name with no branch leaves mdl unset and the lines
        // below then fail.
        if(model == "policeUniversal"){
            mdl = Instantiate(policeUniversal, transform);
        }else if(model == "policeM1"){
            mdl = Instantiate(policeM1, transform);
        }else if(model == "policeM2"){
            mdl = Instantiate(policeM2, transform);
        }else if(model == "policeM3"){
            mdl = Instantiate(policeM3, transform);
        }else if(model == "pilotF1"){
            mdl = Instantiate(pilotF1, transform);
        }else if(model == "pilotF2"){
            mdl = Instantiate(pilotF2, transform);
        }else if(model == "policeF1"){
            mdl = Instantiate(policeF1, transform);
        }else if(model == "policeF2"){
            mdl = Instantiate(policeF2, transform);
        }
        // Whichever prefab was picked, the clone gets the fixed name "model" and a uniform local
        // scale of 0.7.
        mdl.transform.name = "model";
        mdl.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);

        mdl.AddComponent<modelForFootsteps>();

        // Every skin gets the same avatar and controller from this component's fields, so all
        // skins share one animation setup.
        mdl.GetComponent<Animator>().avatar = avatar;

        mdl.GetComponent<Animator>().runtimeAnimatorController = controller;

        // The animator is assigned before the component is enabled, so BasicMecanimControl never
        // runs without one.
        GetComponent<BasicMecanimControl>().animator = mdl.GetComponent<Animator>();
        GetComponent<BasicMecanimControl>().enabled = true;

        // Both bone paths must exist in every skin prefab; handParent receives the guns and
        // guitarParent the guitars.
        handParent = mdl.transform.Find("Reference/Hips/Spine/Spine1/Spine2/RightShoulder/RightArm/RightForeArm/RightHand");

        guitarParent = mdl.transform.Find("Reference/Hips/Spine/Spine1/Spine2/LeftShoulder");
        
        // weapon placement
        GameObject wp1 = Instantiate(pistol, handParent);
        wp1.transform.name = "Handgun";

        GameObject wp2 = Instantiate(shotgun, handParent);
        wp2.transform.name = "Shotgun";

        GameObject wp3 = Instantiate(automat, handParent);
        wp3.transform.name = "Automat";

        GameObject g = Instantiate(guitar, guitarParent);
        g.transform.name = "Guitar";

        GameObject eg = Instantiate(electricGuitar, guitarParent);
        eg.transform.name = "ElectricGuitar";

        // Runs only after the weapon objects exist under the hand with their fixed names.
        GetComponent<Weapon>().SetupWeapon();
    }
}
