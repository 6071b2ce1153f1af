/*
 * Records each block clear: it counts combos, keeps the count and score of the latest clear, then
 * calls every registered callback. Init resets the counters and lifts stopFlag. For example,
 * Release(3) sets releaseTotal to 3 and releaseScore to 30. The callbacks run over a copy of the
 * list, so one may add or remove callbacks during the loop.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ブロック管理
/// </summary>
public class BlockManager : MonoBehaviour {
	public const int blockScore = 10;				// ブロック一つの点数
	public bool stopFlag;
	public List<System.Action> blockReleaseFuncs = new List<System.Action>();
	public int releaseScore;
	public int comboCount;
	public int releaseTotal;

	public void Init() {
		stopFlag = false;
		releaseScore = 0;
		comboCount = 0;
		releaseTotal = 0;
	}

	/// <summary>
	/// ブロックを消した (揃ったブロックの数)
	/// </summary>
	public void Release(int count) {
		if(stopFlag) return;
		comboCount++;
		releaseTotal = count;
		releaseScore = count * blockScore;
		foreach(System.Action func in blockReleaseFuncs.ToArray()) {
			func();
		}
	}
}
