// Stand-in for UnityEngine.WWW (a real HTTP GET through HttpClient).
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>
	/// Downloads the URL in the background; isDone turns true when the answer (or a failure) is in.
	/// A coroutine can yield it to wait.
	/// </summary>
	public sealed class WWW : IDisposable
	{
		#region Fields
		private static readonly HttpClient client = new HttpClient();
		private readonly Task download;
		private byte[] body;
		private string failure;
		#endregion

		/// <summary>Starts a GET of the URL.</summary>
		public WWW(string url)
		{
			this.url = url;
			download = Task.Run(() => Get(url));
		}

		#region Properties
		/// <summary>The requested URL.</summary>
		public string url { get; private set; }

		/// <summary>Whether the download has finished (or failed).</summary>
		public bool isDone { get { return download.IsCompleted; } }

		/// <summary>Null on success; the failure ("404 Not Found", a network message) otherwise.</summary>
		public string error { get { return isDone ? failure : null; } }

		/// <summary>The body as UTF-8 text ("" until done).</summary>
		public string text { get { return isDone && body != null ? Encoding.UTF8.GetString(body) : ""; } }

		#endregion

		#region Methods
		private async Task Get(string address)
		{
			try
			{
				using (HttpResponseMessage response = await client.GetAsync(address).ConfigureAwait(false))
				{
					body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					if (!response.IsSuccessStatusCode)
						failure = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				failure = e.Message;
			}
		}

		public void Dispose()
		{
		}
		#endregion
	}
}
