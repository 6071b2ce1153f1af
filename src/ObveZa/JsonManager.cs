/*
 * Builds JSON operations and supplies the object that runs their coroutines. The shorter Create
 * overloads pass null for the handlers they omit, so those outcomes simply call nothing.
 */
using System;

namespace ObveZa.MonoBehaviour.WWW.Json {
	/// <summary>
	/// JSON通信の作成 (通信はシーンをまたいで残るこのオブジェクトで行う)
	/// </summary>
	public class JsonManager : UnityEngine.MonoBehaviour {
		private static JsonManager instance;

		public static JsonOperation Create(string url, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally, params string[] nameValues) {
			return new JsonOperation(url, success, failure, @finally, nameValues);
		}
		public static JsonOperation Create(string url, Action<JsonOperation> success, params string[] nameValues) {
			return Create(url, success, null, null, nameValues);
		}
		public static JsonOperation Create(string url, params string[] nameValues) {
			return Create(url, null, null, null, nameValues);
		}

		internal static JsonManager Instance {
			get {
				// Made on first use, so no scene has to contain it. Unity's == treats a destroyed
				// object as null, so a destroyed manager is replaced on the next call.
				if(instance == null) {
					UnityEngine.GameObject go = new UnityEngine.GameObject("JsonManager");
					DontDestroyOnLoad(go);
					instance = go.AddComponent<JsonManager>();
				}
				return instance;
			}
		}
	}
}
