using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using plyBloxKit;
using FenleVik;

namespace CustomBlox {
    /// <summary>
    /// Create and instantiate a prefined HUD prefab for a character. The name is taken from Actor Screen Name.
    /// </summary>
    [plyBlock("Dordafen Games", "UI", "Add HUD", BlockType.Action, ShowName = "Add HUD", Order = 50, Description = "Create and instantiate a prefined HUD prefab for a character. The name is taken from Actor Screen Name.")]
    public class AddCharacterHUD : plyBlock {
        [plyBlockField("prefab", ShowName = false, ShowValue = true, EmptyValueName = "-null-", Description = "The prefab you must create.")]
        public GameObject_Value prefab;

        [plyBlockField("to", ShowName = true, ShowValue = true, EmptyValueName = "-self-", Description = "The target character that this HUD is going to follow.")]
        public GameObject_Value target;
        // We want the HUD to be a child of one of our UI Transforms
        [plyBlockField("parent", ShowName = true, ShowValue = true, EmptyValueName = "-null-", Description = "The parent of this HUD")]
        public GameObject_Value parent;

        [plyBlockField("offset", ShowName = true, ShowValue = true, DefaultObject = typeof(Vector3_Value), SubName = "Offset Position - Vector3", EmptyValueName = "-0,0,0-", Description = "The HUD offset.")]
        public Vector3_Value offset;

        [plyBlockField("Change color by Faction", ShowName = true, ShowValue = true, DefaultObject = typeof(Bool_Value), CustomValueStyle = "plyBlox_BoldLabel", SubName = "Change color by Faction - Boolean", EmptyValueName = "-False-", Description = "True if this HUD should change the name color by its faction.")]
		public Bool_Value changeByFaction;
        [plyBlockField("Show Name", ShowName = true, ShowValue = true, DefaultObject = typeof(bool), CustomValueStyle = "plyBlox_BoldLabel", SubName = "Show Name - Boolean", EmptyValueName = "-True-", Description = "If true the name will be displayed.")]
		public bool showName;
        [plyBlockField("Show Level", ShowName = true, ShowValue = true, DefaultObject = typeof(bool), CustomValueStyle = "plyBlox_BoldLabel", SubName = "Show Level - Boolean", EmptyValueName = "-True-", Description = "If this is an Actor set it to True to show the level.")]
        public bool showLevel;
        [plyBlockField("HP Bar", ShowName = true, ShowValue = true, DefaultObject = typeof(bool), CustomValueStyle = "plyBlox_BoldLabel", SubName = "Show HP - Boolean", EmptyValueName = "-True-", Description = "True if you want to display this actors health attribute bar.")]
        public bool showBar;

        [plyBlockField("Hide if Dead", ShowName = true, ShowValue = true, DefaultObject = typeof(bool), CustomValueStyle = "plyBlox_BoldLabel", SubName = "Hide if Dead - Boolean", EmptyValueName = "-False-", Description = "True if this HUD should hidden when the target character dies.")]
        public bool hideIfDead;
        [plyBlockField("Show Method", ShowName = true, ShowValue = true, CustomValueStyle = "plyBlox_BoldLabel", SubName = "Show Method", Description = "The method to show the HUD. (default = Always)")]
        public CharacterHUD.ShowMethod showMethod;

        [plyBlockField("dont move", ShowName = true, ShowValue = true, DefaultObject = typeof(bool), CustomValueStyle = "plyBlox_BoldLabel", SubName = "Dont Move - Boolean", EmptyValueName = "-False-", Description = "True if you want to prevent this HUD to move on the screen.")]
        public bool isLocal;

        public override void Created() {
            // Only the prefab is required here. Parent is resolved later at run time.
            blockIsValid = (prefab != null) ? true : false;
        }


        public override void Initialise() {

        }

        public override BlockReturn Run(BlockReturn param) {

            GameObject prefab_go = prefab.RunAndGetGameObject();

            // A null target means the HUD follows the object that owns this blox.
            GameObject character = target == null ? owningBlox.gameObject : target.RunAndGetGameObject();   // We get our character who we will be following
            
            GameObject p = GameObject.Instantiate(prefab_go);
            // Passing false keeps the prefab's local position, rotation and scale relative to the
            // UI parent instead of preserving its world placement.
            if (parent != null)
                p.transform.SetParent(parent.RunAndGetGameObject().transform, false);               // Set our parent - Had to set ff to false for this parent to keep tranform update
            CharacterHUD c = null;
            // An existing CharacterHUD on the prefab is reused so its inspector settings survive;
            // otherwise a default one is added.
            if (p.GetComponent<CharacterHUD>()) {   // Find our base prefab
                c = p.GetComponent<CharacterHUD>();
            }
            else {
                c = p.AddComponent<CharacterHUD>();    // Add our character HUD to our prefab
            }

            // With no offset set, CharacterHUD keeps its own default.
            if (offset != null)
                c.offset = offset.RunAndGetVector3();
            c.target = character;                                                                   // Set our target to be our character


            GameObject actor_go = null;
            // Find our Actor Object
            plyGame.Actor actor = character.GetComponent<plyGame.Actor>();
            if (actor == null) {
                // actor_go is set only when the Actor sits on an ancestor. An Actor on the character
                // itself leaves it null, and the character is used below.
                actor = character.GetComponentInParent<plyGame.Actor>();
                if (actor) {
                    actor_go = actor.gameObject;
                }
            }

            // Find our ActorHandler Component
            ActorHandler actorh = actor_go ? character.GetComponentInParent<ActorHandler>() : character.GetComponent<ActorHandler>();
            if (actorh == null) {
                // The handler goes on the object that holds the Actor, or on the character when the Actor
                // is on the character or there is none.
                actorh = actor_go ? actor_go.AddComponent<ActorHandler>() : character.AddComponent<ActorHandler>();
            }
			// An unset faction option counts as false.
			c.Setup(actorh, actor, showName, showLevel, showBar, isLocal, hideIfDead, showMethod, changeByFaction == null ? false : changeByFaction.RunAndGetBool());

			// All HUDs added to this character share one DestroyListener, and each run adds
			// another listener to it.
			DestroyListener dl = character.GetComponent<DestroyListener>();
			if(dl == null)
			{
				dl = character.AddComponent<DestroyListener>();
			}
			// The HUD is destroyed with the character. The check skips HUDs already destroyed,
			// since Unity's == treats a destroyed object as null.
			dl.onDestroy.AddListener( () => {if(p != null) { GameObject.Destroy(p); } });
			return BlockReturn.OK;
        }
    }
}
