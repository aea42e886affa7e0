// Stand-in for Unity's WWW and WWWForm: real HTTP through HttpClient, GET or form POST, sent to the
// server named by the GAME_SERVER setting (scheme, host and port replaced), so nothing leaves the
// machine.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string name, string value) { fields.Add(new KeyValuePair<string, string>(name, value)); }
	}

	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task task;
		byte[] m_bytes;
		string m_error;

		public WWW(string url) : this(url, null) { }

		public WWW(string url, WWWForm form)
		{
			this.url = url;
			string target = Redirect(url);
			Engine.Output("http: " + (form == null ? "GET " : "POST ") + url);
			if (target == null) { m_error = "GAME_SERVER is not set"; task = Task.CompletedTask; return; }
			task = Task.Run(async () =>
			{
				try
				{
					HttpResponseMessage r = form == null ? await client.GetAsync(target)
						: await client.PostAsync(target, new FormUrlEncodedContent(form.fields));
					m_bytes = await r.Content.ReadAsByteArrayAsync();
					if (!r.IsSuccessStatusCode) m_error = (int)r.StatusCode + " " + r.ReasonPhrase;
				}
				catch (Exception e) { m_error = e.Message; m_bytes = new byte[0]; }
			});
		}

		/// <summary>Keeps the path and query and puts GAME_SERVER's scheme, host and port in front.</summary>
		static string Redirect(string url)
		{
			string server = Environment.GetEnvironmentVariable("GAME_SERVER");
			if (string.IsNullOrEmpty(server)) return null;
			Uri u = new Uri(url);
			return server.TrimEnd('/') + u.PathAndQuery;
		}

		public string url { get; private set; }
		/// <summary>Waits for the reply (10 s at most) so every frame sees a finished request.</summary>
		public bool isDone { get { task.Wait(TimeSpan.FromSeconds(11)); return task.IsCompleted; } }
		public string error { get { return isDone ? m_error : null; } }
		public byte[] bytes { get { return isDone ? m_bytes ?? new byte[0] : new byte[0]; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }

		/// <summary>Takes a PNG's size; anything else makes the texture 8 x 8, as Unity does.</summary>
		public void LoadImageIntoTexture(Texture2D tex)
		{
			if (m_error != null || !tex.LoadPngSize(bytes)) { tex.width = 8; tex.height = 8; }
		}

		/// <summary>Lets the reply go, as Unity's frees the request's native buffers.</summary>
		public void Dispose() { m_bytes = null; }
	}
}
