/*
 * On click, asks TwitterManager to tweet text and names this object for the reply.
 */
using UnityEngine;

namespace Cross.Android {
	public class TweetButton : MonoBehaviour {
		public string text;

		protected void OnClick() {
			TwitterManager.Tweet(text, name);
		}
	}
}
