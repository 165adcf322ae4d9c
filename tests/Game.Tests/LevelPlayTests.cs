// Level play: debuffs, items, skills, enemy AI and awards, statistics, music, day/night, joystick.
using System.Linq;
using plyGame;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Every test starts with Level and then advances simulated time with Engine.Run or
	/// Engine.Step, so each asserted number depends on how many seconds have run since the previous
	/// check.
	/// </summary>
	public class LevelPlayTests
	{
		// The level scene with its local player spawned in the offline room.
		static GamePlayer Level()
		{
			// The scene runs for half a second before PhotonNetwork.player.TagObject is read; the
			// cast expects TagObject to hold the local player's GameObject by then.
			Play.Start("level");
			Engine.Run(0.5f);
			return ((GameObject)PhotonNetwork.player.TagObject).GetComponent<GamePlayer>();
		}

		// An enemy as the wave master spawns it, x units from the player.
		static Enemy Spawn(float x)
		{
			// The enemy is created with group 0 and no instantiation data, and y and z are zero,
			// so x alone sets where it stands on the axis.
			return PhotonNetwork.InstantiateSceneObject("Enemy1", new Vector3(x, 0, 0), Quaternion.identity, 0, null).GetComponent<Enemy>();
		}

		static void Rpc(Component c, string method, params object[] args)
		{
			// The RPC goes to PhotonTargets.All, so the local copy runs it as well. Tests such as
			// the shield test check the effect straight after the call, without stepping a frame.
			PhotonView.Get(c).RPC(method, PhotonTargets.All, args);
		}

		// A hit as a player's bullet or skill sends it.
		static void Shoot(Enemy e, float dmg, bool pierce = false)
		{
			// Arguments in order are damage, shooter name, shooter ID, a flag this helper always
			// sends as false, the pierce flag and a rotation. The enemy's Hit RPC receives them
			// positionally, so the order matters.
			Rpc(e, "Hit", dmg, PhotonNetwork.playerName, PhotonNetwork.player.ID, false, pierce, Quaternion.identity);
		}

		static GameObject Ui(string path)
		{
			// Transform.Find follows a path under _UI_ and also returns inactive children, which
			// is why inactive panels can be checked with activeSelf. _UI_ itself must be active
			// for GameObject.Find to find it.
			return GameObject.Find("_UI_").transform.Find(path).gameObject;
		}

		static string Notice()
		{
			Transform list = GameObject.Find("_UI_/Notifications").transform;
			// Returns the text of the newest notification, which is the last child, reading the
			// Text on that child's first child. It returns the empty string when there is no
			// notification, which is what a kill with no milestone expects.
			return list.childCount == 0 ? "" : list.GetChild(list.childCount - 1).GetChild(0).GetComponent<Text>().text;
		}

		static float Speed(GamePlayer p)
		{
			// The debuff tests compare this value: 4.5 unslowed and 2.7 slowed, so the slow leaves
			// 60% of the speed (4.5 × 0.6 = 2.7).
			return p.GetComponent<PlayerTopDownNavController>().moveSpeed;
		}

		[Fact]
		public void DarkAuraFromAnEnemyConfusesAndSlowsUntilTheTimersRunOut()
		{
			GamePlayer p = Level();
			Enemy e = Spawn(4);
			// An aura range of 6 with the enemy 4 units out is enough for the aura to reach the
			// player within 4.5 seconds.
			e.darkAura = true;
			e.dDistance = 6;
			Engine.Run(4.5f);
			DarkAura aura = Object.FindObjectOfType<DarkAura>();
			Assert.Equal(p.transform.Find("auraPosition").position, aura.transform.position);
			// The debuffs are checked after the enemy is gone, so they run on their own timers and
			// do not need the source to stay alive.
			Object.Destroy(e.gameObject);
			Engine.Run(1.5f);
			Assert.True(p.confusion && p.slowly);
			Assert.Equal(2.7f, Speed(p));
			Assert.True(Ui("DeBuffPanel/Slow").activeSelf);
			// One and a half seconds after the enemy is removed, the confusion timer reads 7. The
			// Run(9) that follows outlasts both timers, and the speed returns to 4.5.
			Assert.Equal("7", Play.Do("show _UI_/DeBuffPanel/Confusion/timer"));
			Engine.Run(9);
			Assert.False(p.confusion || p.slowly);
			Assert.False(Ui("DeBuffPanel/Confusion").activeSelf || Ui("DeBuffPanel/Slow").activeSelf);
			Assert.Equal(4.5f, Speed(p));
		}

		[Fact]
		public void PoisonTicksFiveEachSecondUntilItWearsOff()
		{
			GamePlayer p = Level();
			Rpc(p, "SetPoison");
			// Three and a half seconds hold three ticks of 5: 100 − 15 = 85. The HP label shows
			// the same value.
			Engine.Run(3.5f);
			Assert.Equal(85f, p.hp);
			Assert.Equal("85/100", Play.Do("show _UI_/Status/CountHP"));
			Assert.True(Ui("DeBuffPanel/Poison").activeSelf);
			// The hp is sampled after 7.5 seconds and again 3 seconds later. Equal values prove
			// the ticking has stopped. The range 65–70 allows 6 or 7 ticks in total (100 − 30, 100
			// − 35).
			Engine.Run(4);
			float worn = p.hp;
			Engine.Run(3);
			Assert.False(p.poison || Ui("DeBuffPanel/Poison").activeSelf);
			Assert.Equal(worn, p.hp);
			Assert.InRange(worn, 65f, 70f);
		}

		// A second poison restarts the tick rather than adding one: three ticks in three seconds.
		[Fact]
		public void PoisonAgainWhilePoisonedStillTicksOnceASecond()
		{
			GamePlayer p = Level();
			Rpc(p, "SetPoison");
			Rpc(p, "SetPoison");
			// The half-second offset keeps the measured 3-second window away from tick boundaries,
			// so exactly three ticks fall inside it.
			Engine.Run(0.5f);
			float before = p.hp;
			Engine.Run(3);
			Assert.Equal(before - 15, p.hp);
		}

		[Fact]
		public void PickingUpAnItemFillsTheBagAndUsingItHeals()
		{
			GamePlayer p = Level();
			Inventory bag = p.GetComponent<Inventory>();
			// Two slots with none busy leave room for the kit. Starting at hp 50 makes the heal
			// visible: the kit brings it to 95.
			bag.currSlots = 2;
			p.hp = 50;
			GameObject kit = PhotonNetwork.InstantiateSceneObject("HP3", Vector3.zero, Quaternion.identity, 0, null);
			Engine.Step();
			// OnTriggerEnter is called through SendMessage with the player's collider instead of
			// through physics overlap. The Step before it lets the new pickup run its first frame.
			kit.SendMessage("OnTriggerEnter", p.GetComponent<Collider>());
			Engine.Run(0.1f);
			Assert.Equal("HP3", bag.slot1);
			Assert.Equal(1, bag.busySlots);
			// A destroyed Unity object compares equal to null, so this checks that picking the kit
			// up removed it from the scene.
			Assert.True(kit == null);
			// pickItems is a level-wide count held by LevelEngine, separate from the bag's
			// busySlots.
			Assert.Equal(1, Object.FindObjectOfType<LevelEngine>().pickItems);
			Assert.Equal("Получена аптечка", Notice());
			Assert.True(GameObject.Find("_UI_/Notifications").transform.GetChild(0).Find("Text/Image").gameObject.activeSelf);
			Play.Do("click _UI_/Inventory/Slot1");
			Assert.Equal(95f, p.hp);
			Assert.Equal("95/100", Play.Do("show _UI_/Status/CountHP"));
			Assert.Equal("", bag.slot1);
			Assert.Equal(0, bag.busySlots);
			Assert.False(Ui("Inventory/Slot1").activeSelf);
		}

		/// <summary>
		/// Rows: no slots, a full bag (2 of 2 busy), one free slot, and a dollar with no slots.
		/// Only the last two are taken. Only the dollar adds money (25). Each refused row shows the
		/// bag-full notice.
		/// </summary>
		[Theory]
		[InlineData("HP1", 0, 0, false)]
		[InlineData("Water", 2, 2, false)]
		[InlineData("Apple", 2, 1, true)]
		[InlineData("Dollar", 0, 0, true)]
		public void OnlyMoneyAndAmmoIgnoreAFullBag(string item, int slots, int busy, bool taken)
		{
			GamePlayer p = Level();
			Inventory bag = p.GetComponent<Inventory>();
			bag.currSlots = slots;
			bag.busySlots = busy;
			GameObject pickup = PhotonNetwork.InstantiateSceneObject(item, Vector3.zero, Quaternion.identity, 0, null);
			Engine.Step();
			pickup.SendMessage("OnTriggerEnter", p.GetComponent<Collider>());
			Engine.Run(0.1f);
			Assert.Equal(taken, pickup == null);
			Assert.Equal(taken ? 1 : 0, p.pickupItemsCount);
			if (!taken)
				Assert.Equal("В рюкзаке нет свободного места", Notice());
			Assert.Equal(item == "Dollar" ? 25 : 0, p.money);
		}

		[Fact]
		public void ShieldSkillBlocksHitsAndCleanseSkillLiftsEveryDebuff()
		{
			GamePlayer p = Level();
			// With 20 MP, the shield costs 10 (20 → 10), and the cleanse later takes the remaining
			// 10, leaving 0. At 10 MP, skill 5 is already not interactable.
			p.mp = p.maxMp = 20;
			Ui("Skill/1").SetActive(true);
			Play.Do("click _UI_/Skill/1");
			Assert.True(p.SkillShield && p.transform.Find("SkillShield").gameObject.activeSelf);
			Assert.Equal("10/20", Play.Do("show _UI_/Status/CountMP"));
			Assert.False(Ui("Skill/5").GetComponent<Button>().interactable);
			// While the shield is up, a 30-damage hit leaves hp at 100. After 6.5 seconds the same
			// hit lands: 100 − 30 = 70.
			Rpc(p, "Hit", 30f, false);
			Assert.Equal(100f, p.hp);
			Engine.Run(6.5f);
			Rpc(p, "Hit", 30f, false);
			Assert.Equal(70f, p.hp);
			Rpc(p, "SetPoison");
			Rpc(p, "SetSlowly");
			p.UseSkill(2);
			// Three seconds would hold three poison ticks. Since hp stays 70, the cleanse removed
			// the poison before any tick landed.
			Engine.Run(3);
			Assert.False(p.poison || p.slowly || Ui("DeBuffPanel/Poison").activeSelf);
			Assert.Equal(70f, p.hp);
			Assert.Equal(0f, p.mp);
			Assert.False(Ui("Skill/1").GetComponent<Button>().interactable);
		}

		[Fact]
		public void AreaSkillsReachTheEnemiesInTheCircle()
		{
			GamePlayer p = Level();
			// The four area skills together spend 60 of 100 MP, so the label reads 40/100 at the
			// end.
			p.mp = p.maxMp = 100;
			Enemy e = Spawn(5);
			e.shield = 5;
			Engine.Step();
			// The circle's mobs list must be empty after each confirmed cast, so the selection is
			// cleared once the skill fires.
			CircleTarget circle = GameObject.Find("circleTarget").GetComponent<CircleTarget>();
			// Aimed at the enemy with the mouse; releasing it confirms the skill.
			System.Action<int> cast = n =>
			{
				p.UseSkill(n);
				Assert.True(p.skillTargetingMode && Ui("ButtonStopSkill").activeSelf && Ui("Skill/" + n + "/sel").activeSelf);
				Play.Do("mouse Enemy1(Clone)");
				Assert.False(p.skillTargetingMode || Ui("Skill/" + n + "/sel").activeSelf);
				Assert.Empty(circle.mobs);
			};
			cast(3);
			// Skill 3 turns the enemy onto the player and sets the player's aggression to 1. Skill
			// 4 removes the shield of 5, skill 5 sets the enemy's NavMeshAgent speed to 1.5, and
			// skill 6 kills it.
			Assert.Same(p.gameObject, e.target);
			Assert.Equal(1, p.agression);
			cast(4);
			Assert.Equal(0f, e.shield);
			cast(5);
			Assert.Equal(1.5f, e.GetComponent<UnityEngine.AI.NavMeshAgent>().speed);
			cast(6);
			Assert.True(e.GetComponent<Actor>().IsDead());
			Assert.Equal("40/100", Play.Do("show _UI_/Status/CountMP"));
			// Pressing ButtonStopSkill during targeting cancels it: targeting mode ends and the
			// help and selection marker are hidden.
			p.UseSkill(3);
			Play.Do("click _UI_/ButtonStopSkill");
			Assert.False(p.skillTargetingMode || Ui("SkillHelp").activeSelf || Ui("Skill/3/sel").activeSelf);
		}

		[Fact]
		public void EnemyTargetsThePlayerChasesAndStrikesInMelee()
		{
			GamePlayer p = Level();
			Enemy e = Spawn(8);
			// With slowly set on the enemy, its melee strike also leaves the player slowed.
			e.slowly = true;
			// Targeting takes place within 3.2 seconds. One second later the enemy has moved from
			// x 8 to between 4 and 6. By 2 seconds after that it is within 1.5 and has struck once
			// for 2 (100 → 98).
			Engine.Run(3.2f);
			Assert.Same(p.gameObject, e.target);
			Engine.Run(1);
			Assert.InRange(e.transform.position.x, 4f, 6f);
			Assert.Equal(100f, p.hp);
			Engine.Run(2);
			Assert.True(e.transform.position.x <= 1.5f);
			Assert.Equal(98f, p.hp);
			Assert.True(p.slowly);
		}

		// A dead pick is no target: the enemy keeps looking until a player is alive, at the start and when its target dies.
		[Fact]
		public void EnemyLooksForALivePlayerUntilItFindsOne()
		{
			GamePlayer p = Level();
			p.isDead = true;
			Enemy e = Spawn(8);
			Engine.Run(3.2f);
			p.isDead = false;
			Engine.Step();
			Assert.Same(p.gameObject, e.target);
			// A second Player instance is made. TagObject is then read again, because either
			// instance may be the local player, and the other one is picked as the dead target.
			GameObject other = PhotonNetwork.Instantiate("Player", Vector3.zero, Quaternion.identity, 0);
			Engine.Step();
			GamePlayer me = ((GameObject)PhotonNetwork.player.TagObject).GetComponent<GamePlayer>();
			GamePlayer dead = me == p ? other.GetComponent<GamePlayer>() : p;
			dead.isDead = me.isDead = true;
			e.target = dead.gameObject;
			// With every player dead, the enemy has no live target. After the local player
			// revives, one second is enough for it to retarget.
			Engine.Run(0.5f);
			me.isDead = false;
			Engine.Run(1);
			Assert.Same(me.gameObject, e.target);
		}

		[Fact]
		public void RangedEnemyFiresAMonsterBulletThatHitsOnce()
		{
			GamePlayer p = Level();
			Enemy e = Spawn(5);
			// An attack distance of 8 with the enemy 5 units out puts the player in range, so the
			// enemy fires instead of closing in.
			e.dDistance = 8;
			Engine.Run(3.6f);
			MonsterAmmo[] shots = Object.FindObjectsOfType<MonsterAmmo>();
			// Each shot exists as two MonsterAmmo objects, one marked isNetwork. The other copy
			// carries the damage of 2.
			Assert.Equal(2, shots.Length);
			Assert.Single(shots, s => s.isNetwork);
			Assert.Equal(2f, shots.Single(s => !s.isNetwork).damage);
			float x = shots[0].transform.position.x;
			Engine.Step();
			// One frame later the shot has moved toward smaller x, toward the player.
			Assert.True(shots[0].transform.position.x < x);
			Engine.Run(0.5f);
			// Half a second on, the player has lost exactly 2 and both copies are gone, so the
			// pair deals the damage once.
			Assert.Equal(98f, p.hp);
			Assert.Empty(Object.FindObjectsOfType<MonsterAmmo>());
		}

		// Killing blows at lEngine.kill 0, 99, 499 and 999 pay the milestone awards on top of the enemy's money.
		[Theory]
		[InlineData(0, "first kill [+ 50$]", 60)]
		[InlineData(99, "100 kill [+ 100$]", 110)]
		[InlineData(499, "500 kill [+ 300$]", 310)]
		[InlineData(999, "1000 kill [+ 700$]", 710)]
		[InlineData(5, "", 10)]
		public void KillingAnEnemyPaysItsMoneyAndMilestoneAwards(int kills, string notice, int money)
		{
			GamePlayer p = Level();
			LevelEngine engine = Object.FindObjectOfType<LevelEngine>();
			engine.kill = kills;
			Enemy e = Spawn(5);
			Engine.Step();
			// Two 5-damage shots kill an enemy of 8 hp (8 − 5 = 3, then 3 − 5 < 0), as the shield
			// rows below also show. The money column is the enemy's 10 plus the award, for example
			// 50 + 10 = 60 for a first kill. firstBlood is set only in the kills = 0 row.
			Shoot(e, 5);
			Assert.Equal(100f, p.hp);
			Shoot(e, 5);
			Engine.Step();
			Assert.True(e.GetComponent<Actor>().IsDead());
			Assert.Equal(kills + 1, engine.kill);
			Assert.Equal(1, p.kill);
			Assert.Equal(notice == "" ? "" : "Player " + PhotonNetwork.playerName + " did the " + notice, Notice());
			Assert.Equal(money.ToString(), Play.Do("show _UI_/Status/CountDollar"));
			Assert.Equal(kills == 0, p.firstBlood);
		}

		// A shield takes its value off each hit and absorbs a hit no larger; a piercing hit ignores it.
		[Theory]
		[InlineData(0f, 5f, false, 3f)]
		[InlineData(4f, 5f, false, 7f)]
		[InlineData(10f, 8f, false, 8f)]
		[InlineData(10f, 6f, true, 2f)]
		public void EnemyShieldSoftensHits(float shield, float dmg, bool pierce, float hp)
		{
			Level();
			Enemy e = Spawn(5);
			Engine.Step();
			// The shield is set after the Step, once the enemy has started up.
			e.shield = shield;
			Shoot(e, dmg, pierce);
			Assert.Equal(hp, e.hp);
		}

		// The first open builds a row per player; a later open rewrites the rows it built.
		[Fact]
		public void StatisticsListThePlayersRefreshOnReopenAndShowTheClock()
		{
			GamePlayer p = Level();
			Rpc(p, "SetKill");
			Rpc(p, "FirstBlood", PhotonNetwork.playerName);
			Play.Do("click _UI_/MiniMenu/ButtonStatistics");
			Transform row = Ui("Statistics/Stat").transform.GetChild(0);
			Assert.Equal(PhotonNetwork.playerName, row.Find("Name").GetComponent<Text>().text);
			Assert.Equal("1", row.Find("Kill").GetComponent<Text>().text);
			Assert.True(row.Find("Name/Reward/FirstBlood").gameObject.activeSelf);
			// No items have been collected or placed in this run, so the items line reads 0/0.
			Assert.Equal("Total items collected:0/0", Play.Do("show _UI_/Statistics/Items"));
			Rpc(p, "SetKill");
			Play.Do("click _UI_/MiniMenu/ButtonStatistics");
			// The second open keeps one row and updates the same row object, so the reference
			// taken earlier now shows 2 kills.
			Assert.Equal(1, Ui("Statistics/Stat").transform.childCount);
			Assert.Equal("2", row.Find("Kill").GetComponent<Text>().text);
			// 3725.5 seconds is 1 hour, 2 minutes and 5 seconds (3600 + 120 + 5). The fraction is
			// dropped in the clock text.
			Object.FindObjectOfType<LevelEngine>().gameTime = 3725.5f;
			Engine.Step();
			Assert.Equal("Game time: 1:02:05", Play.Do("show _UI_/Statistics/GameTime"));
		}

		// A player who joins between two opens gets a row: the rows are rebuilt, one per character.
		[Fact]
		public void StatisticsRebuildTheRowsWhenAPlayerJoinsBetweenOpens()
		{
			Level();
			Play.Do("click _UI_/MiniMenu/ButtonStatistics");
			PhotonNetwork.Instantiate("Player", Vector3.zero, Quaternion.identity, 0);
			Engine.Run(0.5f);
			// The extra 0.1-second wait gives the second open time to rebuild. The asserts then
			// expect two characters under [Photon Characters] and two rows.
			Play.Do("click _UI_/MiniMenu/ButtonStatistics", "wait 0.1");
			Assert.Equal(2, GameObject.Find("[Photon Characters]").transform.childCount);
			Assert.Equal(2, Ui("Statistics/Stat").transform.childCount);
		}

		[Fact]
		public void WaveMusicFadesInAndWaitingMusicReturns()
		{
			Level();
			LevelAudioEngine music = Object.FindObjectOfType<LevelAudioEngine>();
			// Volumes are set first so the fades can be measured: waiting at full, every attack
			// track silent.
			music.waiting.volume = 1;
			music.attack.volume = music.attack2.volume = music.attack3.volume = 0;
			// Four seconds after Ready, attack1 is playing at about 0.455 and waiting has faded to
			// 0. SetWaiting then brings waiting back to 1 within 4 seconds and stops the attack
			// track.
			Play.Do("click _UI_/ButtonReady", "wait 4");
			Assert.Equal(LevelAudioEngine.Music.attack1, music.music);
			Assert.True(music.attack.isPlaying);
			Assert.Equal(0f, music.waiting.volume);
			Assert.InRange(music.attack.volume, 0.45f, 0.46f);
			music.SetWaiting();
			Engine.Run(4);
			Assert.Equal(1f, music.waiting.volume);
			Assert.Equal(0f, music.attack.volume);
			Assert.False(music.attack.isPlaying);
			// With the Music preference at 0, SetAttack3 leaves the waiting volume at 1.
			PlayerPrefs.SetInt("Music", 0);
			music.SetAttack3();
			Engine.Run(1);
			Assert.Equal(1f, music.waiting.volume);
		}

		[Fact]
		public void NightDimsTheSunAndLightsThePlayersAndFogRollsIn()
		{
			GamePlayer p = Level();
			GameObject sun = Object.FindObjectOfType<DayOfTime>().gameObject;
			GameObject torch = p.transform.Find("light").gameObject;
			// The message goes to the object named "Directional Light", which carries the
			// DayOfTime component read above. After 2.5 seconds the sun is dark and the player's
			// light child is on. SetDay reverses both.
			Play.Do("send \"Directional Light\" SetNight");
			Engine.Run(2.5f);
			Assert.True(sun.GetComponent<Light>().intensity <= 0 && torch.activeSelf);
			sun.SendMessage("SetDay");
			Engine.Run(2.5f);
			Assert.True(sun.GetComponent<Light>().intensity >= 1 && !torch.activeSelf);
			sun.SendMessage("SetFog");
			// Fog closes in over time: after 10 seconds the fog end distance is about 250, and
			// after 20 it is about 16.5. Four seconds of SetUnFog bring it back to 110–120.
			Engine.Run(10);
			Assert.InRange(RenderSettings.fogEndDistance, 240f, 260f);
			Engine.Run(10);
			Assert.InRange(RenderSettings.fogEndDistance, 16f, 17f);
			sun.SendMessage("SetUnFog");
			Engine.Run(4);
			Assert.InRange(RenderSettings.fogEndDistance, 110f, 120f);
		}

		[Fact]
		public void FloatingJoystickShowsTheStickAndHoldsTheFireTap()
		{
			GamePlayer p = Level();
			JoystickFloating area = Ui("JoystickArea").GetComponent<JoystickFloating>();
			PointerEventData press = new PointerEventData(null) { position = new Vector2(120, 80) };
			// Alpha 0.5 stands for the idle stick. A press raises it to 1 within 0.2 seconds and
			// moves the stick to the press position (120, 80).
			area.targetCanvas.alpha = 0.5f;
			area.OnPointerDown(press);
			Engine.Run(0.2f);
			Assert.Equal(1f, area.targetCanvas.alpha);
			Assert.Equal(new Vector3(120, 80, 0), area.targetRect.localPosition);
			Rpc(p, "PlayInstruments", "Guitar");
			// The instrument started by the RPC is still on after the drag begins with mouse
			// button 0 held. One frame after the drag ends, still with the button held, it is off.
			area.OnBeginDrag(press);
			Input.SetMouseButton(0, true);
			Engine.Step();
			Assert.True(p.playInstruments);
			area.OnEndDrag(press);
			Engine.Step();
			Assert.False(p.playInstruments);
			Input.SetMouseButton(0, false);
			area.OnPointerUp(press);
			// After the pointer is released, 0.4 seconds is enough for the alpha to return to 0.5.
			Engine.Run(0.4f);
			Assert.Equal(0.5f, area.targetCanvas.alpha);
		}
	}
}
