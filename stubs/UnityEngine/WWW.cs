// Stand-in for the UnityEngine WWW class: a real HTTP GET on a background task; without network it ends with an error.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		readonly Task<string> task;

		public WWW(string url) { task = Task.Run(() => http.GetStringAsync(url)); }

		public bool isDone => task.IsCompleted;
		public string error => !isDone || task.Status == TaskStatus.RanToCompletion ? null : task.IsFaulted ? task.Exception.InnerException.Message : "Request timeout";
		public string text => isDone && error == null ? task.Result : "";
	}
}
