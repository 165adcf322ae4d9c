/*
 * Describes one custom event by name, description and numeric code. An entry counts as valid only
 * when it has a name. ToString shows the code followed by the name: code 3 and name Jump give "3.
 * Jump", and a nameless entry gives "-invalid-".
 */
using plyBloxKit;

namespace PhotonBlox
{
    [System.Serializable]
    public class PhotonRaiseEventData : IBlockValidate
    {
        public string eventName;
        public string eventDescription;
        public int eventCode;

        public override string ToString()
        {
            if (string.IsNullOrEmpty(eventName))
            {
                return "-invalid-";
            }
            return string.IsNullOrEmpty(eventName) ? "-invalid-" : eventCode + ". " + eventName;
        }

        public PhotonRaiseEventData Copy()
        {
            return new PhotonRaiseEventData()
            {
                eventCode = eventCode,
                eventName = eventName,
            };
        }

        public bool IsValid()
        {
            return !string.IsNullOrEmpty(eventName);
        }
    }
}
