/*
 * Gives Android plugin wrappers static helpers for calling Java methods on the class named by
 * ClassName, either on an instance made with its no-argument constructor or as static calls. The
 * Java object and class are created lazily on first use and cached in the singleton instance.
 * Every call swallows exceptions, so a missing class or failed call does nothing or gives
 * default(U).
 */
using UnityEngine;

// プラグインの作成 - UnityAndroid
namespace Cross.Android {
	public abstract class AndroidBase<T> : Singleton<T> where T : AndroidBase<T> {
	//------- const ----------
		protected const string		Split = "_";
	//------- override ----------
		protected abstract string	ClassName			{ get; }	// クラス名
	//------- private ----------
		private AndroidJavaObject	ajo;
		private AndroidJavaClass	ajc;
	//------- property ----------
		private static AndroidJavaObject AJO {
			get {
				if(Instance == null) return null;
				return Instance.ajo;
			}
		}
		protected static bool ExistAndroidJavaObject {
			get {
				if(Instance == null) return false;
				// A failed construction leaves ajo null, so the next access tries again.
				if(Instance.ajo == null) {
					try {
						Instance.ajo = new AndroidJavaObject(Instance.ClassName);
					} catch {
						return false;
					}
				}
				return Instance.ajo != null;
			}
		}
		private static AndroidJavaObject AJC {
			get {
				if(Instance == null) return null;
				return Instance.ajc;
			}
		}
		protected static bool ExistAndroidJavaClass {
			get {
				if(Instance == null) return false;
				if(Instance.ajc == null) {
					try {
						Instance.ajc = new AndroidJavaClass(Instance.ClassName);
					} catch {
						return false;
					}
				}
				return Instance.ajc != null;
			}
		}
	//------- static ----------
		protected static void Call(string methodName, params object[] args) {
			// Returns without calling when there is no instance or the Java object cannot be made.
			if(ExistAndroidJavaObject == false) return;
			try {
				AJO.Call(methodName, args);
			} catch{}
		}
		protected static U Call<U>(string methodName, params object[] args) {
			// Returns default(U) when the object is unavailable, for example 0 for int or null for
			// string.
			if(ExistAndroidJavaObject == false) return default(U);
			try {
				return AJO.Call<U>(methodName, args);
			} catch {
				return default(U);
			}
		}
		protected static void CallStatic(string methodName, params object[] args) {
			if(ExistAndroidJavaClass == false) return;
			try {
				AJC.CallStatic(methodName, args);
			} catch{}
		}
		protected static U CallStatic<U>(string methodName, params object[] args) {
			if(ExistAndroidJavaClass == false) return default(U);
			try {
				return AJC.CallStatic<U>(methodName, args);
			} catch {
				return default(U);
			}
		}
		protected static bool Skip {
			get {
				return false;
			}
		}
	}
}
