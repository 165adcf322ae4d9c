using System.Collections.Generic;
using UnityEngine;

namespace PhotonBlox
{
	/// <summary>
	/// The room's chat. Send raises a chat event to everyone in the room (this client too); a
	/// text starting with "|s|" is a server line, shown without a sender name.
	/// </summary>
	public static class RoomChat
	{
		public const byte EventCode = 199;
		private const string SERVER = "|s|";
		public static List<string> messages = new List<string>();

		/// <summary>
		/// Adds a line to this client's chat only.
		/// </summary>
		public static void Add(string line)
		{
			messages.Add(line);
			Debug.Log("[Chat] " + line);
		}

		public static void Send(string text)
		{
			if (!PhotonNetwork.inRoom)
			{
				Debug.LogWarning("[Chat] Not in a room, message not sent: " + text);
				return;
			}
			PhotonNetwork.OnEventCall -= OnEvent;
			PhotonNetwork.OnEventCall += OnEvent;
			PhotonNetwork.RaiseEvent(EventCode, text, true, new RaiseEventOptions { Receivers = ReceiverGroup.All });
		}

		private static void OnEvent(byte code, object content, int senderId)
		{
			string text = content as string;
			if (code != EventCode || text == null) return;
			if (text.StartsWith(SERVER)) Add(text.Substring(SERVER.Length));
			else
			{
				PhotonPlayer sender = PhotonPlayer.Find(senderId);
				Add((sender != null ? sender.NickName : senderId.ToString()) + ": " + text);
			}
		}
	}
}
