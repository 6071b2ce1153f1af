/*
 * Shows the given value as text in its label.
 */
using UnityEngine;

public class Effect : MonoBehaviour {
	public UILabel label;

	public void TweenEffect(int value) {
		label.text = value.ToString();
	}
}
