/*
 * Block that sets one custom property on the current room. It evaluates the property name, rejects
 * an empty one, wraps the name and value in a single-entry Photon Hashtable and passes it to the
 * room's SetCustomProperties with the webForward flag.
 */
using UnityEngine;
using plyBloxKit;
using ExitGames.Client.Photon;

namespace PhotonBlox
{
    /// <summary>
    /// Updates and synchronizes the named properties of this Room with the values of propertiesToSet. 
    /// You can also set properties that are not set already.
    /// </summary>
    [plyBlockAttribute("Photon", "Room", "Set Property", BlockType.Action, ShowName = "Set Room",
        Description = "Updates and synchronizes the named properties of this Room with the values of propertiesToSet.",
        Order = 50)]
    public class PhotonSetRoomProperty : plyBlock
    {
        /// <summary>
        /// Evaluated on every run, so the same block can write a different property each time.
        /// </summary>
        [plyBlockFieldAttribute("property", ShowName = true, ShowValue = true, DefaultObject = typeof(String_Value), 
            EmptyValueName = "-null-", Description = "The property name to set.")]
        public String_Value prop;

        /// <summary>
        /// An empty value field stores null under the property name.
        /// </summary>
        [plyBlockFieldAttribute("to", ShowName = true, ShowValue = true,
            EmptyValueName = "-null-", Description = "The property value.")]
        public plyValue_Block propValue;

        /// <summary>
        /// A plain bool set in the editor, not evaluated from a value block.
        /// </summary>
        [plyBlockFieldAttribute("webForward", ShowName = true, ShowValue = true, 
            DefaultObject = typeof(bool), CustomValueStyle = "plyBlox_BoldLabel", SubName = "Boolean",
            EmptyValueName = "-False-",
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
            // Null and empty names both reach the ParameterError return below, before the room is
            // touched.
            string propertyName = (prop == null) ? string.Empty : prop.RunAndGetString();

            if (string.IsNullOrEmpty(propertyName))
            {
                Debug.LogError("The property is null or empty");
                return BlockReturn.ParameterError;
            }

            // This is the ExitGames.Client.Photon Hashtable that SetCustomProperties takes, not
            // System.Collections.Hashtable.
            Hashtable hash = new Hashtable();
            hash[propertyName] = (propValue == null) ? null : propValue.RunAndGetValue();

            // The second argument passes no expected values, so the update does not depend on the
            // property's current value.
            PhotonNetwork.room.SetCustomProperties(hash, null, webForward);
            
            return BlockReturn.OK;
        }
    }
}
