using UnityEngine;
using plyBloxKit;
using plyGame;

namespace PhotonBlox
{
    /// <summary>
    /// Updates and synchronizes the named properties of this Player with the values of propertiesToSet. 
    /// The named properties will be overwritten, others (that don't exist in propertiesToSet) remain unchanged. 
    /// If this is done by the Master Client, the values are synchronized through the server, like the room's properties, 
    /// otherwise the are only set locally.
    /// </summary>
    [plyBlockAttribute("Photon", "Photon Player", "Set Property", BlockType.Action, ShowName = "Set",
        Description = "Updates and synchronizes the named properties of this Player with the values of propertiesToSet.",
        Order = 50)]
    public class PhotonSetPlayerProperty : plyBlock
    {
        [plyBlockFieldAttribute("player", ShowName = true, ShowValue = true, EmptyValueName = "-Local-",
            Description = "The target PhotonPlayer.")]
        public SystemObject_Value p;

        [plyBlockFieldAttribute("property", ShowName = true, ShowValue = true,
            DefaultObject = typeof(String_Value), EmptyValueName = "-null-",
            Description = "The property name to set.")]
        public String_Value prop;
        
        [plyBlockFieldAttribute("to", ShowName = true, ShowValue = true,
            EmptyValueName = "-null-", Description = "The property value.")]
        public plyValue_Block propValue;

        [plyBlockFieldAttribute("webForward", ShowName = true, ShowValue = true,
            DefaultObject = typeof(bool), CustomValueStyle = "plyBlox_BoldLabel", 
            SubName = "Boolean", EmptyValueName = "-False-",
            Description = "Set to true, to forward the set properties to a WebHook, defined for this app (in Dashboard). Ignored in OfflineMode.")]
        public bool webForward;
        
        public override void Created()
        {
            blockIsValid = true;
        }

        public override void Initialise()
        {
        }

        public override BlockReturn Run(BlockReturn param)
        {
            // A missing property field becomes an empty name and is rejected below with
            // ParameterError.
            string propertyName = (prop == null) ? string.Empty : prop.RunAndGetString();
            
            PhotonPlayer player;

            // An empty player field means the local player. A value that is not a PhotonPlayer
            // casts to null and is still passed on.
            if (p == null)
            {
                player = PhotonNetwork.player;
            }
            else
            {
                player = p.RunAndGetSystemObject() as PhotonPlayer;
            }

            if (string.IsNullOrEmpty(propertyName))
            {
                Debug.LogError("The property is null or empty");
                return BlockReturn.ParameterError;
            }

            // A missing value field writes null for the property. Only this one key is touched,
            // and webForward is passed through unchanged.
            PhotonPlayerProps.SetProperty(player, propertyName, (propValue == null) ? null : propValue.RunAndGetValue(), webForward);

            return BlockReturn.OK;
        }
    }
}
