using UnityEngine;

/// <summary>
/// A static mode, Normal until changed, which persists across scene loads.
/// </summary>
public class WorldManager : MonoBehaviour {
	public enum Mode {
		Normal,
		Event1,
	}
	public static Mode worldMode = Mode.Normal;
}
