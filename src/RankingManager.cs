/*
 * Holds one static flag, shared by all code, which stays set across scene loads.
 */
using UnityEngine;

public class RankingManager : MonoBehaviour {
	public static bool stageSelectToRankingFlag;
}
