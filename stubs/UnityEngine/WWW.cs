// Stands in for UnityEngine's WWW and WWWForm: real HTTP over one shared HttpClient, which honours
// http_proxy. Replies are handed over at the start of a frame (Engine.Frame waits for them).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		/// <summary>
		/// Requests here give up after 10 seconds. Unity's WWW sets no timeout of its own.
		/// </summary>
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		internal static readonly List<WWW> inFlight = new List<WWW>();
		Task<(byte[], string)> task;

		public bool isDone { get; private set; }
		public byte[] bytes { get; private set; }
		public string error { get; private set; }
		public string text => bytes == null ? "" : Encoding.UTF8.GetString(bytes);

		public WWW(string url) { if (url != null) InitWWW(url, null, null); }
		public WWW(string url, WWWForm form) { InitWWW(url, form.data, new[] { "Content-Type=application/x-www-form-urlencoded" }); }

		public void InitWWW(string url, byte[] postData, string[] iHeaders)
		{
			isDone = false;
			bytes = null;
			error = null;
			var req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
			if (postData != null) req.Content = new ByteArrayContent(postData);
			foreach (var h in iHeaders ?? new string[0])
			{
				int i = h.IndexOf('=');
				string name = h.Substring(0, i), value = h.Substring(i + 1);
				if (req.Content != null && name.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) req.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(value);
				else req.Headers.TryAddWithoutValidation(name, value);
			}
			task = Send(req);
			if (!inFlight.Contains(this)) inFlight.Add(this);
		}

		static async Task<(byte[], string)> Send(HttpRequestMessage req)
		{
			try
			{
				using var r = await client.SendAsync(req).ConfigureAwait(false);
				var b = await r.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
				return (b, r.IsSuccessStatusCode ? null : (int)r.StatusCode + " " + r.ReasonPhrase);
			}
			catch (Exception e) { return (null, e.Message); }
		}

		internal static void Settle()
		{
			if (inFlight.Count == 0) return;
			Task.WaitAll(inFlight.Select(w => (Task)w.task).ToArray(), TimeSpan.FromSeconds(12));
			foreach (var w in inFlight.ToArray())
				if (w.task.IsCompleted) { (w.bytes, w.error) = w.task.Result; w.isDone = true; inFlight.Remove(w); }
		}
	}

	public class WWWForm
	{
		readonly StringBuilder sb = new StringBuilder();
		public void AddField(string fieldName, string value) =>
			sb.Append(sb.Length > 0 ? "&" : "").Append(WebUtility.UrlEncode(fieldName)).Append('=').Append(WebUtility.UrlEncode(value));
		public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
		public byte[] data => Encoding.UTF8.GetBytes(sb.ToString());
	}
}
