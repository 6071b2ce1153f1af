using UnityEngine;

/// <summary>
/// Holds the current score; in the game scene one instance is shared by GameManager and
/// ResultWindow.
/// </summary>
public class Score : MonoBehaviour {
	public int currentValue;
}
