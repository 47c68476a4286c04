// Stand-in for Unity's UnityEngine.WWW and WWWForm: a real HTTP request (HttpClient) or file:// read, done when the answer is in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		readonly StringBuilder fields = new StringBuilder();

		public void AddField(string fieldName, string value)
		{
			if (fields.Length > 0) fields.Append('&');
			fields.Append(Uri.EscapeDataString(fieldName)).Append('=').Append(Uri.EscapeDataString(value ?? ""));
		}
	}

	/// <summary>Starts at construction; a coroutine that yields it resumes once isDone.</summary>
	public sealed class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient client = new HttpClient();
		readonly CancellationTokenSource cancel = new CancellationTokenSource();
		volatile bool done;
		byte[] body = new byte[0];
		string failure;
		AssetBundle bundle;
		Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

		public WWW(string url) : this(url, null, null) { }

		/// <summary>A POST of postData (a GET when it is null) with the given request headers.</summary>
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			if (url != null && url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) ReadFile(url);
			else Task.Run(() => Send(url, postData, headers));
		}

		/// <summary>The text made safe for a URL (UTF-8, spaces as '+').</summary>
		public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }

		public string url { get; }
		public bool isDone { get { return done; } }
		public override bool keepWaiting { get { return !done; } }
		public float progress { get { return done ? 1f : 0f; } }

		/// <summary>Null on success, else what went wrong ("404 Not Found", a network message).</summary>
		public string error { get { return done ? failure : null; } }
		public byte[] bytes { get { return done ? body : new byte[0]; } }
		public Dictionary<string, string> responseHeaders { get { return done ? headers : new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase); } }

		/// <summary>A new texture from the downloaded image each time it is read.</summary>
		public Texture2D texture
		{
			get
			{
				Texture2D t = new Texture2D(2, 2);
				if (done) t.LoadImage(body);
				return t;
			}
		}

		/// <summary>The downloaded bundle (a zip file of asset files; the same one each time), or null.</summary>
		public AssetBundle assetBundle
		{
			get
			{
				if (bundle == null && done && failure == null) bundle = AssetBundle.FromBytes(body, url);
				return bundle;
			}
		}

		public void Dispose() { cancel.Cancel(); }

		void ReadFile(string url)
		{
			try { body = File.ReadAllBytes(new Uri(url).LocalPath); }
			catch (Exception e) { failure = "Couldn't open file " + url + ": " + e.Message; }
			done = true;
		}

		async Task Send(string url, byte[] postData, Dictionary<string, string> requestHeaders)
		{
			try
			{
				HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
				if (postData != null)
				{
					request.Content = new ByteArrayContent(postData);
					request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
				}
				if (requestHeaders != null)
				{
					foreach (KeyValuePair<string, string> h in requestHeaders)
					{
						if (h.Key.Equals("Content-Length", StringComparison.OrdinalIgnoreCase)) continue;
						if (request.Content != null && h.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
						{
							request.Content.Headers.Remove(h.Key);
							request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
						}
						else request.Headers.TryAddWithoutValidation(h.Key, h.Value);
					}
				}
				using (HttpResponseMessage response = await client.SendAsync(request, cancel.Token))
				{
					body = await response.Content.ReadAsByteArrayAsync();
					Dictionary<string, string> got = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
					got["STATUS"] = "HTTP/" + response.Version + " " + (int)response.StatusCode + " " + response.ReasonPhrase;
					foreach (KeyValuePair<string, IEnumerable<string>> h in response.Headers) got[h.Key] = string.Join(", ", h.Value);
					foreach (KeyValuePair<string, IEnumerable<string>> h in response.Content.Headers) got[h.Key] = string.Join(", ", h.Value);
					headers = got;
					if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				failure = e is OperationCanceledException ? "Request aborted" : e.Message;
			}
			done = true;
		}
	}
}
