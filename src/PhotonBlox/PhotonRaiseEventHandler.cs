using System.Collections.Generic;
using UnityEngine;
using plyBloxKit;

namespace PhotonBlox
{
	/// <summary>
	/// Handler of "On Raise Event": while enabled it listens to PhotonNetwork.OnEventCall and runs
	/// those events with eventCode (int), eventContent and senderId.
	/// </summary>
	[AddComponentMenu("")]
	public class PhotonRaiseEventHandler : plyEventHandler
	{
		private List<plyEvent> events = new List<plyEvent>();

		void OnEnable()
		{
			PhotonNetwork.OnEventCall += OnEvent;
		}

		void OnDisable()
		{
			PhotonNetwork.OnEventCall -= OnEvent;
		}

		public override void StateChanged()
		{
			events = new List<plyEvent>();
		}

		public override void AddEvent(plyEvent e)
		{
			if (e.uniqueIdent == "On Raise Event") events.Add(e);
		}

		public override void CheckEvents()
		{
			enabled = events.Count > 0;
		}

		private void OnEvent(byte eventCode, object content, int senderId)
		{
			RunEvents(events, new plyEventArg("eventCode", (int)eventCode), new plyEventArg("eventContent", content), new plyEventArg("senderId", senderId));
		}
	}
}
