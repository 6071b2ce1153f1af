/*
 * Calls the Android Twitter plugin. IsExistApplication asks the plugin again on every read, and
 * Tweet passes the text together with the name of the object that gets the reply.
 */
namespace Cross.Android {
	public class TwitterManager : AndroidBase<TwitterManager> {
		protected override string ClassName { get { return "cross.android.twitter.TwitterPlugin"; } }

		public static bool IsExistApplication { get { return CallStatic<bool>("isExistApplication"); } }

		// 結果はTweetResultでgameObjectNameに返ってくる
		public static void Tweet(string text, string gameObjectName) {
			CallStatic("tweet", text, gameObjectName);
		}
	}
}
