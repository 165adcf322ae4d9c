/*
 * Sets PhotonNetwork.offlineMode from a three-way choice: forced off, forced on, or Auto. Auto
 * goes offline only when Unity reports that the internet is not reachable.
 */
using UnityEngine;
using plyBloxKit;

namespace PhotonBlox
{
    [plyBlock("Photon", "Photon Network", "Offline ", Type = BlockType.MainAction, ShowName = "Offline Mode ", Order = 50, Description="Offline mode can be set to re-use your multiplayer code in singleplayer game modes.\nWhen this is on PhotonNetwork will not create any connections and there is near to no overhead. Mostly usefull for reusing RPC's and PhotonNetwork.Instantiate")]
    public class PhotonOfflineMode : plyBlock
    {

        [plyBlockField(ShowName = true, ShowValue = true, CustomValueStyle = "plyBlox_BoldLabel", Name = "Mode ", Description = "The group of targets and the way the RPC gets sent.")]
        public OfflineMode value;

        public override void Created()
        {
            blockIsValid = true;
        }

        public override void Initialise()
        {
           
        }
        

        public override BlockReturn Run(BlockReturn param)
        {
            // In Auto the block logs the reachability it read on every run. Both carrier-data and
            // local-area reachability count as online.
            if (value == OfflineMode.Auto)
            {
                Debug.Log("Application.internetReachability " + Application.internetReachability);
                PhotonNetwork.offlineMode = Application.internetReachability == NetworkReachability.NotReachable;
            }
            else
            {
                // Any value other than False, so True here, turns offline mode on.
                bool newOffline = value == OfflineMode.False ? false : true;
                PhotonNetwork.offlineMode = newOffline;
            }

            return BlockReturn.Continue;
        }


        /// <summary>
        /// False and True are enum members, not bools. Their declaration order gives them 0 and 1,
        /// with Auto as 2.
        /// </summary>
        public enum OfflineMode { False, True, Auto };
    }
}
