/*
 * Keeps a five-slot item bag for a networked player, filled by pickups and emptied by use.
 * PickUpItem arrives as an RPC on every client: the owning client stores the item, money or ammo,
 * while the other clients only show a notice naming the owner. AddItem and UseItem run on the
 * owner, update the slot icons under the Inventory UI object, and send SyncInventory so other
 * copies keep matching slot counts. Using an item sends a Heal, HealMP or UseApple RPC to all
 * clients through the server.
 */
using UnityEngine;
using UnityEngine.UI;

public class Inventory : MonoBehaviour {

	public int currSlots;
	public int busySlots;

	[Header("Slots")]
	public string slot1;
	public string slot2;
	public string slot3;
	public string slot4;
	public string slot5;
	[Header("UI")]
	public Sprite hp1;
	public Sprite hp2;
	public Sprite hp3;
	public Sprite water;
	public Sprite apple;
	private PhotonView photonView;
	private GamePlayer gplayer;
	private Weapon weapon;
	private Transform ui;
	private string useItem;

	/// <summary>
	/// Caches sibling components and the Inventory panel; AddItem and UseItem depend on ui, so
	/// neither works before Start has run.
	/// </summary>
	void Start () {
		photonView = GetComponent<PhotonView>();
		gplayer = transform.GetComponent<GamePlayer>();
		weapon = transform.GetComponent<Weapon>();
		ui = GameObject.Find("_UI_").transform.Find("Inventory");
	}

	/// <summary>
	/// Runs on every client holding this player's view; the pickup sound and the pickupItemsCount
	/// increment happen on all of them, whatever the type.
	/// </summary>
	[PunRPC]
	public void PickUpItem(string type){
		GameObject.Find("_ENGINE_").transform.Find("pickup").GetComponent<AudioSource>().Play();
		// If DOLL
		if(type == "Dollar"){
			// Only the owner is paid, so the 25 is added once rather than once per client.
			if(photonView.isMine){
				GameObject.Find("_UI_").GetComponent<UI>().ShowNotification("Получено 25$", gplayer.pickIco);
				gplayer.GiveMoney(25);
				GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
			} else {
				GameObject.Find("_UI_").GetComponent<UI>().ShowNotification("Игрок " + photonView.owner.NickName + " подобрал 25$", gplayer.pickIco);
			}
		}
		if (type == "ShotgunAmmo") {
			if (photonView.isMine) {
				GameObject.Find("_UI_").GetComponent<UI>().ShowNotification("Получено " + weapon.shotgunMaxAmmo + " патронов для ружья", gplayer.pickIco);
				GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
				// Adds shotgunMaxAmmo to the reserve, e.g. 8 takes shotgunInventoryAmmo from 16 to
				// 24.
				weapon.shotgunInventoryAmmo += weapon.shotgunMaxAmmo;
			} else {
				GameObject.Find("_UI_").GetComponent<UI>().ShowNotification("Игрок " + photonView.owner.NickName + " подобрал патроны для ружья", gplayer.pickIco);
			}
		}
		if (type == "AutomatAmmo") {
			if (photonView.isMine) {
				GameObject.Find("_UI_").GetComponent<UI>().ShowNotification("Получено " + weapon.automatMaxAmmo + " патронов для автомата", gplayer.pickIco);
				GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton();
				weapon.automatInventoryAmmo += weapon.automatMaxAmmo;
			} else {
				GameObject.Find("_UI_").GetComponent<UI>().ShowNotification("Игрок " + photonView.owner.NickName + " подобрал патроны для автомата", gplayer.pickIco);
			}
		}
		// If HP1
		if(type == "HP1"){
			if(photonView.isMine){
				AddItem("HP1", hp1);
				GameObject.Find("_UI_").GetComponent<UI>().ShowNotification("Получены таблетки", gplayer.pickIco);
			} else {
				GameObject.Find("_UI_").GetComponent<UI>().ShowNotification("Игрок " + photonView.owner.NickName + " подобрал таблетки", gplayer.pickIco);
			}
		}
		// end
		// If HP2
		if(type == "HP2"){
			if(photonView.isMine){
				AddItem("HP2", hp2);
				GameObject.Find("_UI_").GetComponent<UI>().ShowNotification("Получено обезболивающее", gplayer.pickIco);
			} else {
				GameObject.Find("_UI_").GetComponent<UI>().ShowNotification("Игрок " + photonView.owner.NickName + " подобрал обезболивающее", gplayer.pickIco);
			}
		}
		// end
		// If HP3
		if(type == "HP3"){
			if(photonView.isMine){
				AddItem("HP3", hp3);
				GameObject.Find("_UI_").GetComponent<UI>().ShowNotification("Получена аптечка", gplayer.pickIco);
			} else {
				GameObject.Find("_UI_").GetComponent<UI>().ShowNotification("Игрок " + photonView.owner.NickName + " подобрал аптечку", gplayer.pickIco);
			}
		}
		// end
		// If Water
		if(type == "Water"){
			if(photonView.isMine){
				AddItem("Water", water);
				GameObject.Find("_UI_").GetComponent<UI>().ShowNotification("Получена вода", gplayer.pickIco); 
			} else {
				GameObject.Find("_UI_").GetComponent<UI>().ShowNotification("Игрок " + photonView.owner.NickName + " подобрал воду", gplayer.pickIco);
			}
		}
		// end
		// If apple
		if(type == "Apple"){
			if(photonView.isMine){
				AddItem("Apple", apple);
				GameObject.Find("_UI_").GetComponent<UI>().ShowNotification("Получено яблоко", gplayer.pickIco); 
			} else {
				GameObject.Find("_UI_").GetComponent<UI>().ShowNotification("Игрок " + photonView.owner.NickName + " подобрал яблоко", gplayer.pickIco); 
			}
		}
		// end
		gplayer.pickupItemsCount++;
	}

