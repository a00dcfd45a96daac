// Stand-in for the engine's web requests: real HTTP through HttpClient, GET or form POST.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
	}

	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		readonly Task task;
		string body, failure;
		public string url { get; }

		public WWW(string url) : this(url, (WWWForm)null) { }
		public WWW(string url, WWWForm form)
		{
			this.url = url;
			task = Run(form);
		}
		async Task Run(WWWForm form)
		{
			try
			{
				using var response = form == null ? await client.GetAsync(url) : await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
				body = await response.Content.ReadAsStringAsync();
				if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e) { failure = e.Message; body = ""; }
		}
		public bool isDone => task.IsCompleted;
		public override bool keepWaiting => !isDone;
		public string text { get { task.Wait(); return body; } }
		public string error { get { task.Wait(); return failure; } }
		/// <summary>
		/// Empty here, so the request runs on, unlike Unity, where Dispose aborts a request in
		/// progress.
		/// </summary>
		public void Dispose() { }
	}
}
