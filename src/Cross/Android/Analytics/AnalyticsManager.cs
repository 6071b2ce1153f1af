/*
 * Sends analytics events and screen views to the Android plugin class named in ClassName, through
 * CallStatic from AndroidBase.
 */
namespace Cross.Android.Analytics {
	public class AnalyticsManager : AndroidBase<AnalyticsManager> {
		protected override string ClassName { get { return "cross.android.analytics.AnalyticsPlugin"; } }

		public static void SendEvent(string category, string action, string label) {
			CallStatic("sendEvent", category, action, label);
		}
		public static void SendScreenView(string page) {
			CallStatic("sendScreenView", page);
		}
	}
}
