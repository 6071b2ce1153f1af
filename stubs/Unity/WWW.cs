// Stand-in for the Unity engine's WWW, WWWForm and Android Java bridge.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine {
	public class WWWForm {
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
	}

	/// <summary>Posts the form in the background, only through the proxy that http_proxy names.</summary>
	public class WWW {
		private volatile bool done;
		public bool isDone { get { return done; } }
		public string text { get; private set; }
		public string error { get; private set; }

		public WWW(string url, WWWForm form) {
			string proxy = Environment.GetEnvironmentVariable("http_proxy");
			// Without a proxy the request fails at once, already done with an error, where Unity's
			// WWW would contact the URL directly.
			if(string.IsNullOrEmpty(proxy)) {
				error = "no http_proxy set: " + url + " is not contacted";
				done = true;
				return;
			}
			Task.Run(async () => {
				try {
					using(var client = new HttpClient(new HttpClientHandler { Proxy = new WebProxy(proxy), UseProxy = true })) {
						HttpResponseMessage response = await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
						text = await response.Content.ReadAsStringAsync();
						if(!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				} catch(Exception e) {
					error = e.Message;
				}
				done = true;
			});
		}
	}

	/// <summary>There is no Java here: each call logs one line and returns default.</summary>
	public class AndroidJavaObject {
		private readonly string className;
		public AndroidJavaObject(string className, params object[] args) { this.className = className; }
		public void Call(string methodName, params object[] args) { Call<object>(methodName, args); }
		public T Call<T>(string methodName, params object[] args) {
			Debug.Log("Java " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
			return default(T);
		}
		public void CallStatic(string methodName, params object[] args) { Call<object>(methodName, args); }
		public T CallStatic<T>(string methodName, params object[] args) { return Call<T>(methodName, args); }
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) : base(className) {}
	}
}
