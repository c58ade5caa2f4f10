// Stand-in for Unity's UnityWebRequest (UnityEngine.Experimental.Networking): a real HTTP GET in the background;
// isError is set for system errors only (no connection, bad host), and any reply's body is handed on.
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine.Experimental.Networking
{
	public class UnityWebRequest
	{
		static readonly HttpClient client = new HttpClient();

		readonly string url;

		public bool isError { get; private set; }
		public string error { get; private set; }
		public DownloadHandler downloadHandler { get; private set; }

		UnityWebRequest(string url)
		{
			this.url = url;
			downloadHandler = new DownloadHandler();
		}

		public static UnityWebRequest Get(string url)
		{
			return new UnityWebRequest(url);
		}

		public AsyncOperation Send()
		{
			return new UnityWebRequestAsyncOperation(Task.Run(fetch));
		}

		// Lets go of the downloaded body; the connection itself is shared.
		public void Dispose()
		{
			downloadHandler = null;
		}

		async Task fetch()
		{
			try {
				using (var response = await client.GetAsync(url)) {
					downloadHandler.data = await response.Content.ReadAsByteArrayAsync();
				}
			} catch (Exception e) {
				isError = true;
				error = e.Message;
			}
		}
	}

	public class UnityWebRequestAsyncOperation : AsyncOperation
	{
		readonly Task task;

		public UnityWebRequestAsyncOperation(Task task)
		{
			this.task = task;
		}

		public override bool isDone { get { return task.IsCompleted; } }
	}

	public class DownloadHandler
	{
		public byte[] data { get; internal set; }
		public string text { get { return data == null ? null : Encoding.UTF8.GetString(data); } }
	}
}
