using UnityEngine;

/// <summary>
/// Holds a public stop flag and nothing else.
/// </summary>
public class TimeGauge : MonoBehaviour {
	public bool stop;
}
