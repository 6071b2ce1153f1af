/*
 * Keeps the first instance and destroys the object of any later copy before it can replace
 * Instance. Subclasses that override Awake must call this one first.
 */
using UnityEngine;

/// <summary>
/// 最初の一つだけを残し、シーンをまたいで残す
/// </summary>
public class SingletonDontDestroy<T> : Singleton<T> where T : MonoBehaviour {
	protected override void Awake() {
		if(Instance != null && Instance != this) {
			Destroy(gameObject);
			return;
		}
		base.Awake();
		DontDestroyOnLoad(gameObject);
	}
}
