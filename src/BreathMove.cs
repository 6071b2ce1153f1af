/*
 * Pulses an object's scale around the scale it had at Start. With range 0.1 the scale swings
 * between 0.9 and 1.1 times that size, one cycle every 2π/speed seconds.
 */
using UnityEngine;

/// <summary>
/// 拡大縮小を繰り返す
/// </summary>
public class BreathMove : MonoBehaviour {
	public float speed = 3f;
	public float range = 0.1f;
	private Vector3 baseScale;
	private float time;

	void Start() {
		baseScale = transform.localScale;
	}

	void Update() {
		time += Time.deltaTime;
		transform.localScale = baseScale * (1f + range * (float)System.Math.Sin(time * speed));
	}
}
