/*
 * Extends the tweet button with language-aware text and a reward. The label and tweet text switch
 * between Japanese and English, and if the Twitter app is missing an error window opens instead of
 * tweeting. TweetResult reports the tweet with type to TwitterService, and a returned count from 1
 * to limit grants one chancePoint.
 */
using UnityEngine;
using Cross;
using Cross.Android;
using ObveZa.MonoBehaviour.WWW.Json;

public class TweetButtonCustom : TweetButton
{
    [SerializeField]
    private int limit;
    [SerializeField]
    private int type;
    public UILabel buttonLabel;
    public MessageWindow errorWindow;
    public UILabel errorLabel;
    [SerializeField]
    private string textEn = 
        "Enjoy Cat Life!!\nhttp://apps.example/UK/S/sawta\n\n#catlife_game";

	void Update()
	{
        if(Application.isPlaying != true)
        {
            return;
        }

		buttonLabel.text = MainManager.instance.GetLanguageIsJapanese(false) 
            ? "つぶやく" : "Tweet";
	}

	void OnClick ()
	{
        if(Application.isPlaying != true)
        {
            return;
        }

		if(TwitterManager.IsExistApplication != true)
		{
			errorLabel.text = 
				MainManager.instance.GetLanguageIsJapanese(false) ? "インストールしてないよ！" : "Not installed!";
			errorWindow.openFlag = true;
			return;
		}

		// The inspector text is swapped for textEn only around base.OnClick and then restored, so
		// the Japanese text is still there on the next click.
		string textJa = this.text;
		if(!MainManager.instance.GetLanguageIsJapanese(false))
		{
			this.text = this.textEn;
		}
		base.OnClick ();
		this.text = textJa;
	}

	private void TweetResult(string result)
	{
		TwitterService.Tweet (Global.deviceId, type, TweetSuccess, null, null);
	}

	private void TweetSuccess(JsonOperation jo)
	{
		if(jo == null)
		{
			return;
		}

		UtilityJsonObject json = jo.GetJson<UtilityJsonObject>();
		if(json == null)
		{
			return;
		}

		// With limit 3, counts 1, 2 and 3 give a reward, while 0 or 4 give none.
		if(json.count <= limit && json.count >= 1)
		{
			PresentIncentive();
		}
	}

	/// <summary>
	/// 報酬配布するよ
	/// </summary>
	private void PresentIncentive()
	{
		switch(type)
		{
		case 0:
			SaveData.instance.data.chancePoint++;
			SaveData.instance.Save();
			break;
		}
	}
}
