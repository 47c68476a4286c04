// Stand-in for Prime31's P31RestKit: plain HTTP requests over HttpClient, the answer handed back on the engine's frame.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Prime31;

namespace P31RestKit
{
	public enum HTTPVerb { GET, POST, PUT, DELETE }

	public class RestClient
	{
		static readonly HttpClient http = new HttpClient();

		public string baseUrl = "";
		public readonly Dictionary<string, string> headers = new Dictionary<string, string>();

		/// <summary>Sends parameters (query string for GET/DELETE, form body otherwise) to baseUrl + path; onComplete gets (error or null, response text) on a later frame.</summary>
		public void send(string path, HTTPVerb verb, Dictionary<string, string> parameters, Action<string, string> onComplete)
		{
			string url = baseUrl + path;
			HttpRequestMessage request;
			if (verb == HTTPVerb.GET || verb == HTTPVerb.DELETE)
			{
				if (parameters != null && parameters.Count > 0)
					url += (url.Contains("?") ? "&" : "?") + new FormUrlEncodedContent(parameters).ReadAsStringAsync().Result;
				request = new HttpRequestMessage(new HttpMethod(verb.ToString()), url);
			}
			else
			{
				request = new HttpRequestMessage(new HttpMethod(verb.ToString()), url);
				request.Content = new FormUrlEncodedContent(parameters ?? new Dictionary<string, string>());
			}
			foreach (KeyValuePair<string, string> h in headers) request.Headers.TryAddWithoutValidation(h.Key, h.Value);
			Task<string[]> task = Send(request);
			P31Dispatcher.When(() => task.IsCompleted, () =>
			{
				if (onComplete != null) onComplete(task.Result[0], task.Result[1]);
			});
		}

		static async Task<string[]> Send(HttpRequestMessage request)
		{
			try
			{
				using (HttpResponseMessage response = await http.SendAsync(request).ConfigureAwait(false))
				{
					string body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
					return new[] { response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase, body };
				}
			}
			catch (Exception e)
			{
				return new[] { e.Message, null };
			}
		}
	}
}
