/*
 * Block that clones a HUD prefab and ties the copy to a character. The copy is parented when a
 * parent is given, gets a TextHUD and a FollowObject aimed at the character, and is registered on
 * the character's ActorHandler. It is named after the plyGame Actor when the character has one,
 * and it is destroyed when the character's DestroyListener fires. Each run makes a new copy and
 * adds another destroy listener, so two runs for one character give two HUDs while the
 * ActorHandler keeps only the last one.
 */
using UnityEngine;
using FenleVik;
using plyBloxKit;
using plyGame;

namespace CustomBlox
{
    [plyBlock("Dordafen Games", "UI", "Add Text HUD", BlockType.Void,
            ShowName     = "Add Text HUD",
            Order        = 50,
            Description  = "Create and instantiate a prefined Text HUD prefab for a character."
        )]    
    public class AddTextHUD:plyBlock
    {
        [plyBlockField("prefab",
            ShowName       = false,
            ShowValue      = true,
            EmptyValueName = "-null-",
            Description    = "The prefab you must create using Text HUD class.")]
        public GameObject_Value prefab;
        [plyBlockField("to",
            ShowName       = true,
            ShowValue      = true,
            EmptyValueName = "-self-",
            Description    = "The target character that this HUD is going to follow.")]
        public GameObject_Value target;
        [plyBlockField("parent",
            ShowName       = true,
            ShowValue      = true,
            EmptyValueName = "-null-",
            Description    = "The parent of this HUD")]
        public GameObject_Value parent;
        [plyBlockField("offset",
            ShowName       = true,
            ShowValue      = true,
            DefaultObject = typeof(Vector3_Value),
            EmptyValueName = "-0,0,0-",
            Description    = "The HUD offset.")]
        public Vector3_Value offset;
        [plyBlockField("dont move",
            ShowName       = true,
            ShowValue      = true,
            DefaultObject = typeof(Bool_Value),
            EmptyValueName = "-False-",
            Description    = "True if you want to prevent this HUD to move on the screen.")]
        public Bool_Value isLocal;
        public AddTextHUD(){ }
        public override void Created()
        {
            // Only the prefab field is required; an empty target falls back to the owning
            // GameObject at run time.
            blockIsValid = prefab != null;            
        }

        public override void Initialise()
        {
		}

        public override BlockReturn Run(BlockReturn param)
        {
            GameObject p = prefab.RunAndGetGameObject();
            GameObject character = target == null ? owningBlox.gameObject : target.RunAndGetGameObject();

            GameObject obj = GameObject.Instantiate(p);
            // An empty parent field leaves the HUD without a parent.
            if (parent != null)
            {
                obj.transform.SetParent(parent.RunAndGetGameObject().transform);
            }

            TextHUD h = null;
            // A TextHUD already on the prefab is reused so its configured settings are kept;
            // otherwise a new one is added.
            if (obj.GetComponent<TextHUD>()) 
            {
                h = obj.GetComponent<TextHUD>();
            } 
            else 
            {
                h = obj.AddComponent<TextHUD> ();
            }

            // FollowObject uses the same get-or-add pattern, and its offset is only overwritten
            // when the offset field is set, so an empty field keeps whatever the prefab holds.
            FenleVik.FollowObject f = obj.GetComponent<FenleVik.FollowObject>() == null? obj.AddComponent<FenleVik.FollowObject>() : obj.GetComponent<FenleVik.FollowObject>();
            if (offset != null)
            {
                f.offset = offset.RunAndGetVector3();
            }

            f.target = character;

            // The character gets an ActorHandler if it lacks one, and that handler's textHUD is
            // pointed at this HUD, replacing any earlier one.
            ActorHandler c = character.GetComponent<ActorHandler>();
            if (c == null) 
            {
                c = character.AddComponent<ActorHandler>();
            }
            c.textHUD = h;

            // Only plyGame Actors trigger the rename; other targets keep Unity's default clone
            // name.
            if (character.GetComponent<plyGame.Actor>() != null)
            {
                obj.name = string.Format("[TextHUD]{0}", character.GetComponent<plyGame.Actor>().ObjectPrettyName());
            }

            DestroyListener d = character.GetComponent<DestroyListener>();
            if (d == null)
            {
                d = character.AddComponent<DestroyListener>();
            }

            // The lambda captures obj, so the HUD goes away together with the character; the
            // isPlaying and null checks skip destruction in edit mode or when the HUD was already
            // destroyed.
            d.onDestroy.AddListener(() =>
                                        {
                                            if (Application.isPlaying && obj != null)
                                            {
                                                UnityEngine.Object.Destroy(obj);
                                            }
                                        });
            return BlockReturn.OK;
        }
    }

}
