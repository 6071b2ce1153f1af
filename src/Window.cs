/*
 * Visibility is the object's own active flag, so closing disables the object and all its children;
 * Init does the same as Close.
 */
using UnityEngine;

/// <summary>
/// ウィンドウ (openFlagで表示・非表示)
/// </summary>
public class Window : MonoBehaviour {
	public bool openFlag {
		get { return gameObject.activeSelf; }
		set { gameObject.SetActive(value); }
	}
	public void Init() { openFlag = false; }
	public void Open() { openFlag = true; }
	public void Close() { openFlag = false; }
}
