/*
 * Posts a device's tweet of a given type to the server, starts the request, and returns the
 * operation so the caller can read its reply. UtilityJsonObject is a reply shape holding one
 * count.
 */
using System;
using ObveZa.MonoBehaviour.WWW.Json;

namespace Cross {
	public static class TwitterService {
		public static JsonOperation Tweet(string deviceId, int type, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> @finally) {
			JsonOperation op = JsonManager.Create(Url.Tweet, success, failure, @finally, "device_id", deviceId, "type", type.ToString());
			op.Start();
			return op;
		}
	}

	public class UtilityJsonObject {
		public int count;
	}
}
