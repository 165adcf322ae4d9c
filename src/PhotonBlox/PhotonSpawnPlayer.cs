/*
 * Spawns the local player character over the network with PhotonNetwork.Instantiate, using prefabs
 * set up in PlayerManager. Run reads the block fields for location, group, instantiation data and
 * character index. It then picks the indexed character, the default prefab, or the default
 * character index, and can parent an art prefab under the result. Finally it sets the persistence
 * key and notifies the PlayerManager event handler. The character and art indices live in fields
 * that the load/save listeners registered in Initialise save, load, delete and copy, keyed by
 * entity and round.
 */
using System.Collections.Generic;
using plyBloxKit;
using plyCommon;
using plyGame;

using UnityEngine;

namespace PhotonBlox
{
	/// <summary>
	/// 
	/// Photon Spawn Player
	/// 
	/// Spawns player from PlayerManager.
	/// 
	/// </summary>
	
	[plyBlock("Photon", "plyGame", "Spawn Player", BlockType.Action, ShowName = "Photon Spawn Player", Order = 50, 
		Description = "Instantiates the player from PlyGame PlayerManager. It will also take into account the art etc.")]
	public class PhotonSpawnPlayer : plyBlock
	{
        /// <summary>
        /// If a location object is given, its position is used, and only its Y rotation; without
        /// one the character spawns at (0, 0.1, 0) with identity rotation.
        /// </summary>
        [plyBlockField("at", ShowName = true, ShowValue = true, EmptyValueName = "-null-", SubName = "Location - GameObject", 
            Description = "A target object which's position and rotation should be used when spawning the character. This can be any object in the scene.")]
        public GameObject_Value			obj;
        
		/// <summary>
		/// Passed to PersistableObject.UseCustomKey; a null or empty value falls back to "player".
		/// </summary>
		[plyBlockField("with ident", ShowName = true, ShowValue = true, EmptyValueName = "player", SubName = "Ident - String",
			Description = "The 'ident' defaults to 'player' and is the key used when loading/ saving player character data. You do not normally have to change this.")]
		public String_Value			ident;

		/// <summary>
		/// Applied as local Euler angles to the art child only, not to the spawned character; null
		/// gives zero rotation.
		/// </summary>
		[plyBlockField("with offset", ShowName = true, ShowValue = true, EmptyValueName = "0,0,0", SubName = "Offset - Vector3",
			Description = "The character rotation offset.")]
		public Vector3_Value		offset;

        /// <summary>
        /// When set, its value overwrites charaToSpawn on every Run; when null, the stored or
        /// loaded value decides, and the initial -1 selects default spawning.
        /// </summary>
        [plyBlockField("character idx", ShowName = true, ShowValue = true, EmptyValueName = "Default", CustomValueStyle = "plyBlox_BoldLabel", SubName = "Character ID",
            Description = "The character idx to use from the Player Manager. If not specified its going to use the Default Player.")]
        public Int_Value idx;

        /// <summary>
        /// Cast to byte for the PhotonView group, so values wrap outside 0..255, e.g. 256 becomes 0
        /// and -1 becomes 255; null gives group 0.
        /// </summary>
        [plyBlockField("Group", ShowName = true, ShowValue = true, DefaultObject = typeof(Int_Value), EmptyValueName = "0", CustomValueStyle = "plyBlox_BoldLabel", SubName = "Group",
            Description = "The group for this Player PhotonView.")]
        public Int_Value group;

        /// <summary>
        /// Names a list on the owning Blox whose entries become the instantiation data array.
        /// </summary>
        [plyBlockField("Data", ShowName = true, ShowValue = true, EmptyValueName = "-null-", CustomValueStyle = "plyBlox_BoldLabel", SubName = "Data",
            Description = "Name of the Array with optional instantiation data. This will be saved to it's PhotonView.instantiationData.")]
        public String_Value data;

        // --[PRIVATE MEMBERS]------------
        private int charaToSpawn = -1;
		/// <summary>
		/// Index into the chosen character's artPrefabs, where -1 means no art; this field and
		/// charaToSpawn are what the load/save listeners persist.
		/// </summary>
		private int artToUse = -1;

        // ------------------------------
        // Methods
        // ------------------------------
        public override void Created()
		{
			// GameGlobal.Instance is used by Initialise and by every load/save listener, so the
			// global is created first.
			GameGlobal.Create ();

			blockIsValid = true;
		}

		public override void Initialise()
		{
			// Each listener gets the entity index in args[0] and the round index in args[1]; copy
			// also gets a target round in args[2].
			GameGlobal.RegisterLoadSaveListener (LS_OnSave, LS_OnLoad, LS_OnDelete, LS_OnCopy);
		}
		
