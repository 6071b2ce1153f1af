/*
 * Loads the player's save as JSON from PlayerPrefs on first access and writes the whole of it back
 * on Save. Changes made to instance.data stay in memory only until Save is called.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

/// <summary>
/// セーブデータ (PlayerPrefsに保存)
/// </summary>
public class SaveData {
	private const string Key = "SaveData";
	private static SaveData saveData;

	public static SaveData instance {
		get {
			if(saveData == null) {
				saveData = new SaveData();
				string json = PlayerPrefs.GetString(Key, string.Empty);
				// A missing or empty entry gives fresh Data, whose user_id is taken from
				// Global.deviceId.
				saveData.data = string.IsNullOrEmpty(json) ? new Data() : JsonConvert.DeserializeObject<Data>(json);
			}
			return saveData;
		}
	}

	public Data data;

	[Serializable]
	public class Data {
		public int diamondPoint;
		public int continuePoint;
		public int chancePoint;
		public int playLockStage;
		public List<int> stageStars = new List<int>();
		public int totalLoginDay;
		public int continueLoginTotal;
		public int totalLoginDayCat;
		public int continueLoginTotalCat;
		public int hammerPoint;
		public int rainbowPoint;
		public int lifeLimitPoint;
		public int stageUnlockPoint;
		/// <summary>
		/// The device id is taken when Data is built, and Newtonsoft then overwrites it with a
		/// stored user_id when the JSON has one.
		/// </summary>
		public string user_id = Global.deviceId;
	}

	public void Save() {
		PlayerPrefs.SetString(Key, JsonConvert.SerializeObject(data));
		PlayerPrefs.Save();
	}
}
