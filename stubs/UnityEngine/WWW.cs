// Stand-in for the UnityEngine WWW class: a real HTTP GET on a background task; without network it ends with an error.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		readonly Task<byte[]> task;
		public string url { get; }

		public WWW(string url)
		{
			this.url = url;
			task = Task.Run(() => http.GetByteArrayAsync(url));
		}

		public bool isDone => task.IsCompleted;
		public float progress => isDone ? 1 : 0;
		public string error => !isDone ? null : task.IsFaulted ? task.Exception.InnerException.Message : task.IsCanceled ? "Request timeout" : null;
		public byte[] bytes => isDone && error == null ? task.Result : new byte[0];
		public string text => System.Text.Encoding.UTF8.GetString(bytes);
		public void Dispose() { }
	}
}