		private void LS_OnSave (object sender, object[] args)
		{
			// With args 3 and 1 the base key is "3.1.plrman", so the character index goes under
			// "3.1.plrman.a" and the art index under "3.1.plrman.b".
			string s = (int)args [0] + "." + (int)args [1] + ".plrman";				// two arguments: entity idx, round idx
			
			GameGlobal.Instance.loadSaveProvider.SetInt (s + ".a", charaToSpawn);
			GameGlobal.Instance.loadSaveProvider.SetInt (s + ".b", artToUse);
		}
		
		private void LS_OnLoad (object sender, object[] args)
		{
			string s = (int)args [0] + "." + (int)args [1] + ".plrman";				// two arguments: entity idx, round idx
			
			// The current field values are the defaults, so a missing key leaves a field
			// unchanged.
			charaToSpawn		 = GameGlobal.Instance.loadSaveProvider.GetInt (s + ".a", charaToSpawn);
			artToUse			 = GameGlobal.Instance.loadSaveProvider.GetInt (s + ".b", artToUse);
		}
		
		private void LS_OnDelete (object sender, object[] args)
		{
			string s = (int)args [0] + "." + (int)args [1] + ".plrman";				// two arguments: entity idx, round idx
			
			GameGlobal.Instance.loadSaveProvider.DeleteKey (s + ".a");
			GameGlobal.Instance.loadSaveProvider.DeleteKey (s + ".b");
		}

		private void LS_OnCopy (object sender, object[] args)
		{
			// Copies one entity's values from round args[1] to round args[2], e.g. 3,1,2 copies
			// "3.1.plrman.a/.b" to "3.2.plrman.a/.b"; missing source keys are written as -1.
			string s0 = (int)args [0] + "." + (int)args [1] + ".plrman";				// two arguments: entity idx, round idx
			string s = (int)args [0] + "." + (int)args [2] + ".plrman";				// two arguments: entity idx, round idx
			
			// These locals shadow the fields, so copying never changes this block's own state.
			int charaToSpawn		 = GameGlobal.Instance.loadSaveProvider.GetInt (s0 + ".a", -1);
			int artToUse			 = GameGlobal.Instance.loadSaveProvider.GetInt (s0 + ".b", -1);
			
			GameGlobal.Instance.loadSaveProvider.SetInt (s + ".a", charaToSpawn);
			GameGlobal.Instance.loadSaveProvider.SetInt (s + ".b", artToUse);
		}
		
