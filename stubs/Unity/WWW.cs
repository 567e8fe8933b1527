// Stand-in for Unity's WWW and WWWForm: real HTTP through .NET's HttpClient (which honours the
// standard http_proxy setting) and file:// URLs read from disk. Not Unity.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
	}

	public class WWW
	{
		private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		private readonly Task task;
		private readonly string url;
		private byte[] data = Array.Empty<byte>();
		private string failure;

		public WWW(string url) : this(url, null) { }

		public WWW(string url, WWWForm form)
		{
			this.url = url;
			if (url.StartsWith("file://"))
			{
				try { data = File.ReadAllBytes(url.Substring("file://".Length)); }
				catch (Exception e) { failure = e.Message; }
				task = Task.CompletedTask;
			}
			else task = Fetch(form);
		}

		private async Task Fetch(WWWForm form)
		{
			try
			{
				using HttpResponseMessage response = form == null
					? await client.GetAsync(url)
					: await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
				if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
				data = await response.Content.ReadAsByteArrayAsync();
			}
			catch (Exception e)
			{
				failure = e.Message;
			}
		}

		public bool isDone => task.IsCompleted;
		public float progress => isDone ? 1 : 0;
		public string error => isDone ? failure : null;
		public byte[] bytes => isDone ? data.ToArray() : Array.Empty<byte>();
		public string text => isDone ? Encoding.UTF8.GetString(data) : "";

		public static string EscapeURL(string s) => WebUtility.UrlEncode(s);

		// No decoder: an Ogg Vorbis clip is ready when the data is an Ogg stream, and lasts as long as
		// its bytes take at 128 kbit/s.
		public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType)
		{
			bool ready = audioType != AudioType.OGGVORBIS || (data.Length > 4 && Encoding.ASCII.GetString(data, 0, 4) == "OggS");
			return new AudioClip(Path.GetFileNameWithoutExtension(url), data.Length / 16000f, ready);
		}
	}
}
