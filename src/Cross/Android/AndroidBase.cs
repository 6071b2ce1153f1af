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
				if((Object)Instance == null) return null;
				return ((AndroidBase<T>)Instance).ajo;
			}
		}
		protected static bool ExistAndroidJavaObject {
			get {
				if((Object)Instance == null) return false;
				if(((AndroidBase<T>)Instance).ajo == null) {
					try {
						((AndroidBase<T>)Instance).ajo = new AndroidJavaObject(AndroidBase<T>.Instance.ClassName);
					} catch {
						return false;
					}
				}
				return(((AndroidBase<T>)Instance).ajo == null) == false;
			}
		}
		private static AndroidJavaObject AJC {
			get {
				if((Object)Instance == null) return null;
				return ((AndroidBase<T>)Instance).ajc;
			}
		}
		protected static bool ExistAndroidJavaClass {
			get {
				if((Object)Instance == null) return false;
				if(((AndroidBase<T>)Instance).ajc == null) {
					try {
						((AndroidBase<T>)Instance).ajc = new AndroidJavaClass(AndroidBase<T>.Instance.ClassName);
					} catch {
						return false;
					}
				}
				return(((AndroidBase<T>)Instance).ajc == null) == false;
			}
		}
	//------- static ----------
		protected static void Call(string methodName, params object[] args) {
			if(ExistAndroidJavaObject == false) return;
			try {
				AndroidBase<T>.AJO.Call(methodName, args);
			} catch{}
		}
		protected static U Call<U>(string methodName, params object[] args) {
			if(ExistAndroidJavaObject == false) return default(U);
			try {
				return AndroidBase<T>.AJO.Call<U>(methodName, args);
			} catch {
				return default(U);
			}
		}
		protected static void CallStatic(string methodName, params object[] args) {
			if(ExistAndroidJavaClass == false) return;
			try {
				AndroidBase<T>.AJC.CallStatic(methodName, args);
			} catch{}
		}
		protected static U CallStatic<U>(string methodName, params object[] args) {
			if(ExistAndroidJavaClass == false) return default(U);
			try {
				return AndroidBase<T>.AJC.CallStatic<U>(methodName, args);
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