	/// <summary>
	/// Fills the first slot whose string is empty, scanning 1 to 5, and shows that slot's UI child
	/// with the icon set on its child 1. With slots 1 and 2 taken, the item lands in slot 3 and UI
	/// child 2.
	/// </summary>
	public void AddItem(string item, Sprite icon){
		if(slot1==""){
			slot1 = item;
			ui.GetChild(0).GetChild(1).GetComponent<Image>().sprite = icon;
			ui.GetChild(0).gameObject.SetActive(true);
		} else if(slot2==""){
			slot2 = item;
			ui.GetChild(1).GetChild(1).GetComponent<Image>().sprite = icon;
			ui.GetChild(1).gameObject.SetActive(true);
		} else if(slot3==""){
			slot3 = item;
			ui.GetChild(2).GetChild(1).GetComponent<Image>().sprite = icon;
			ui.GetChild(2).gameObject.SetActive(true);
		} else if(slot4==""){
			slot4 = item;
			ui.GetChild(3).GetChild(1).GetComponent<Image>().sprite = icon;
			ui.GetChild(3).gameObject.SetActive(true);
		} else if(slot5==""){
			slot5 = item;
			ui.GetChild(4).GetChild(1).GetComponent<Image>().sprite = icon;
			ui.GetChild(4).gameObject.SetActive(true);
		}
		busySlots++;
		// Other clients receive only the counts, not the slot contents.
		photonView.RPC("SyncInventory", PhotonTargets.Others, currSlots, busySlots);
	}

	/// <summary>
	/// Takes the item from slot 1 to 5, clears the slot, hides its UI entry, then applies the item;
	/// calls while the player is dead do nothing.
	/// </summary>
	public void UseItem(int slot){
		if(gplayer.isDead==false){
			if(slot==1){
				useItem = slot1;
				slot1 = "";
				ui.GetChild(0).gameObject.SetActive(false);
			} else if(slot==2){
				useItem = slot2;
				slot2 = "";
				ui.GetChild(1).gameObject.SetActive(false);
			} else if(slot==3){
				useItem = slot3;
				slot3 = "";
				ui.GetChild(2).gameObject.SetActive(false);
			} else if(slot==4){
				useItem = slot4;
				slot4 = "";
				ui.GetChild(3).gameObject.SetActive(false);
			} else if(slot==5){
				useItem = slot5;
				slot5 = "";
				ui.GetChild(4).gameObject.SetActive(false);
			}
			// Use HP1
			if(useItem == "HP1"){
				// Heals a share of max HP: HP1 10%, HP2 25%, HP3 45%, so with maxHp 200 they give
				// 20, 50 and 90.
				float heal = gplayer.maxHp * 10f / 100f;
				// AllViaServer lets every client, this one included, apply the heal in the order
				// the server relays it.
				photonView.RPC("Heal", PhotonTargets.AllViaServer, heal, useItem);
			}
			// Use HP2
			if(useItem == "HP2"){
				float heal = gplayer.maxHp * 25f / 100f;
				photonView.RPC("Heal", PhotonTargets.AllViaServer, heal, useItem);
			}
			// Use HP3
			if(useItem == "HP3"){
				float heal = gplayer.maxHp * 45f / 100f;
				photonView.RPC("Heal", PhotonTargets.AllViaServer, heal, useItem);
			}
			// Use Water
			if(useItem == "Water"){
				photonView.RPC("HealMP", PhotonTargets.AllViaServer);
			}
			// Use Apple
			if(useItem == "Apple"){
				photonView.RPC("UseApple", PhotonTargets.AllViaServer);
			}
			GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibraton(); 
			// Decrements and syncs after any use call; the counts go to the other clients only.
			busySlots--;
			photonView.RPC("SyncInventory", PhotonTargets.Others, currSlots, busySlots);
		}
	}

	// RPC

	[PunRPC]
	public void SyncInventory(int cSlot, int bSlot){
		// Overwrites the local copy's counts with the owner's values.
		currSlots = cSlot;
		busySlots = bSlot;
	}

	[PunRPC]
	public void ShowBagFullInfo(){
		// Shown only on the owning client; other clients ignore the call.
		if(photonView.isMine){
			GameObject.Find("_UI_").GetComponent<UI>().ShowNotification("В рюкзаке нет свободного места", gplayer.error);
		}
	}
}
