/*
 * Starts a connection to Photon with the saved server settings and a game version string, and
 * announces the attempt through PhotonEventHandler. When the device reports no internet, the
 * fallback flag decides what happens. With the flag set, offline mode is turned on and a connected
 * message is sent at once. Without it, the run fails without connecting.
 */
using plyBloxKit;


namespace PhotonBlox
{
    [plyBlockAttribute("Photon", "Photon Network", "Connect",
        BlockType.Event,
		ShowName = "Connect to Photon",
		Order = 50,
		Description = "Connect to Photon as configured in the editor (saved in PhotonServerSettings file).")]
    public class PhotonConnect : plyBlock
    {
        [plyBlockFieldAttribute("with Version",
            ShowName = true, ShowValue = true,
            EmptyValueName = "1.0",
            Description = "This client's version number. Users are separated from each other by gameversion (which allows you to make breaking changes).")]
        public String_Value value;
		
		[plyBlockFieldAttribute("fallback to Offline Mode",
            ShowName = true, ShowValue = true,
            DefaultObject = typeof(Bool_Value), EmptyValueName = "false", 
			CustomValueStyle = "plyBlox_BoldLabel", 
			SubName = "Set Offline",
            Description = "If true offline mode will be set automatically if there is no internet connection.")]
        public Bool_Value setOff;

		/// <summary>
		/// Version sent when the version field is empty.
		/// </summary>
		private const string VERSION = "1.0";

        public override void Created()
        {
            blockIsValid = true;
        }
		
        public override BlockReturn Run(BlockReturn param)
        {
			// Only NotReachable counts as no connection; carrier-data or local-network
			// reachability goes on to ConnectUsingSettings.
			if (UnityEngine.Application.internetReachability == UnityEngine.NetworkReachability.NotReachable)
			{
				if (setOff != null && setOff.RunAndGetBool()) 
				{
					UnityEngine.Debug.LogWarning("Can't connect to photon there is no internet. Turning on Offline Mode...");
					PhotonNetwork.offlineMode = true;
					// Offline mode needs no server round trip, so listeners are told right away
					// that the connection is up.
					PhotonEventHandler.SendMonoMessage("OnConnectedToPhoton", null); 
					return BlockReturn.OK;
				}
				UnityEngine.Debug.LogWarning("Can't connect to photon there is no internet.");
				// Returns Fail rather than Error when there is no network and the fallback is off
				// or unset.
				return BlockReturn.Fail;
			}

			string version = value == null ? VERSION : value.RunAndGetString();

			PhotonNetwork.ConnectUsingSettings(version);
			PhotonEventHandler.SendMonoMessage("OnConnectingToPhoton", null); 

            return BlockReturn.OK;
        }
    }
}
