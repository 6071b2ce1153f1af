/*
 * Reads the device's unique id and the current region's two-letter country code again on every
 * access.
 */
using System.Globalization;
using UnityEngine;

/// <summary>
/// 端末の情報
/// </summary>
public static class Global {
	public static string deviceId { get { return SystemInfo.deviceUniqueIdentifier; } }
	public static string country { get { return RegionInfo.CurrentRegion.TwoLetterISORegionName; } }
}
