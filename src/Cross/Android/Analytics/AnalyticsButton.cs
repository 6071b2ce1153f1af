/*
 * On OnClick, sends one analytics event from the configured category, action and label.
 */
using UnityEngine;

namespace Cross.Android.Analytics {
	public class AnalyticsButton : MonoBehaviour {
		public string category	= "Title";
		public string action	= "Click";
		public string label		= "Title_Play";
		void OnClick() {
			AnalyticsManager.SendEvent(	category, action, label);
		}
	}
}
