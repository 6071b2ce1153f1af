/*
 * Base for Android buttons that run Execute when their configured key is pressed or after
 * ForceExecute was called. After running, they ignore further triggers for Span seconds.
 */
using UnityEngine;

namespace Cross.Android {
	/// <summary>
	/// Android button.
	/// </summary>
	public abstract class AndroidButton : MonoBehaviour {
	//------- const ----------
		public const float	Span = 1f;					// ダブルタップ防止用の時間
	//------- SerializeField ----------
		[SerializeField]
		private KeyCode		keyCode;					// 実行するキーコード
	//------- private ----------
		private float		span;						// ダブルタップ防止用のタイマー
		/// <summary>
		/// Set by ForceExecute and cleared when the next trigger runs. A call made while the timer
		/// is still running stays pending until the timer runs out.
		/// </summary>
		private bool		execute;					// trueで強制実行
	//------- protected ----------
		protected KeyCode	KeyCode						{ get { return keyCode;}set{ keyCode = value;}}
	//------- override ----------
		protected abstract void Execute();				// 実行する内容
	//------- function ----------
		public void ForceExecute() { execute = true; }
	//------- message ----------
		protected virtual void OnApplicationPause(bool pause) {
			if(pause) return;
			span = 0;
		}
		protected virtual void LateUpdate() {
			if(Application.platform != RuntimePlatform.Android) {
				return;
			}
			if(0<span) span -= Time.deltaTime;
			if(span<=0) {
				if(execute || Input.GetKeyDown(KeyCode)) {
					execute = false;
					span = Span;
					Execute();
				}
			}
		}
	}
}
