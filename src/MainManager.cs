/*
 * Keeps one manager alive across scenes, loads the ad table from the server, and fills the
 * information dialog with a row's text chosen by system language. Awake destroys the object of any
 * later copy before it starts a load, so only the first instance fetches. Until the reply arrives,
 * or if it cannot be parsed, GetAdFlag returns null and OpenInformationDialog does nothing.
 */
using UnityEngine;
using ObveZa.MonoBehaviour.WWW.Json;

/// <summary>
/// シーンをまたいで残る管理者 (広告テーブル・言語・お知らせ)
/// </summary>
public class MainManager : MonoBehaviour {
	public class AdList {
		public enum Id {
			EVENT = 1,
			INFO_FLAG_EASY_OR_HARD = 2,
		}
		public class Ad : Cross.AdTable.Status {
			public int percentage;
		}
		public Ad[] list;
	}

	public static MainManager instance { get; private set; }
	public InformationDialog informationDialog;
	private AdList adList;

	void Awake() {
		if(instance != null) {
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
		JsonManager.Create(Cross.Url.LoadAdTable, LoadAdTableSuccess).Start();
	}

	private void LoadAdTableSuccess(JsonOperation jo) {
		adList = jo.GetJson<AdList>();
	}

	/// <summary>
	/// 有効な広告テーブルの行 (なければnull)
	/// </summary>
	public AdList.Ad GetAdFlag(int id) {
		if(adList == null || adList.list == null) return null;
		foreach(AdList.Ad ad in adList.list) {
			// The first row with a matching id and active equal to 1 wins; later duplicates are
			// never reached.
			if(ad.id == id && ad.active == 1) return ad;
		}
		return null;
	}

	public bool GetLanguageIsJapanese(bool flag = true) {
		return Application.systemLanguage == SystemLanguage.Japanese;
	}

	public void OpenInformationDialog(int id) {
		AdList.Ad ad = GetAdFlag(id);
		if(ad == null) return;
		informationDialog.label.text = GetLanguageIsJapanese() ? ad.string01 : ad.string02;
		informationDialog.Open();
	}

	public void OpenInformationDialog(InformationDialog.Type type) {
		OpenInformationDialog((int)type);
	}
}