		public override BlockReturn Run(BlockReturn param)
		{
            // character transform is relative to the given object
            Transform at = obj != null ? obj.RunAndGetGameObject().transform : null;
            Vector3 v = at == null ? new Vector3(0, 0.1f, 0) : at.position;
            Quaternion q = at == null ? Quaternion.identity : Quaternion.Euler(new Vector3(0, at.rotation.eulerAngles.y, 0));
            
			string s = ident != null ? ident.RunAndGetString() : null;
            // The list returned by GetList is changed in place by the filter below.
            List<object> l = data != null ? owningBlox.GetList(data.RunAndGetString()) : null;
            object[] array = null;

            int grp = (group != null) ? group.RunAndGetInt() : 0;

            // for now we just support a static index of the character prefab that will be used for this spawn
            if (idx != null)
            {
                charaToSpawn = idx.RunAndGetInt();
            }

            // remove null and directly link objects so we don't gett errors when instantiating
            if (l != null)
            {
                // Removes entries whose exact runtime type is UnityEngine.Object or plain object;
                // derived types such as GameObject pass. Null entries are skipped but kept.
                for (int i = 0, k = l.Count; i < k; i++)
                {
                    object nObj = l[i];
                    if (nObj == null) { continue; }

                    if (nObj.GetType() == typeof(UnityEngine.Object) || nObj.GetType() == typeof(object))
                    {
                        Debug.LogWarning("Data cannot contain " + nObj.GetType() + ". " + nObj + " will be skipped");
                        l.RemoveAt(i);

                        // check this index again, its the next object now
                        i--;
                        // After RemoveAt the next item shifts into slot i, so i and k both drop by
                        // one; removing index 2 of 5 rechecks index 2 with k now 4.
                        k--;
                    }
                    else
                    {
                        nObj = l[i];
                    }
                }

                // build array
                array = new object[l.Count];
                // The filtered list, nulls included, is copied into the array sent as
                // instantiation data.
                for (int i = 0, k = l.Count; i < k; i++)
                {
                    array[i] = l[i];
                }
            }

            GameObject go = null;
            // -- player character ---------------------
            if (string.IsNullOrEmpty(s)) { s = "player"; }

            // A non-negative index selects that PlayerManager character; an index at or beyond
            // playerCharacters.Count logs an error and returns Error.
            if (charaToSpawn >= 0)
			{
				if (charaToSpawn < PlayerManager.Instance.playerCharacters.Count)
				{
                    // -- instance remote player -----------
                    if (PlayerManager.Instance.playerCharacters[charaToSpawn].characterPrefab != null)
					{
                        // PUN instantiates by resource name, so only the prefab's name is passed.
                        go = PhotonNetwork.Instantiate(PlayerManager.Instance.playerCharacters[charaToSpawn].characterPrefab.name, v, q, (byte)grp, array);

                        // make arty
                        if (artToUse >= 0 && artToUse < PlayerManager.Instance.playerCharacters[charaToSpawn].artPrefabs.Count)
						{
							// The art index is checked against artPrefabs.Count here, as
							// in the default-character branch below.
							if (PlayerManager.Instance.playerCharacters[charaToSpawn].artPrefabs[artToUse] != null)
							{
                                // The art is a local instance made with Object.Instantiate, not
                                // through Photon, and is parented to the character at zero local
                                // position.
                                GameObject art = Object.Instantiate(PlayerManager.Instance.playerCharacters[charaToSpawn].artPrefabs[artToUse], v, Quaternion.identity);
								art.transform.parent = go.transform;
								art.transform.localPosition = Vector3.zero;
								art.transform.localEulerAngles = offset != null ? offset.RunAndGetVector3() : Vector3.zero;
							}
							else
							{
								Debug.LogWarning("[PlayerManager] Failed to instantiate player art. The art prefab at index [" + artToUse + "] is not valid.");
							}
						}
					}
					else
					{
						Debug.LogError("[PlayerManager] Failed to create player. The actor prefab at index [" + charaToSpawn + "] is not valid.");

						return BlockReturn.Error;
					}
                }
                else
                {
                    Debug.LogError("[PlayerManager] Failed to create player. The actor prefab at index [" + charaToSpawn + "] is not valid.");

                    return BlockReturn.Error;
                }
            }
			else
			{
                // using default player
                if (PlayerManager.Instance.defaultPlayerFab != null)
				{
                    // A default prefab takes priority over defaultCharaIdx, and this path adds no
                    // art.
                    go = PhotonNetwork.Instantiate(PlayerManager.Instance.defaultPlayerFab.name, v, q, (byte)grp, array);
                }
				else
				{
                    // make default
                    if (PlayerManager.Instance.defaultCharaIdx >= 0 && PlayerManager.Instance.defaultCharaIdx < PlayerManager.Instance.playerCharacters.Count)
					{
                        if (PlayerManager.Instance.playerCharacters[PlayerManager.Instance.defaultCharaIdx].characterPrefab != null)
						{
                            go = PhotonNetwork.Instantiate(PlayerManager.Instance.playerCharacters[PlayerManager.Instance.defaultCharaIdx].characterPrefab.name, v,
                                q,
                                (byte)grp, array);

                            // make arty
                            if (PlayerManager.Instance.defaultCharaArtIdx >= 0 && PlayerManager.Instance.defaultCharaArtIdx < PlayerManager.Instance.playerCharacters[PlayerManager.Instance.defaultCharaIdx].artPrefabs.Count)
							{
                                if (PlayerManager.Instance.playerCharacters[PlayerManager.Instance.defaultCharaIdx].artPrefabs[PlayerManager.Instance.defaultCharaArtIdx] != null)
								{
                                    GameObject art = Object.Instantiate(PlayerManager.Instance.playerCharacters[PlayerManager.Instance.defaultCharaIdx].artPrefabs[PlayerManager.Instance.defaultCharaArtIdx], v, Quaternion.identity);
									art.transform.parent = go.transform;
									art.transform.localPosition = Vector3.zero;
									art.transform.localEulerAngles = offset != null ? offset.RunAndGetVector3() : Vector3.zero;
								}
								else
								{
									Debug.LogWarning("[PlayerManager] Failed to instantiate player art. The art prefab at index [" + artToUse + "] is not valid.");
								}
							}
						}
					}
				}

                // Reached when there is no default prefab and no valid default character index
                // with a non-null prefab.
                if (go == null)
				{
					Debug.LogError("The Player Manager is not correctly set up. There should be a default player set.");

					return BlockReturn.Error;
				}
			}

			// Every spawned player is renamed "[Player]".
			go.name = "[Player]";

            // Set ident
            PersistableObject po = go.GetComponent<PersistableObject>();
			if (po != null)
			{
				po.UseCustomKey(s);
			}

			// The handler is looked up on the owning Blox's object, not on the spawned player, and
			// may be absent.
			EventHandler_PlayerManager eh = owningBlox.GetComponent<EventHandler_PlayerManager> ();
			if (eh != null)
				eh.OnPlayerCreated ();
			
			return BlockReturn.OK;
		}
	}
}
