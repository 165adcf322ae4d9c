/*
 * Static helpers read a player's custom properties from the local CustomProperties table and write
 * them by sending a one-key Hashtable to SetCustomProperties with no expected values; AddInt
 * combines GetInt and SetProperty.
 */
using ExitGames.Client.Photon;

namespace PhotonBlox
{
	/// <summary>
	/// Helpers over a player's custom properties. Setting a key to null removes it, as in PUN.
	/// </summary>
	public static class PhotonPlayerProps
	{
		public static bool HasProperty(PhotonPlayer player, string key)
		{
			return player.CustomProperties.ContainsKey(key);
		}

		public static T GetProperty<T>(this PhotonPlayer player, string key)
		{
			object v;
			// A missing key or a value of another type gives default(T); a stored int read as long
			// gives 0, because a boxed int is not a long.
			return player.CustomProperties.TryGetValue(key, out v) && v is T ? (T)v : default(T);
		}

		public static int GetInt(PhotonPlayer player, string key, int def)
		{
			object v;
			return player.CustomProperties.TryGetValue(key, out v) && v is int ? (int)v : def;
		}

		public static void SetProperty(PhotonPlayer player, string key, object value, bool webForward)
		{
			Hashtable props = new Hashtable();
			props[key] = value;
			player.SetCustomProperties(props, null, webForward);
		}

		public static void AddInt(PhotonPlayer player, string key, int add, bool webForward)
		{
			// A missing key counts as 0, so adding 5 to an absent key stores 5.
			SetProperty(player, key, GetInt(player, key, 0) + add, webForward);
		}

		public static void ClearAllProperties(PhotonPlayer player)
		{
			Hashtable props = new Hashtable();
			foreach (object key in player.CustomProperties.Keys) props[key] = null;
			player.SetCustomProperties(props, null, false);
		}
	}
}
