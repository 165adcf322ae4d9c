/*
 * Spawns the enemies and pickups for fifty numbered waves into a networked Photon (PUN) room, one
 * enemy per timed step. Each public StartWaveN only launches its WaveN coroutine. That coroutine
 * reads its pass count from the matching field on the assigned LevelEngine and its delay from
 * engine.spawnTimer. On every pass it waits, picks a random entry of spawnPoints and creates a
 * prefab by name there as a PUN scene object. The pass index decides which enemy variant is used
 * and whether an item prefab is also placed at a random entry of itemsSpawnPoints. Nothing here
 * chooses the next wave, so a caller must invoke the start methods, and coroutines started
 * together run side by side over the same spawn lists.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Place this on a GameObject that stays active while waves run: Unity stops coroutines started
/// with StartCoroutine when their GameObject is deactivated or destroyed. The rotation of this
/// object's own transform is passed to every enemy and item it creates; the spawn point Transforms
/// supply only a position.
/// </summary>
public class Level01WaveMaster : MonoBehaviour {

	/// <summary>
	/// Source of every count used by the WaveN loops (wave1 to wave50) and of the shared delay
	/// spawnTimer. Assign it before any wave starts, because the first loop test dereferences it.
	/// Values are read live on each pass, so editing them in the Inspector or from code during a
	/// wave changes the passes still to come.
	/// </summary>
	public LevelEngine engine;
	/// <summary>
	/// Enemy positions. Each pass draws an index with Random.Range(0, Count), whose upper bound is
	/// exclusive, so with four entries it returns 0 to 3 and every entry can be chosen. The list
	/// must hold at least one entry: on an empty list the draw returns 0 and the lookup throws,
	/// which stops that coroutine on its first pass.
	/// </summary>
	[Header("SpawnPoint")]
	public List<Transform> spawnPoints = new List<Transform>();
	/// <summary>
	/// Pickup positions. They are drawn separately for each item and independently of the enemy
	/// point, so two items in one wave can land on the same spot. The list is read only on passes
	/// that drop something, so if it is empty, a wave fails only when it reaches its first item
	/// pass.
	/// </summary>
	[Header("Items")]
	public List<Transform> itemsSpawnPoints = new List<Transform>();
	
	/// <summary>
	/// Like every StartWaveN, this starts the coroutine and returns at once. No handle is kept, so
	/// nothing here can stop or detect a running wave. Calling it twice runs two copies in
	/// parallel, each doing its own full count of spawns.
	/// </summary>
	public void StartWave1 () {
		StartCoroutine (Wave1());
	}
	
	/// <summary>
	/// Makes engine.wave1 passes, each waiting and then placing one Enemy1. With wave1 = 5 and
	/// spawnTimer = 2, enemies appear at about 2, 4, 6, 8 and 10 seconds, because the wait comes
	/// before the spawn. The coroutine then ends without raising any signal. A count of zero or
	/// less skips the body entirely, so nothing spawns and the coroutine finishes in its first
	/// step.
	/// </summary>
	IEnumerator Wave1 () {
		// The bound is compared before every pass, so raising or lowering engine.wave1 while this
		// wave runs changes how many passes remain, not only the next wave.
		for (int s = 0 ; s < engine.wave1 ; s++) {
			// WaitForSeconds measures scaled game time, so setting Time.timeScale to zero pauses
			// spawning until time resumes. spawnTimer is read anew each pass, so a change takes
			// effect from the next delay.
			yield return new WaitForSeconds (engine.spawnTimer);
			// Uniform choice of enemy point. With three points, Random.Range(0, 3) yields 0, 1 or
			// 2, never 3, so the index always fits a non-empty list.
			int p = Random.Range (0 , spawnPoints.Count);
			// Creates the prefab named Enemy1 through PUN as a scene object at the chosen point,
			// in group 0 with no instantiation data. The prefab name must match one that PUN can
			// find, or no enemy appears.
			GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy1",spawnPoints[p].position, transform.rotation , 0 , null);
		}
	}
	
	public void StartWave2 () {
		StartCoroutine (Wave2());
	}
	
	/// <summary>
	/// Same timing as the first wave but with Enemy2, plus a Dollar on passes 3 and 4, which are
	/// the fourth and fifth enemies. With wave2 = 4 only the pass 3 Dollar is reached, and a count
	/// of 3 or less places no item at all.
	/// </summary>
	IEnumerator Wave2 () {
		for (int s = 0 ; s < engine.wave2 ; s++) {
			yield return new WaitForSeconds (engine.spawnTimer);
			int p = Random.Range (0 , spawnPoints.Count);
			GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy2",spawnPoints[p].position, transform.rotation , 0 , null);

			// Item tests run after the enemy spawn within the same pass, so the pickup appears in
			// the same frame as the fourth enemy rather than one further delay later.
			if(s == 3){
				// This is a fresh draw, separate from p, so the item position has no link to where
				// the enemy just appeared.
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Dollar",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}

			if(s == 4){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Dollar",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
		}
	}
	
	public void StartWave3 () {
		StartCoroutine (Wave3());
	}
	
	/// <summary>
	/// One Enemy3 per pass and a single Dollar on pass 3. The drop needs wave3 of at least 4, and
	/// with spawnTimer = 1.5 it appears about 6 seconds after the wave starts, since pass s arrives
	/// after s + 1 delays.
	/// </summary>
	IEnumerator Wave3 () {
		for (int s = 0 ; s < engine.wave3 ; s++) {
			yield return new WaitForSeconds (engine.spawnTimer);
			int p = Random.Range (0 , spawnPoints.Count);
			GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy3",spawnPoints[p].position, transform.rotation , 0 , null);

			if(s == 3){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Dollar",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
		}
	}
	
	public void StartWave4 () {
		StartCoroutine (Wave4());
	}
	
	/// <summary>
	/// One Enemy4 per pass, with a Dollar at pass 3, HP1 at pass 10 and ShotgunAmmo at pass 12. For
	/// example, wave4 = 11 ends at s = 10, so HP1 is the last drop and the ammo never appears. Each
	/// item check compares against a fixed pass, so shortening the wave silently removes later
	/// pickups.
	/// </summary>
	IEnumerator Wave4 () {
		for (int s = 0 ; s < engine.wave4 ; s++) {
			yield return new WaitForSeconds (engine.spawnTimer);
			int p = Random.Range (0 , spawnPoints.Count);
			GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy4",spawnPoints[p].position, transform.rotation , 0 , null);

			if(s == 3){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Dollar",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}

			// Pass 10 is the eleventh enemy, so with a 2 second delay this HP1 arrives about 22
			// seconds in.
			if(s == 10){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("HP1",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}

			if(s == 12){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("ShotgunAmmo",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
		}
	}
	
	public void StartWave5 () {
		StartCoroutine (Wave5());
	}
	
	/// <summary>
	/// Runs wave5 + 1 passes, one more than its count. The chain below has no branch for s = 7,
	/// because the first test ends at s &lt; 7 and the next starts at s &gt;= 8, so that pass only
	/// waits. As a result, wave5 of 7 or more yields exactly wave5 enemies, while smaller counts
	/// yield wave5 + 1.
	/// </summary>
	IEnumerator Wave5 () {
		// Trace with wave5 = 24: s runs from 0 to 24. Enemy5 spawns on passes 0–6 (7 enemies) and
		// 14–21 (8), Enemy5_1 on passes 8–13 (6) and 22–24 (3), for 24 in total.
		for (int s = 0 ; s < engine.wave5+1 ; s++) {
			// The wait still happens on the empty pass 7, so the seventh and eighth enemies are
			// two delays apart instead of one.
			yield return new WaitForSeconds (engine.spawnTimer);
			int p = Random.Range (0 , spawnPoints.Count);
			// Variant bands are tested in order. Once s reaches 22, every later pass falls to the
			// final branch and spawns Enemy5_1.
			if(s < 7){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy5",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 8 && s < 14){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy5_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 14 && s < 22){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy5",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 22){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy5_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}
			// Dollar on pass 3 and Apple on pass 5. Because of the extra pass, they need only
			// wave5 of 3 and 5 respectively, one less than the same pass would need in the other
			// waves.
			if(s == 3){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Dollar",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
			if(s == 5){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Apple",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
		}
	}
	
	public void StartWave6 () {
		StartCoroutine (Wave6());
	}
	
	/// <summary>
	/// One Enemy6 per pass. A Dollar drops at pass 3, Water at 4, ShotgunAmmo at 12 and AutomatAmmo
	/// at 17. AutomatAmmo needs wave6 of at least 18 and ShotgunAmmo at least 13, so the early two
	/// are the only pickups a short wave gives.
	/// </summary>
	IEnumerator Wave6 () {
		for (int s = 0 ; s < engine.wave6 ; s++) {
			yield return new WaitForSeconds (engine.spawnTimer);
			int p = Random.Range (0 , spawnPoints.Count);
			GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy6",spawnPoints[p].position, transform.rotation , 0 , null);

			if(s == 3){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Dollar",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}

			// Water follows the Dollar by one pass, so with a 2 second delay the two pickups
			// appear about 2 seconds apart.
			if(s == 4){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Water",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}

			if(s == 12){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("ShotgunAmmo",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}

			if(s == 17){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("AutomatAmmo",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
		}
	}

	public void StartWave7 () {
		StartCoroutine (Wave7());
	}
	
	/// <summary>
	/// Alternates two variants by pass band. Enemy7 is used on 0–3, 7–9, 20–23 and from 30 on;
	/// Enemy7_1 on 4–6, 10–19 and 24–29. With wave7 = 12 the sequence is four Enemy7, three
	/// Enemy7_1, three Enemy7, then two Enemy7_1.
	/// </summary>
	IEnumerator Wave7 () {
		for (int s = 0 ; s < engine.wave7 ; s++) {
			yield return new WaitForSeconds (engine.spawnTimer);
			int p = Random.Range (0 , spawnPoints.Count);
			// The bands are tested top to bottom and together cover every s from 0 upward, so each
			// pass spawns exactly one enemy. Lower bounds such as s >= 4 are already implied by
			// the failed test before them, so each band really begins where the previous one ends.
			if(s < 4){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy7",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 4 && s < 7){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy7_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 7 && s < 10){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy7",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 10 && s < 20){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy7_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 20 && s < 24){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy7",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 24 && s < 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy7_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy7",spawnPoints[p].position, transform.rotation , 0 , null);
			}

			// Two Dollar drops, at passes 3 and 8, which come with the fourth and ninth enemies.
			if(s == 3){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Dollar",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
			
			if(s == 8){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Dollar",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
		}
	}
	
	public void StartWave8 () {
		StartCoroutine (Wave8());
	}
	
	/// <summary>
	/// Every branch names the same Enemy8 prefab, so the band chain behaves like a single spawn
	/// line. Renaming the prefab in one branch would change only that band's passes, for example
	/// only s 10–19.
	/// </summary>
	IEnumerator Wave8 () {
		for (int s = 0 ; s < engine.wave8 ; s++) {
			yield return new WaitForSeconds (engine.spawnTimer);
			int p = Random.Range (0 , spawnPoints.Count);
			if(s < 4){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy8",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 4 && s < 7){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy8",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 7 && s < 10){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy8",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 10 && s < 20){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy8",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 20 && s < 24){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy8",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 24 && s < 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy8",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy8",spawnPoints[p].position, transform.rotation , 0 , null);
			}

			// Dollar at 3 and 8, HP2 at 9, HP1 at 10. Within a pass the tests run in source order,
			// but each matches a different s, so listing HP1 before HP2 has no effect: HP2 still
			// appears one pass earlier.
			if(s == 3){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Dollar",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
			
			if(s == 8){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Dollar",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}

			if(s == 10){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("HP1",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}

			if(s == 9){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("HP2",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
		}
	}
	
	public void StartWave9 () {
		StartCoroutine (Wave9());
	}
	
	/// <summary>
	/// Enemy9 on passes 0–6 and 10–23; Enemy9_1 on 7–9 and from 24 onward. A wave9 of 7 or less
	/// never reaches the second variant, and from pass 24 it is the only one spawned.
	/// </summary>
	IEnumerator Wave9 () {
		for (int s = 0 ; s < engine.wave9 ; s++) {
			yield return new WaitForSeconds (engine.spawnTimer);
			int p = Random.Range (0 , spawnPoints.Count);
			if(s < 4){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy9",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 4 && s < 7){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy9",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 7 && s < 10){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy9_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 10 && s < 20){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy9",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 20 && s < 24){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy9",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 24 && s < 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy9_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy9_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}

			// Dollar at 3 and 8, Apple at 9, AutomatAmmo at 17. With wave9 = 12 the loop stops at
			// s = 11, so the ammo is never placed while the other three are.
			if(s == 3){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Dollar",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
			
			if(s == 8){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Dollar",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}

			if(s == 9){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Apple",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}

			if(s == 17){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("AutomatAmmo",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
		}
	}
	
	public void StartWave10 () {
		StartCoroutine (Wave10());
	}
	
	/// <summary>
	/// Cycles three variants. Enemy10 is used on 0–3 and 10–19, Enemy10_1 on 4–6, 20–23 and from
	/// 30, and Enemy10_2 on 7–9 and 24–29. Enemy10_2 therefore first appears with the eighth enemy
	/// and needs wave10 of at least 8.
	/// </summary>
	IEnumerator Wave10 () {
		for (int s = 0 ; s < engine.wave10 ; s++) {
			yield return new WaitForSeconds (engine.spawnTimer);
			int p = Random.Range (0 , spawnPoints.Count);
			if(s < 4){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy10",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 4 && s < 7){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy10_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 7 && s < 10){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy10_2",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 10 && s < 20){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy10",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 20 && s < 24){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy10_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 24 && s < 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy10_2",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy10_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}

			// The first Dollar comes at pass 4 rather than pass 3, alongside the first Enemy10_1;
			// the second comes at pass 8, inside the first Enemy10_2 band.
			if(s == 4){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Dollar",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
			
			if(s == 8){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Dollar",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
		}
	}
	
	public void StartWave11 () {
		StartCoroutine (Wave11());
	}
	
	/// <summary>
	/// Opens with Enemy11_1 on 0–3, then Enemy11 on 4–9, Enemy11_1 on 10–23, Enemy11 on 24–29 and
	/// Enemy11_1 from 30 on. The two middle branches for Enemy11 and the two for Enemy11_1 are
	/// adjacent, so they act as single wider bands.
	/// </summary>
	IEnumerator Wave11 () {
		for (int s = 0 ; s < engine.wave11 ; s++) {
			yield return new WaitForSeconds (engine.spawnTimer);
			int p = Random.Range (0 , spawnPoints.Count);
			if(s < 4){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy11_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 4 && s < 7){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy11",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 7 && s < 10){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy11",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 10 && s < 20){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy11_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 20 && s < 24){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy11_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 24 && s < 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy11",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy11_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}

			// Dollar at 4 and 8, HP1 at 12. A wave11 of 12 or less ends at s = 11, so HP1 is
			// missed.
			if(s == 4){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Dollar",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
			
			if(s == 8){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Dollar",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}

			if(s == 12){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("HP1",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
		}
	}
	
	public void StartWave12 () {
		StartCoroutine (Wave12());
	}
	
	/// <summary>
	/// All seven branches name Enemy12. Items are Water at 6, Dollar at 8, AutomatAmmo at 17 and
	/// ShotgunAmmo at 19. The blocks are written out of pass order, which changes nothing, because
	/// each test matches one distinct s.
	/// </summary>
	IEnumerator Wave12 () {
		for (int s = 0 ; s < engine.wave12 ; s++) {
			yield return new WaitForSeconds (engine.spawnTimer);
			int p = Random.Range (0 , spawnPoints.Count);
			if(s < 4){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy12",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 4 && s < 7){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy12",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 7 && s < 10){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy12",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 10 && s < 20){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy12",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 20 && s < 24){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy12",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 24 && s < 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy12",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy12",spawnPoints[p].position, transform.rotation , 0 , null);
			}

			if(s == 8){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Dollar",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
			
			if(s == 6){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Water",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}

			// These last two drops need at least 18 and 20 passes respectively. With wave12 = 19
			// the AutomatAmmo appears but the ShotgunAmmo does not.
			if(s == 17){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("AutomatAmmo",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}

			if(s == 19){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("ShotgunAmmo",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
		}
	}

	public void StartWave13 () {
		StartCoroutine (Wave13());
	}
	
	/// <summary>
	/// Only Enemy13 is spawned, whatever the pass. Three Dollar pickups fall at passes 8, 13 and
	/// 18, five passes apart, so with a 3 second delay they appear about 15 seconds apart.
	/// </summary>
	IEnumerator Wave13 () {
		for (int s = 0 ; s < engine.wave13 ; s++) {
			yield return new WaitForSeconds (engine.spawnTimer);
			int p = Random.Range (0 , spawnPoints.Count);
			if(s < 4){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy13",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 4 && s < 7){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy13",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 7 && s < 10){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy13",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 10 && s < 20){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy13",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 20 && s < 24){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy13",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 24 && s < 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy13",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy13",spawnPoints[p].position, transform.rotation , 0 , null);
			}

			// The first money needs wave13 of at least 9, so short waves drop nothing here.
			if(s == 8){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Dollar",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
			
			if(s == 13){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Dollar",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}

			if(s == 18){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Dollar",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
		}
	}
	
	public void StartWave14 () {
		StartCoroutine (Wave14());
	}
	
	/// <summary>
	/// Only Enemy14. A Dollar drops at passes 8 and 18, with HP3 between them at pass 12.
	/// </summary>
	IEnumerator Wave14 () {
		for (int s = 0 ; s < engine.wave14 ; s++) {
			yield return new WaitForSeconds (engine.spawnTimer);
			int p = Random.Range (0 , spawnPoints.Count);
			if(s < 4){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy14",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 4 && s < 7){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy14",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 7 && s < 10){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy14",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 10 && s < 20){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy14",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 20 && s < 24){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy14",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 24 && s < 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy14",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy14",spawnPoints[p].position, transform.rotation , 0 , null);
			}

			if(s == 8){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject("Dollar",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}

			// HP3 needs wave14 of at least 13. With exactly 13 passes, the second Dollar at pass
			// 18 is not reached.
			if(s == 12){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject("HP3",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
			
			if(s == 18){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject("Dollar",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
		}
	}
	
	public void StartWave15 () {
		StartCoroutine (Wave15());
	}
	
	/// <summary>
	/// Enemy15 on 0–6, 10–19 and from 30; Enemy15_1 on 7–9 and 20–29. The second variant first
	/// appears with the eighth enemy.
	/// </summary>
	IEnumerator Wave15 () {
		for (int s = 0 ; s < engine.wave15 ; s++) {
			yield return new WaitForSeconds (engine.spawnTimer);
			int p = Random.Range (0 , spawnPoints.Count);
			if(s < 4){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy15",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 4 && s < 7){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy15",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 7 && s < 10){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy15_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 10 && s < 20){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy15",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 20 && s < 24){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy15_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 24 && s < 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy15_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy15",spawnPoints[p].position, transform.rotation , 0 , null);
			}

			// Five drops: Dollar at 8, 12 and 18, AutomatAmmo at 17 and Apple at 20. Passes 17 and
			// 18 are adjacent, so ammo and money arrive one delay apart, and all five need wave15
			// of at least 21.
			if(s == 8){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Dollar",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
			
			if(s == 12){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Dollar",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}

			if(s == 17){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("AutomatAmmo",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}

			if(s == 18){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Dollar",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}

			if(s == 20){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Apple",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
		}
	}
	
	public void StartWave16 () {
		StartCoroutine (Wave16());
	}
	
	/// <summary>
	/// Enemy16_1 on 0–6 and 20–29; Enemy16 on 7–19 and from 30. So the wave starts with the
	/// suffixed variant and switches to the plain one at the eighth enemy.
	/// </summary>
	IEnumerator Wave16 () {
		for (int s = 0 ; s < engine.wave16 ; s++) {
			yield return new WaitForSeconds (engine.spawnTimer);
			int p = Random.Range (0 , spawnPoints.Count);
			if(s < 4){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy16_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 4 && s < 7){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy16_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 7 && s < 10){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy16",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 10 && s < 20){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy16",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 20 && s < 24){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy16_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 24 && s < 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy16_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy16",spawnPoints[p].position, transform.rotation , 0 , null);
			}

			// The only drops are two ShotgunAmmo on passes 17 and 18. A wave16 of 17 or less ends
			// by s = 16 and places no items at all.
			if(s == 17){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("ShotgunAmmo",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
			
			if(s == 18){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("ShotgunAmmo",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
		}
	}
	
	public void StartWave17 () {
		StartCoroutine (Wave17());
	}
	
	/// <summary>
	/// Three variants. Enemy17_1 is used on 0–6 and 20–29, Enemy17_2 on 7–9 and from 30, and the
	/// plain Enemy17 only on 10–19, which needs wave17 of at least 11.
	/// </summary>
	IEnumerator Wave17 () {
		for (int s = 0 ; s < engine.wave17 ; s++) {
			yield return new WaitForSeconds (engine.spawnTimer);
			int p = Random.Range (0 , spawnPoints.Count);
			if(s < 4){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy17_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 4 && s < 7){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy17_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 7 && s < 10){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy17_2",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 10 && s < 20){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy17",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 20 && s < 24){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy17_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 24 && s < 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy17_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy17_2",spawnPoints[p].position, transform.rotation , 0 , null);
			}

			// Two Dollar drops at 3 and 6, both inside the opening Enemy17_1 band.
			if(s == 3){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Dollar",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
			
			if(s == 6){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Dollar",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
		}
	}
	
	public void StartWave18 () {
		StartCoroutine (Wave18());
	}
	
	/// <summary>
	/// Enemy18 on 0–9 and 24–29; Enemy18_1 on 10–23 and from 30. The first ten enemies are always
	/// the plain variant.
	/// </summary>
	IEnumerator Wave18 () {
		for (int s = 0 ; s < engine.wave18 ; s++) {
			yield return new WaitForSeconds (engine.spawnTimer);
			int p = Random.Range (0 , spawnPoints.Count);
			if(s < 4){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy18",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 4 && s < 7){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy18",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 7 && s < 10){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy18",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 10 && s < 20){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy18_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 20 && s < 24){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy18_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 24 && s < 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy18",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy18_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}

			// Dollar at 3 and Water at 6, both while Enemy18 is still the variant being spawned.
			if(s == 3){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Dollar",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
			
			if(s == 6){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Water",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
		}
	}
	
	public void StartWave19 () {
		StartCoroutine (Wave19());
	}
	
	/// <summary>
	/// Enemy19_1 on 0–3, 7–9, 20–23 and from 30; Enemy19 on 4–6, 10–19 and 24–29. This is the
	/// reverse of the usual pairing, so the suffixed prefab opens the wave.
	/// </summary>
	IEnumerator Wave19 () {
		for (int s = 0 ; s < engine.wave19 ; s++) {
			yield return new WaitForSeconds (engine.spawnTimer);
			int p = Random.Range (0 , spawnPoints.Count);
			if(s < 4){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy19_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 4 && s < 7){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy19",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 7 && s < 10){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy19_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 10 && s < 20){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy19",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 20 && s < 24){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy19_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 24 && s < 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy19",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy19_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}

			// Apple at 3 and Water at 6. This wave places no Dollar.
			if(s == 3){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Apple",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
			
			if(s == 6){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Water",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
		}
	}
	
	public void StartWave20 () {
		StartCoroutine (Wave20());
	}
	
	/// <summary>
	/// Enemy20_1 on 0–3 and 10–19; Enemy20 on 4–9 and from 20 on. The three last branches all name
	/// Enemy20, so from pass 20 on it is the only variant.
	/// </summary>
	IEnumerator Wave20 () {
		for (int s = 0 ; s < engine.wave20 ; s++) {
			yield return new WaitForSeconds (engine.spawnTimer);
			int p = Random.Range (0 , spawnPoints.Count);
			if(s < 4){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy20_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 4 && s < 7){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy20",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 7 && s < 10){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy20",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 10 && s < 20){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy20_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 20 && s < 24){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy20",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 24 && s < 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy20",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy20",spawnPoints[p].position, transform.rotation , 0 , null);
			}

			// Three early drops on passes 3, 4 and 6: HP2, Dollar and AutomatAmmo. With wave20 = 7
			// all three are placed within the first seven delays.
			if(s == 3){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("HP2",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
			
			if(s == 4){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Dollar",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}

			if(s == 6){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("AutomatAmmo",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
		}
	}
	
	public void StartWave21 () {
		StartCoroutine (Wave21());
	}
	
	/// <summary>
	/// Enemy21 on 0–3, 10–19 and from 30; Enemy21_1 on 4–9 and 20–29. Adjacent branches with the
	/// same name merge into wider bands.
	/// </summary>
	IEnumerator Wave21 () {
		for (int s = 0 ; s < engine.wave21 ; s++) {
			yield return new WaitForSeconds (engine.spawnTimer);
			int p = Random.Range (0 , spawnPoints.Count);
			if(s < 4){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy21",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 4 && s < 7){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy21_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 7 && s < 10){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy21_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 10 && s < 20){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy21",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 20 && s < 24){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy21_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 24 && s < 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy21_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy21",spawnPoints[p].position, transform.rotation , 0 , null);
			}

			// HP1 at 3, Dollar at 4 and ShotgunAmmo at 6. The pass 5 spawn carries no item, so the
			// pickups arrive at the fourth, fifth and seventh enemies.
			if(s == 3){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("HP1",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
			
			if(s == 4){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Dollar",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}

			if(s == 6){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("ShotgunAmmo",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
		}
	}
	
	public void StartWave22 () {
		StartCoroutine (Wave22());
	}
	
	/// <summary>
	/// Switches variant at every band edge. Enemy22 is used on 0–3, 7–9, 20–23 and from 30;
	/// Enemy22_1 on 4–6, 10–19 and 24–29.
	/// </summary>
	IEnumerator Wave22 () {
		for (int s = 0 ; s < engine.wave22 ; s++) {
			yield return new WaitForSeconds (engine.spawnTimer);
			int p = Random.Range (0 , spawnPoints.Count);
			if(s < 4){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy22",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 4 && s < 7){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy22_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 7 && s < 10){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy22",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 10 && s < 20){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy22_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 20 && s < 24){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy22",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 24 && s < 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy22_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy22",spawnPoints[p].position, transform.rotation , 0 , null);
			}

			// A Dollar drops on three passes in a row (3, 4 and 5), then ShotgunAmmo at 6 and
			// Apple at 7. So every pass from 3 to 7 adds one item beside its enemy, five pickups
			// in five delays.
			if(s == 3){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Dollar",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
			
			if(s == 4){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Dollar",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}

			if(s == 5){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Dollar",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}

			if(s == 6){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("ShotgunAmmo",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}

			if(s == 7){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Apple",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
		}
	}
	
	public void StartWave23 () {
		StartCoroutine (Wave23());
	}
	
	/// <summary>
	/// Only Enemy23. Dollar at 3, AutomatAmmo at 6 and HP3 at 7. All three need wave23 of at least
	/// 8.
	/// </summary>
	IEnumerator Wave23 () {
		for (int s = 0 ; s < engine.wave23 ; s++) {
			yield return new WaitForSeconds (engine.spawnTimer);
			int p = Random.Range (0 , spawnPoints.Count);
			if(s < 4){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy23",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 4 && s < 7){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy23",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 7 && s < 10){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy23",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 10 && s < 20){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy23",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 20 && s < 24){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy23",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 24 && s < 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy23",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy23",spawnPoints[p].position, transform.rotation , 0 , null);
			}

			if(s == 3){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Dollar",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
			
			if(s == 6){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("AutomatAmmo",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}

			if(s == 7){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("HP3",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
		}
	}
	
	public void StartWave24 () {
		StartCoroutine (Wave24());
	}
	
	/// <summary>
	/// Enemy24_1 on 0–3, 7–9 and from 24; Enemy24 on 4–6 and 10–23. A long wave ends on the
	/// suffixed variant.
	/// </summary>
	IEnumerator Wave24 () {
		for (int s = 0 ; s < engine.wave24 ; s++) {
			yield return new WaitForSeconds (engine.spawnTimer);
			int p = Random.Range (0 , spawnPoints.Count);
			if(s < 4){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy24_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 4 && s < 7){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy24",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 7 && s < 10){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy24_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 10 && s < 20){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy24",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 20 && s < 24){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy24",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 24 && s < 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy24_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy24_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}

			// Three Dollar drops at 3, 6 and 7. The last two are one delay apart.
			if(s == 3){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Dollar",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
			
			if(s == 6){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Dollar",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}

			if(s == 7){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Dollar",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
		}
	}
	
	public void StartWave25 () {
		StartCoroutine (Wave25());
	}
	
	/// <summary>
	/// Enemy25 on 0–3, 10–19 and 24–29; Enemy25_1 on 4–9, 20–23 and from 30.
	/// </summary>
	IEnumerator Wave25 () {
		for (int s = 0 ; s < engine.wave25 ; s++) {
			yield return new WaitForSeconds (engine.spawnTimer);
			int p = Random.Range (0 , spawnPoints.Count);
			if(s < 4){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy25",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 4 && s < 7){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy25_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 7 && s < 10){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy25_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 10 && s < 20){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy25",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 20 && s < 24){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy25_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 24 && s < 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy25",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy25_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}

			// Five Dollar drops at 3, 6, 7, 8 and 10. With wave25 = 10 the loop stops at s = 9, so
			// only four are placed.
			if(s == 3){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Dollar",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
			
			if(s == 6){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Dollar",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}

			if(s == 7){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Dollar",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}

			if(s == 8){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Dollar",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}

			if(s == 10){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Dollar",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
		}
	}
	
	public void StartWave26 () {
		StartCoroutine (Wave26());
	}
	
	/// <summary>
	/// Enemy26 on 0–9 and 24–29; Enemy26_1 on 10–23 and from 30. The first switch happens at the
	/// eleventh enemy.
	/// </summary>
	IEnumerator Wave26 () {
		for (int s = 0 ; s < engine.wave26 ; s++) {
			yield return new WaitForSeconds (engine.spawnTimer);
			int p = Random.Range (0 , spawnPoints.Count);
			if(s < 4){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy26",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 4 && s < 7){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy26",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 7 && s < 10){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy26",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 10 && s < 20){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy26_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 20 && s < 24){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy26_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 24 && s < 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy26",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy26_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}

			// Water at 3 and 6, HP1 at 7, ShotgunAmmo at 8 and Dollar at 10. Pass 9 carries
			// nothing, so the last two items are two delays apart.
			if(s == 3){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Water",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
			
			if(s == 6){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Water",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}

			if(s == 7){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("HP1",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}

			if(s == 8){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("ShotgunAmmo",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}

			if(s == 10){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Dollar",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
		}
	}
	
	public void StartWave27 () {
		StartCoroutine (Wave27());
	}
	
	/// <summary>
	/// Enemy27_1 on 0–3, 7–9, 20–23 and from 30; Enemy27 on 4–6, 10–19 and 24–29.
	/// </summary>
	IEnumerator Wave27 () {
		for (int s = 0 ; s < engine.wave27 ; s++) {
			yield return new WaitForSeconds (engine.spawnTimer);
			int p = Random.Range (0 , spawnPoints.Count);
			if(s < 4){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy27_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 4 && s < 7){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy27",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 7 && s < 10){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy27_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 10 && s < 20){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy27",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 20 && s < 24){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy27_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 24 && s < 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy27",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy27_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}

			// Dollar at 3 and 10, AutomatAmmo at 6 and 8, Apple at 7. Passes 6 to 8 each add an
			// item.
			if(s == 3){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Dollar",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
			
			if(s == 6){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("AutomatAmmo",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}

			if(s == 7){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Apple",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}

			if(s == 8){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("AutomatAmmo",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}

			if(s == 10){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Dollar",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
		}
	}
	
	public void StartWave28 () {
		StartCoroutine (Wave28());
	}
	
	/// <summary>
	/// Only Enemy28 is ever spawned; the band chain keeps the same shape as the other waves but
	/// every branch names this prefab.
	/// </summary>
	IEnumerator Wave28 () {
		for (int s = 0 ; s < engine.wave28 ; s++) {
			yield return new WaitForSeconds (engine.spawnTimer);
			int p = Random.Range (0 , spawnPoints.Count);
			if(s < 4){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy28",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 4 && s < 7){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy28",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 7 && s < 10){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy28",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 10 && s < 20){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy28",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 20 && s < 24){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy28",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 24 && s < 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy28",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy28",spawnPoints[p].position, transform.rotation , 0 , null);
			}

			// Dollar at 3, 6 and 7, then ShotgunAmmo at 8.
			if(s == 3){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Dollar",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
			
			if(s == 6){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Dollar",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}

			if(s == 7){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Dollar",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}

			if(s == 8){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("ShotgunAmmo",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
		}
	}

	public void StartWave29 () {
		StartCoroutine (Wave29());
	}
	
	/// <summary>
	/// Three variants. Enemy29_1 is used on 0–6, Enemy29 on 7–9 and 20–29, and Enemy29_2 on 10–19
	/// and from 30.
	/// </summary>
	IEnumerator Wave29 () {
		for (int s = 0 ; s < engine.wave29 ; s++) {
			yield return new WaitForSeconds (engine.spawnTimer);
			int p = Random.Range (0 , spawnPoints.Count);
			if(s < 4){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy29_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 4 && s < 7){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy29_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 7 && s < 10){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy29",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 10 && s < 20){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy29_2",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 20 && s < 24){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy29",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 24 && s < 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy29",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy29_2",spawnPoints[p].position, transform.rotation , 0 , null);
			}

			// AutomatAmmo at 3, a Dollar at 6 and 7, and ShotgunAmmo at 8.
			if(s == 3){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("AutomatAmmo",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
			
			if(s == 6){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Dollar",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}

			if(s == 7){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Dollar",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}

			if(s == 8){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("ShotgunAmmo",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
		}
	}
	
	public void StartWave30 () {
		StartCoroutine (Wave30());
	}
	
	/// <summary>
	/// Enemy30 on 0–3 and 7–19; Enemy30_1 on 4–6 and from 20 on. The last three branches all name
	/// Enemy30_1.
	/// </summary>
	IEnumerator Wave30 () {
		for (int s = 0 ; s < engine.wave30 ; s++) {
			yield return new WaitForSeconds (engine.spawnTimer);
			int p = Random.Range (0 , spawnPoints.Count);
			if(s < 4){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy30",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 4 && s < 7){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy30_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 7 && s < 10){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy30",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 10 && s < 20){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy30",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 20 && s < 24){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy30_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 24 && s < 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy30_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy30_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}

			// AutomatAmmo at 3, Apple at 6, HP2 at 7 and ShotgunAmmo at 8.
			if(s == 3){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("AutomatAmmo",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
			
			if(s == 6){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Apple",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}

			if(s == 7){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("HP2",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}

			if(s == 8){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("ShotgunAmmo",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
		}
	}
	
	public void StartWave31 () {
		StartCoroutine (Wave31());
	}
	
	/// <summary>
	/// Only Enemy31, and the four drops at passes 3, 6, 7 and 8 are all Apple.
	/// </summary>
	IEnumerator Wave31 () {
		for (int s = 0 ; s < engine.wave31 ; s++) {
			yield return new WaitForSeconds (engine.spawnTimer);
			int p = Random.Range (0 , spawnPoints.Count);
			if(s < 4){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy31",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 4 && s < 7){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy31",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 7 && s < 10){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy31",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 10 && s < 20){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy31",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 20 && s < 24){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy31",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 24 && s < 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy31",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy31",spawnPoints[p].position, transform.rotation , 0 , null);
			}

			// With wave31 = 8 the loop stops at s = 7, so three of the four Apples are placed.
			if(s == 3){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Apple",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
			
			if(s == 6){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Apple",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}

			if(s == 7){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Apple",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}

			if(s == 8){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Apple",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
		}
	}

	public void StartWave32 () {
		StartCoroutine (Wave32());
	}
	
	/// <summary>
	/// Enemy32_2 on 0–6 and 20–23, Enemy32_1 on 7–9 and 24–29, and Enemy32 on 10–19 and from 30.
	/// The variants appear in reverse suffix order in the first ten passes.
	/// </summary>
	IEnumerator Wave32 () {
		for (int s = 0 ; s < engine.wave32 ; s++) {
			yield return new WaitForSeconds (engine.spawnTimer);
			int p = Random.Range (0 , spawnPoints.Count);
			if(s < 4){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy32_2",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 4 && s < 7){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy32_2",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 7 && s < 10){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy32_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 10 && s < 20){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy32",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 20 && s < 24){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy32_2",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 24 && s < 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy32_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy32",spawnPoints[p].position, transform.rotation , 0 , null);
			}

			// Four Dollar drops at 3, 6, 7 and 8.
			if(s == 3){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Dollar",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
			
			if(s == 6){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Dollar",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}

			if(s == 7){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Dollar",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}

			if(s == 8){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Dollar",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
		}
	}
	
	public void StartWave33 () {
		StartCoroutine (Wave33());
	}
	
	/// <summary>
	/// Enemy33_2 on 0–3 and 10–19, Enemy33_1 on 4–6 and from 24, and Enemy33 on 7–9 and 20–23. All
	/// three variants appear within the first ten passes.
	/// </summary>
	IEnumerator Wave33 () {
		for (int s = 0 ; s < engine.wave33 ; s++) {
			yield return new WaitForSeconds (engine.spawnTimer);
			int p = Random.Range (0 , spawnPoints.Count);
			if(s < 4){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy33_2",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 4 && s < 7){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy33_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 7 && s < 10){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy33",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 10 && s < 20){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy33_2",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 20 && s < 24){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy33",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 24 && s < 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy33_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy33_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}

			// Water at 3, AutomatAmmo at 6 and 7, and ShotgunAmmo at 8.
			if(s == 3){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Water",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
			
			if(s == 6){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("AutomatAmmo",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}

			if(s == 7){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("AutomatAmmo",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}

			if(s == 8){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("ShotgunAmmo",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
		}
	}
	
	public void StartWave34 () {
		StartCoroutine (Wave34());
	}
	
	/// <summary>
	/// Enemy34_1 on 0–6, 10–19 and 24–29; Enemy34 on 7–9, 20–23 and from 30.
	/// </summary>
	IEnumerator Wave34 () {
		for (int s = 0 ; s < engine.wave34 ; s++) {
			yield return new WaitForSeconds (engine.spawnTimer);
			int p = Random.Range (0 , spawnPoints.Count);
			if(s < 4){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy34_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 4 && s < 7){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy34_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 7 && s < 10){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy34",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 10 && s < 20){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy34_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 20 && s < 24){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy34",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 24 && s < 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy34_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy34",spawnPoints[p].position, transform.rotation , 0 , null);
			}

			// HP1 at 3, Apple at 6, and a Dollar at 7 and at 8.
			if(s == 3){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("HP1",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
			
			if(s == 6){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Apple",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}

			if(s == 7){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Dollar",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}

			if(s == 8){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Dollar",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
		}
	}
	
	public void StartWave35 () {
		StartCoroutine (Wave35());
	}
	
	/// <summary>
	/// Only Enemy35 is spawned, on every pass.
	/// </summary>
	IEnumerator Wave35 () {
		for (int s = 0 ; s < engine.wave35 ; s++) {
			yield return new WaitForSeconds (engine.spawnTimer);
			int p = Random.Range (0 , spawnPoints.Count);
			if(s < 4){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy35",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 4 && s < 7){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy35",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 7 && s < 10){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy35",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 10 && s < 20){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy35",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 20 && s < 24){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy35",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 24 && s < 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy35",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy35",spawnPoints[p].position, transform.rotation , 0 , null);
			}

			// HP2 drops twice, at 3 and 8, with ShotgunAmmo at 6 and AutomatAmmo at 7 between
			// them.
			if(s == 3){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("HP2",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
			
			if(s == 6){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("ShotgunAmmo",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}

			if(s == 7){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("AutomatAmmo",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}

			if(s == 8){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("HP2",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
		}
	}

	public void StartWave36 () {
		StartCoroutine (Wave36());
	}
	
	/// <summary>
	/// Enemy36 on 0–19 and from 30; Enemy36_1 only on 20–29. A wave36 of 20 or less ends by s = 19
	/// and never spawns the second variant.
	/// </summary>
	IEnumerator Wave36 () {
		for (int s = 0 ; s < engine.wave36 ; s++) {
			yield return new WaitForSeconds (engine.spawnTimer);
			int p = Random.Range (0 , spawnPoints.Count);
			if(s < 4){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy36",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 4 && s < 7){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy36",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 7 && s < 10){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy36",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 10 && s < 20){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy36",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 20 && s < 24){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy36_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 24 && s < 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy36_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy36",spawnPoints[p].position, transform.rotation , 0 , null);
			}

			// Four Dollar drops at 3, 6, 7 and 8, all during the first Enemy36 stretch.
			if(s == 3){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Dollar",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
			
			if(s == 6){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Dollar",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}

			if(s == 7){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Dollar",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}

			if(s == 8){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Dollar",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
		}
	}
	
	public void StartWave37 () {
		StartCoroutine (Wave37());
	}
	
	/// <summary>
	/// Enemy37 on 0–3, 7–9 and 20–23; Enemy37_1 on 4–6, 10–19 and from 24. The two last branches
	/// both name Enemy37_1.
	/// </summary>
	IEnumerator Wave37 () {
		for (int s = 0 ; s < engine.wave37 ; s++) {
			yield return new WaitForSeconds (engine.spawnTimer);
			int p = Random.Range (0 , spawnPoints.Count);
			if(s < 4){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy37",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 4 && s < 7){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy37_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 7 && s < 10){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy37",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 10 && s < 20){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy37_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 20 && s < 24){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy37",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 24 && s < 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy37_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy37_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}

			// Again four Dollar drops at 3, 6, 7 and 8.
			if(s == 3){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Dollar",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
			
			if(s == 6){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Dollar",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}

			if(s == 7){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Dollar",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}

			if(s == 8){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Dollar",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
		}
	}
	
	public void StartWave38 () {
		StartCoroutine (Wave38());
	}
	
	/// <summary>
	/// Only Enemy38 is spawned.
	/// </summary>
	IEnumerator Wave38 () {
		for (int s = 0 ; s < engine.wave38 ; s++) {
			yield return new WaitForSeconds (engine.spawnTimer);
			int p = Random.Range (0 , spawnPoints.Count);
			if(s < 4){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy38",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 4 && s < 7){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy38",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 7 && s < 10){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy38",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 10 && s < 20){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy38",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 20 && s < 24){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy38",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 24 && s < 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy38",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy38",spawnPoints[p].position, transform.rotation , 0 , null);
			}

			// Water at 3, ShotgunAmmo at 6, Apple at 7 and HP1 at 8. Each is a different item
			// type.
			if(s == 3){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Water",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
			
			if(s == 6){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("ShotgunAmmo",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}

			if(s == 7){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Apple",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}

			if(s == 8){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("HP1",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
		}
	}
	
	public void StartWave39 () {
		StartCoroutine (Wave39());
	}
	
	/// <summary>
	/// Only Enemy39 is spawned.
	/// </summary>
	IEnumerator Wave39 () {
		for (int s = 0 ; s < engine.wave39 ; s++) {
			yield return new WaitForSeconds (engine.spawnTimer);
			int p = Random.Range (0 , spawnPoints.Count);
			if(s < 4){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy39",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 4 && s < 7){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy39",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 7 && s < 10){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy39",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 10 && s < 20){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy39",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 20 && s < 24){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy39",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 24 && s < 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy39",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy39",spawnPoints[p].position, transform.rotation , 0 , null);
			}

			// Ammo only: AutomatAmmo at 3 and 7, ShotgunAmmo at 6 and 8, alternating across the
			// last three of those passes.
			if(s == 3){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("AutomatAmmo",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
			
			if(s == 6){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("ShotgunAmmo",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}

			if(s == 7){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("AutomatAmmo",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}

			if(s == 8){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("ShotgunAmmo",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
		}
	}

	public void StartWave40 () {
		StartCoroutine (Wave40());
	}
	
	/// <summary>
	/// Enemy40 on 0–3, 10–19 and from 30; Enemy40_1 on 4–9 and 20–29.
	/// </summary>
	IEnumerator Wave40 () {
		for (int s = 0 ; s < engine.wave40 ; s++) {
			yield return new WaitForSeconds (engine.spawnTimer);
			int p = Random.Range (0 , spawnPoints.Count);
			if(s < 4){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy40",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 4 && s < 7){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy40_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 7 && s < 10){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy40_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 10 && s < 20){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy40",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 20 && s < 24){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy40_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 24 && s < 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy40_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy40",spawnPoints[p].position, transform.rotation , 0 , null);
			}

			// Apple at 3, Dollar at 6, Water at 7 and HP2 at 8.
			if(s == 3){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Apple",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
			
			if(s == 6){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Dollar",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}

			if(s == 7){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Water",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}

			if(s == 8){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("HP2",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
		}
	}
	
	public void StartWave41 () {
		StartCoroutine (Wave41());
	}
	
	/// <summary>
	/// Same band layout as the previous wave: Enemy41 on 0–3, 10–19 and from 30; Enemy41_1 on 4–9
	/// and 20–29.
	/// </summary>
	IEnumerator Wave41 () {
		for (int s = 0 ; s < engine.wave41 ; s++) {
			yield return new WaitForSeconds (engine.spawnTimer);
			int p = Random.Range (0 , spawnPoints.Count);
			if(s < 4){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy41",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 4 && s < 7){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy41_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 7 && s < 10){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy41_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 10 && s < 20){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy41",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 20 && s < 24){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy41_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 24 && s < 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy41_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy41",spawnPoints[p].position, transform.rotation , 0 , null);
			}

			// A Dollar at 3, 6 and 8, with ShotgunAmmo at 7.
			if(s == 3){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Dollar",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
			
			if(s == 6){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Dollar",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}

			if(s == 7){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("ShotgunAmmo",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}

			if(s == 8){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Dollar",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
		}
	}

	public void StartWave42 () {
		StartCoroutine (Wave42());
	}
	
	/// <summary>
	/// Uses four variants. Enemy42 is used on 0–3 and 20–23, Enemy42_1 on 4–6 and 24–29, Enemy42_2
	/// on 7–9 and from 30, and Enemy42_3 only on 10–19. Enemy42_3 therefore needs wave42 of at
	/// least 11.
	/// </summary>
	IEnumerator Wave42 () {
		for (int s = 0 ; s < engine.wave42 ; s++) {
			yield return new WaitForSeconds (engine.spawnTimer);
			int p = Random.Range (0 , spawnPoints.Count);
			if(s < 4){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy42",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 4 && s < 7){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy42_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 7 && s < 10){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy42_2",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 10 && s < 20){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy42_3",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 20 && s < 24){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy42",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 24 && s < 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy42_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy42_2",spawnPoints[p].position, transform.rotation , 0 , null);
			}

			// Dollar at 3 and 8, HP3 at 6 and ShotgunAmmo at 7.
			if(s == 3){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Dollar",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
			
			if(s == 6){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("HP3",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}

			if(s == 7){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("ShotgunAmmo",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}

			if(s == 8){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Dollar",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
		}
	}

	public void StartWave43 () {
		StartCoroutine (Wave43());
	}
	
	/// <summary>
	/// Enemy43 on 0–3, 7–9, 20–23 and from 30; Enemy43_1 on 4–6, 10–19 and 24–29.
	/// </summary>
	IEnumerator Wave43 () {
		for (int s = 0 ; s < engine.wave43 ; s++) {
			yield return new WaitForSeconds (engine.spawnTimer);
			int p = Random.Range (0 , spawnPoints.Count);
			if(s < 4){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy43",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 4 && s < 7){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy43_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 7 && s < 10){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy43",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 10 && s < 20){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy43_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 20 && s < 24){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy43",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 24 && s < 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy43_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy43",spawnPoints[p].position, transform.rotation , 0 , null);
			}

			// Dollar at 3, Apple at 6, AutomatAmmo at 7 and Water at 8.
			if(s == 3){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Dollar",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
			
			if(s == 6){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Apple",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}

			if(s == 7){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("AutomatAmmo",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}

			if(s == 8){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Water",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
		}
	}

	public void StartWave44 () {
		StartCoroutine (Wave44());
	}
	
	/// <summary>
	/// Enemy44 on 0–3 and 20–29; Enemy44_1 on 4–19 and from 30. Three adjacent branches make the
	/// long Enemy44_1 stretch.
	/// </summary>
	IEnumerator Wave44 () {
		for (int s = 0 ; s < engine.wave44 ; s++) {
			yield return new WaitForSeconds (engine.spawnTimer);
			int p = Random.Range (0 , spawnPoints.Count);
			if(s < 4){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy44",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 4 && s < 7){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy44_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 7 && s < 10){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy44_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 10 && s < 20){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy44_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 20 && s < 24){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy44",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 24 && s < 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy44",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy44_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}

			// Two AutomatAmmo drops at 3 and 6; this wave places nothing else.
			if(s == 3){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("AutomatAmmo",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
			
			if(s == 6){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("AutomatAmmo",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
		}
	}
	
	public void StartWave45 () {
		StartCoroutine (Wave45());
	}
	
	/// <summary>
	/// Enemy45 on 0–9 and from 30; Enemy45_1 on 10–29. A wave45 of 10 or less spawns only the plain
	/// variant.
	/// </summary>
	IEnumerator Wave45 () {
		for (int s = 0 ; s < engine.wave45 ; s++) {
			yield return new WaitForSeconds (engine.spawnTimer);
			int p = Random.Range (0 , spawnPoints.Count);
			if(s < 4){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy45",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 4 && s < 7){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy45",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 7 && s < 10){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy45",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 10 && s < 20){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy45_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 20 && s < 24){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy45_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 24 && s < 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy45_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy45",spawnPoints[p].position, transform.rotation , 0 , null);
			}

			// ShotgunAmmo at 3, AutomatAmmo at 6, Water at 7 and Apple at 8.
			if(s == 3){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("ShotgunAmmo",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
			
			if(s == 6){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("AutomatAmmo",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}

			if(s == 7){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Water",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}

			if(s == 8){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Apple",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
		}
	}
	
	public void StartWave46 () {
		StartCoroutine (Wave46());
	}
	
	/// <summary>
	/// Enemy46 on 0–6 and 20–29; Enemy46_1 on 7–19 and from 30.
	/// </summary>
	IEnumerator Wave46 () {
		for (int s = 0 ; s < engine.wave46 ; s++) {
			yield return new WaitForSeconds (engine.spawnTimer);
			int p = Random.Range (0 , spawnPoints.Count);
			if(s < 4){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy46",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 4 && s < 7){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy46",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 7 && s < 10){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy46_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 10 && s < 20){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy46_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 20 && s < 24){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy46",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 24 && s < 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy46",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy46_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}

			// Dollar at 3 and 8, HP1 at 6 and HP2 at 7.
			if(s == 3){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Dollar",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
			
			if(s == 6){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("HP1",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}

			if(s == 7){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("HP2",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}

			if(s == 8){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Dollar",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
		}
	}
	
	public void StartWave47 () {
		StartCoroutine (Wave47());
	}
	
	/// <summary>
	/// Enemy47 on 0–3, 7–9, 20–23 and from 30; Enemy47_1 on 4–6, 10–19 and 24–29.
	/// </summary>
	IEnumerator Wave47 () {
		for (int s = 0 ; s < engine.wave47 ; s++) {
			yield return new WaitForSeconds (engine.spawnTimer);
			int p = Random.Range (0 , spawnPoints.Count);
			if(s < 4){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy47",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 4 && s < 7){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy47_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 7 && s < 10){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy47",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 10 && s < 20){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy47_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 20 && s < 24){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy47",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 24 && s < 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy47_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy47",spawnPoints[p].position, transform.rotation , 0 , null);
			}

			// HP3 at 3, Apple at 6, Water at 7 and ShotgunAmmo at 8.
			if(s == 3){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("HP3",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
			
			if(s == 6){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Apple",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}

			if(s == 7){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Water",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}

			if(s == 8){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("ShotgunAmmo",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
		}
	}
	
	public void StartWave48 () {
		StartCoroutine (Wave48());
	}
	
	/// <summary>
	/// Enemy48 on 0–6 and 10–23; Enemy48_1 on 7–9 and from 24.
	/// </summary>
	IEnumerator Wave48 () {
		for (int s = 0 ; s < engine.wave48 ; s++) {
			yield return new WaitForSeconds (engine.spawnTimer);
			int p = Random.Range (0 , spawnPoints.Count);
			if(s < 4){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy48",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 4 && s < 7){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy48",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 7 && s < 10){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy48_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 10 && s < 20){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy48",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 20 && s < 24){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy48",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 24 && s < 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy48_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy48_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}

			// AutomatAmmo at 3 and 6, Dollar at 7, and ShotgunAmmo at 8 and 10. The pass 10 drop
			// needs wave48 of at least 11.
			if(s == 3){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("AutomatAmmo",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
			
			if(s == 6){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("AutomatAmmo",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}

			if(s == 7){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Dollar",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}

			if(s == 8){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("ShotgunAmmo",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}

			if(s == 10){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("ShotgunAmmo",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
		}
	}
	
	public void StartWave49 () {
		StartCoroutine (Wave49());
	}
	
	/// <summary>
	/// Enemy49 on 0–3, 7–9, 20–23 and from 30; Enemy49_1 on 4–6, 10–19 and 24–29.
	/// </summary>
	IEnumerator Wave49 () {
		for (int s = 0 ; s < engine.wave49 ; s++) {
			yield return new WaitForSeconds (engine.spawnTimer);
			int p = Random.Range (0 , spawnPoints.Count);
			if(s < 4){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy49",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 4 && s < 7){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy49_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 7 && s < 10){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy49",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 10 && s < 20){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy49_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 20 && s < 24){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy49",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 24 && s < 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy49_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy49",spawnPoints[p].position, transform.rotation , 0 , null);
			}

			// HP2 at 3 and 10, Apple at 6, and Water at 7 and 8. With wave49 = 10, the second HP2
			// is not reached.
			if(s == 3){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("HP2",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
			
			if(s == 6){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Apple",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}

			if(s == 7){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Water",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}

			if(s == 8){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Water",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}

			if(s == 10){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("HP2",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
		}
	}
	
	public void StartWave50 () {
		StartCoroutine (Wave50());
	}
	
	/// <summary>
	/// Uses seven variants, in order Enemy50 then _1 through _6, over passes 0–35, then repeats the
	/// first six from 36 to 71 and stays on Enemy50_6 from 72 on. Band widths in the first cycle
	/// are 4, 3, 3, 5, 7, 8 and 6; in the second cycle they are 6, 6, 6, 6, 5 and 7. So with wave50
	/// = 40, the final passes 36–39 spawn the plain Enemy50 again.
	/// </summary>
	IEnumerator Wave50 () {
		for (int s = 0 ; s < engine.wave50 ; s++) {
			yield return new WaitForSeconds (engine.spawnTimer);
			int p = Random.Range (0 , spawnPoints.Count);
			// Unlike the other waves, this chain has thirteen bounded bands plus an open final
			// one, but it still covers every s from 0 upward, so each pass spawns one enemy.
			if(s < 4){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy50",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 4 && s < 7){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy50_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 7 && s < 10){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy50_2",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 10 && s < 15){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy50_3",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 15 && s < 22){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy50_4",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 22 && s < 30){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy50_5",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 30 && s < 36){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy50_6",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 36 && s < 42){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy50",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 42 && s < 48){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy50_1",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 48 && s < 54){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy50_2",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 54 && s < 60){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy50_3",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 60 && s < 65){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy50_4",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 65 && s < 72){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy50_5",spawnPoints[p].position, transform.rotation , 0 , null);
			}else if(s >= 72){
				GameObject monster = PhotonNetwork.InstantiateSceneObject ("Enemy50_6",spawnPoints[p].position, transform.rotation , 0 , null);}

			// Ten item drops, the most of any wave here, spread from pass 3 to pass 60. The last
			// one needs wave50 of at least 61, and with a 2 second delay it appears about 122
			// seconds in.
			if(s == 3){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Apple",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
			
			if(s == 6){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Water",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}

			if(s == 12){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("ShotgunAmmo",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}

			if(s == 16){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("HP1",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}

			// Pass 22 is also the first Enemy50_5 pass, so this HP2 arrives together with that
			// variant.
			if(s == 22){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("HP2",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}

			if(s == 26){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("AutomatAmmo",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}

			if(s == 32){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("ShotgunAmmo",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}

			// Pass 40 falls in the second-cycle Enemy50 band (36–41), so this ammo comes with the
			// plain variant.
			if(s == 40){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("AutomatAmmo",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}

			if(s == 50){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("Water",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}

			// Pass 60 is the first Enemy50_4 pass of the second cycle, and the last pass on which
			// this wave places an item.
			if(s == 60){
				int it = Random.Range (0 , itemsSpawnPoints.Count);
				GameObject itm2 = PhotonNetwork.InstantiateSceneObject ("HP2",itemsSpawnPoints[it].position, transform.rotation , 0 , null);
			}
		}
	}
}
