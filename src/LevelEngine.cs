/*
 * Runs a 50-wave networked match. CheckReady starts a wave once every player's object is ready;
 * each client then advances currWave and its music, while the master also sets waveEnd, asks the
 * wave master to spawn and hides the ready and kill panels by RPC. CheckKills closes the wave once
 * all its enemies have spawned and died, names the top killer and shows kills, plus victory after
 * wave 50.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelEngine : MonoBehaviour
{
	[Header("Waves (enemies per wave)")]
	public int wave1, wave2, wave3, wave4, wave5, wave6, wave7, wave8, wave9, wave10;
	public int wave11, wave12, wave13, wave14, wave15, wave16, wave17, wave18, wave19, wave20;
	public int wave21, wave22, wave23, wave24, wave25, wave26, wave27, wave28, wave29, wave30;
	public int wave31, wave32, wave33, wave34, wave35, wave36, wave37, wave38, wave39, wave40;
	public int wave41, wave42, wave43, wave44, wave45, wave46, wave47, wave48, wave49, wave50;
	public float spawnTimer;

	[Header("Scene")]
	public GameObject ui;
	public GameObject mainCamera;
	public GameObject deathUi;
	public GameObject rewardDollarButton;
	public bool isNetwork;

	[Header("Level state")]
	public int currWave;
	public int TotalEnemy;
	public int kill;
	public int refKill;
	public int phantomKill;
	public int lastKiller;
	public List<WaveKiller> waveKiller = new List<WaveKiller>();
	public bool victory;
	public float gameTime;
	public List<GameObject> itemInScene = new List<GameObject>();
	public int allItems;
	public int pickItems;

	// Master only: a wave runs until TotalEnemy reaches waveEnd (all spawned) and kill catches up.
	bool attack;
	int waveEnd;

	void Update()
	{
		if (!victory)
			gameTime += Time.deltaTime;
	}

	// Every client follows the ready marks (music, currWave, its own player's regeneration); only the master spawns and sends RPCs.
	public void CheckReady()
	{
		PhotonPlayer[] players = PhotonNetwork.playerList;
		// The cap of 50 matches the last wave field; an empty player list would otherwise pass the
		// readiness loop as all ready.
		if (attack || currWave >= 50 || players.Length == 0)
			return;
		foreach (PhotonPlayer p in players)
		{
			GameObject go = p.TagObject as GameObject;
			if (go == null || !go.GetComponent<GamePlayer>().readyToBattle)
				return;
		}
		currWave++;
		GetComponent<LevelAudioEngine>().SetAttack();
		((GameObject)PhotonNetwork.player.TagObject).GetComponent<GamePlayer>().HpRegen();
		if (!PhotonNetwork.isMasterClient)
			return;
		attack = true;
		// The enemy count is read by name through reflection, so fields wave1 to wave50 must stay
		// public ints. Example: TotalEnemy 40 and wave3 = 12 give waveEnd 52 for currWave 3.
		waveEnd = TotalEnemy + (int)GetType().GetField("wave" + currWave).GetValue(this);
		FindObjectOfType<Level01WaveMaster>().SendMessage("StartWave" + currWave);
		foreach (PhotonPlayer p in players)
		{
			if (!waveKiller.Exists(w => w.id == p.ID))
				waveKiller.Add(new WaveKiller { NickName = p.NickName, id = p.ID });
			PhotonView view = PhotonView.Get((GameObject)p.TagObject);
			view.RPC("HideReady", PhotonTargets.All);
			view.RPC("HideKills", PhotonTargets.All);
		}
	}

	// Called by the master's Enemy on each kill; ShowKills also brings back the waiting music.
	public void CheckKills()
	{
		// Example: with waveEnd 52, the wave closes only once TotalEnemy and kill both reach 52.
		if (!attack || TotalEnemy < waveEnd || kill < TotalEnemy)
			return;
		attack = false;
		// Only a strictly larger count replaces top, so a tie keeps the first entry; a top of zero
		// kills sends no winner message.
		WaveKiller top = null;
		foreach (WaveKiller w in waveKiller)
			if (top == null || w.kills > top.kills)
				top = w;
		if (top != null && top.kills > 0)
			PhotonView.Get((GameObject)PhotonPlayer.Find(top.id).TagObject).RPC("WinnerWave", PhotonTargets.AllViaServer, top.NickName, top.kills, Random.Range(1, 6));
		foreach (PhotonPlayer p in PhotonNetwork.playerList)
		{
			if (p.TagObject == null)
				continue;
			PhotonView view = PhotonView.Get((GameObject)p.TagObject);
			view.RPC("ShowKills", PhotonTargets.All);
			if (currWave == 50)
				view.RPC("Victory", PhotonTargets.All);
		}
		foreach (WaveKiller w in waveKiller)
			w.kills = 0;
	}

	public void Disconnect(PhotonPlayer player)
	{
		// Rechecking lets the wave start when the player who left was the only one not ready.
		waveKiller.RemoveAll(w => w.id == player.ID);
		CheckReady();
	}
}
