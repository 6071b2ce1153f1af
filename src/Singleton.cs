using UnityEngine;

/// <summary>
/// Instance is overwritten on every Awake, so with several copies the last one to wake wins.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {
	public static T Instance { get; protected set; }

	protected virtual void Awake() {
		Instance = this as T;
	}
}
