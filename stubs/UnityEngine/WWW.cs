// Stand-in for UnityEngine.WWW and WWWForm: real HTTP, sent to the base address in GAME_SERVER_URL (path and query kept).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
		public byte[] data { get { return new FormUrlEncodedContent(fields).ReadAsByteArrayAsync().Result; } }
	}

	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient client = new HttpClient();
		volatile bool done;
		string m_Text = "", m_Error;
		byte[] m_Bytes = new byte[0];
		public string url { get; private set; }

		public WWW(string url) : this(url, (HttpContent)null) { }
		public WWW(string url, WWWForm form) : this(url, new FormUrlEncodedContent(form.fields)) { }
		public WWW(string url, byte[] postData) : this(url, postData == null ? null : new ByteArrayContent(postData)) { }
		WWW(string url, HttpContent content)
		{
			this.url = url;
			string server = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
			Uri uri;
			if (string.IsNullOrEmpty(server) || !Uri.TryCreate(url, UriKind.Absolute, out uri)) { m_Error = "Cannot resolve destination host"; done = true; return; }
			string target = server.TrimEnd('/') + uri.PathAndQuery;
			Task.Run(async () =>
			{
				try
				{
					HttpResponseMessage r = content == null ? await client.GetAsync(target) : await client.PostAsync(target, content);
					m_Bytes = await r.Content.ReadAsByteArrayAsync();
					m_Text = Encoding.UTF8.GetString(m_Bytes);
					if (!r.IsSuccessStatusCode) m_Error = (int)r.StatusCode + " " + r.ReasonPhrase;
				}
				catch (Exception e) { m_Error = e.InnerException != null ? e.InnerException.Message : e.Message; }
				done = true;
			});
		}

		public bool isDone { get { return done; } }
		/// <summary>
		/// Progress is only 0 or 1 in this stub, while Unity's WWW reports the fraction downloaded
		/// so far.
		/// </summary>
		public float progress { get { return done ? 1f : 0f; } }
		public string text { get { return done ? m_Text : ""; } }
		public byte[] bytes { get { return done ? m_Bytes : new byte[0]; } }
		public string error { get { return done ? m_Error : null; } }
		public override bool keepWaiting { get { return !done; } }
		/// <summary>
		/// Dispose does nothing here, unlike Unity, where it aborts a download that is still
		/// running.
		/// </summary>
		public void Dispose() { }
	}
}
