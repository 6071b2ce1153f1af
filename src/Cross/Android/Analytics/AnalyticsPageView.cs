using UnityEngine;

namespace Cross.Android.Analytics {
	/// <summary>
	/// Analytics page view.
	/// </summary>
	public class AnalyticsPageView : MonoBehaviour {
		public string page = "Title";
		/// <summary>
		/// Runs on every enable, so re-enabling the object sends another view.
		/// </summary>
		void OnEnable() {
			AnalyticsManager.SendScreenView(page);
		}
	}
}
