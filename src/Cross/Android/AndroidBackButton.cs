/*
 * Base for handlers of the Escape key, which Unity reports for the Android back button. On Android
 * only, a press runs Execute and then ignores further presses for Span seconds.
 */
using UnityEngine;

namespace Cross.Android {
	/// <summary>
	/// Android back button.
	/// </summary>
	public abstract class AndroidBackButton : MonoBehaviour {
	//------- const ----------
		public const float	Span = 1f;					// ダブルタップ防止用の時間
	//------- private ----------
		private	float		span;						// ダブルタップ防止用のタイマー
	//------- override ----------
		protected abstract void Execute();				// Escキーの補助関数
	//------- message ----------
		protected void OnApplicationPause(bool pause) {
			if(pause) return;
			// Resuming clears the timer, so a press right after returning is not ignored.
			span = 0;
		}
		protected void LateUpdate() {
			if(Application.platform != RuntimePlatform.Android) {
				return;
			}
			// Escキーの処理
			if(0<span) {
				span -= Time.deltaTime;
			}
			if(span<=0) {
				if(Input.GetKeyDown(KeyCode.Escape)) {
					span = Span;
					Execute();
				}
			}
		}
	}
}
