/*
 * A null target falls back to this object, and SendMessage reaches every component on that object.
 */
using UnityEngine;

/// <summary>
/// タップでtargetにfunctionNameを送るボタン
/// </summary>
public class TouchMessage : MonoBehaviour {
	public GameObject target;
	public string functionName;

	void OnClick() {
		(target != null ? target : gameObject).SendMessage(functionName);
	}
}
