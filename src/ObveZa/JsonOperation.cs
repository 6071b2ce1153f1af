/*
 * Posts a form built from name and value pairs to a URL and checks once per frame until it is
 * done. It then calls success or failure, and finally after either, skipping any handler that is
 * null. Start has to run first, because www exists only once Send has begun.
 */
using System;
using System.Collections;
using Newtonsoft.Json;

namespace ObveZa.MonoBehaviour.WWW.Json {
	/// <summary>
	/// JSON通信 (フォームをPOSTし、成功・失敗・最後に呼び出す)
	/// </summary>
	public class JsonOperation {
		private readonly string url;
		private readonly string[] nameValues;
		private readonly Action<JsonOperation> success;
		private readonly Action<JsonOperation> failure;
		private readonly Action<JsonOperation> @finally;
		private UnityEngine.WWW www;

		public JsonOperation(string url, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally, string[] nameValues) {
			this.url		= url;
			this.success	= success;
			this.failure	= failure;
			this.@finally	= @finally;
			this.nameValues	= nameValues;
		}

		public void Start() {
			JsonManager.Instance.StartCoroutine(Send());
		}

		private IEnumerator Send() {
			UnityEngine.WWWForm form = new UnityEngine.WWWForm();
			// Pairs are read two at a time, so an odd trailing name is dropped; for example, five
			// values give two fields.
			for(int i = 0; i + 1 < nameValues.Length; i += 2) {
				form.AddField(nameValues[i], nameValues[i + 1]);
			}
			www = new UnityEngine.WWW(url, form);
			while(!www.isDone) {
				yield return null;
			}
			// Any non-empty error counts as failure; otherwise success is called whatever the body
			// holds.
			if(string.IsNullOrEmpty(www.error)) {
				if(success != null) success(this);
			} else if(failure != null) {
				failure(this);
			}
			if(@finally != null) @finally(this);
		}

		/// <summary>
		/// 受信したJSONを変換する (その形でなければnull)
		/// </summary>
		public T GetJson<T>() where T : class {
			// If www is not made yet, the NullReferenceException is caught here as well, so the
			// result is null just as for text that does not fit T.
			try {
				return JsonConvert.DeserializeObject<T>(www.text);
			} catch(Exception) {
				return null;
			}
		}
	}
}
