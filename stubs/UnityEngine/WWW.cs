// Stand-in for UnityEngine (Unity 4 engine): WWW/WWWForm over real HTTP (HttpClient). A request completes within the frame that
// waits for it (the simulated clock does not run while the request is in flight).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
	}

	public sealed class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		readonly Task task;
		byte[] body = new byte[0];
		string errorText;
		Texture2D textureValue;

		public WWW(string url) { task = Fetch(url, null); }
		public WWW(string url, WWWForm form) { task = Fetch(url, form); }

		async Task Fetch(string url, WWWForm form)
		{
			try
			{
				using (HttpResponseMessage response = form == null
					? await client.GetAsync(url).ConfigureAwait(false)
					: await client.PostAsync(url, new FormUrlEncodedContent(form.fields)).ConfigureAwait(false))
				{
					body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					if (!response.IsSuccessStatusCode) errorText = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e) { errorText = e.InnerException != null ? e.InnerException.Message : e.Message; }
		}

		void Wait() { try { task.Wait(); } catch (AggregateException) { } }

		/// <summary>
		/// Blocks until the request finishes and then always returns true, unlike Unity, where
		/// isDone returns false at once while the download is running.
		/// </summary>
		public bool isDone { get { Wait(); return true; } }
		public string error { get { Wait(); return errorText; } }
		public string text { get { Wait(); return Encoding.UTF8.GetString(body); } }
		/// <summary>
		/// A blank 8x8 texture here; the body is never decoded, unlike Unity.
		/// </summary>
		public Texture2D texture { get { Wait(); return textureValue ?? (textureValue = new Texture2D(8, 8)); } }
		public void Dispose() { }

		public static string EscapeURL(string s) { return EscapeURL(s, Encoding.UTF8); }
		public static string EscapeURL(string s, Encoding e) { return System.Web.HttpUtility.UrlEncode(s, e); }
	}
}
