/*
 * Runs the daily login bonus popup: it asks the server whether a bonus is due, counts login days
 * in SaveData, lays out a grid of day cells cloned from bonusBase, grants today's item, and fades
 * in the logo before opening the window. Two variants share the code. The regular one queries the
 * server, while the cat variant (catBonusFlag) skips the request and shows only after a regular
 * bonus was granted, reusing the static isBonus and continueFlag left by that run. Open starts the
 * logo fade in Update, and ResultFadeFinish opens the window once alpha reaches 1.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ObveZa.MonoBehaviour.WWW.Json;

public class LoginBonus : MonoBehaviour {
  public enum Items {
    None,
    Heart,
    Continue,
    Diamond1,
    Diamond2,
  }

  [Serializable]
  public class LoginBonusFlag {
    public int  bonus_flg;
    public int  is_renzoku;
    public bool eof;
  }

  public GameObject	loginBonusPanel;
  public UISprite		loginBonusLogo;
  public bool			loginBonusLogoFade = false;
  public Window window;
  public GameObject dispFilter;
  public GameObject bonusParticle;
  public bool catBonusFlag = false;
  public UILabel totalLabel;
  public UILabel continueLabel;
  public UILabel itemLabel;
  private const string totalText1Jp = "通算ログイン";
  private const string totalText2Jp = "日目";
  private const string totalText1En = "Day ";
  private const string totalText2En = " total login.";
  private const string continueText1Jp = "連続ログイン";
  private const string continueText2Jp = "日目";
  private const string continueText1En = "Day ";
  private const string continueText2En = " consecutive login.";
  private Vector3 englishScale = new Vector3(22.0f, 26.0f, 1.0f);
  /// <summary>
  /// Sprite names are indexed by the Items value, so their order must match the enum; None maps to
  /// no sprite.
  /// </summary>
  List<string> spriteItemNames = new List<string>() {
    string.Empty,
    "life",
    "continue",
    "diamond_1",
    "diamond_2",
  };

  public List<Items> items;
  /// <summary>
  /// Icon scales, also indexed by the Items value, need an entry for each item used.
  /// </summary>
  public List<Vector2> spriteScls;
  List<LoginBonusBase> bonusList = new List<LoginBonusBase> ();
  LoginBonusFlag loginBonusFlag;
  /// <summary>
  /// Static so the server's consecutive-login flag survives for a later cat-variant instance, which
  /// makes no request.
  /// </summary>
  static int continueFlag = 0;

  public LoginBonusBase bonusBase;
  public Vector3 offsetPos = Vector3.zero;
  public int bonusTotalY;
  public int continueDay = 0;
  public int totalDay = 0;
  private Vector3 pos = Vector3.zero;
  private bool particleFlag;

  /// <summary>
  /// Set when the regular bonus is granted and cleared when the cat variant consumes it, so the cat
  /// bonus shows at most once per regular one.
  /// </summary>
  public static bool isBonus = false;


  // Use this for initialization
  void Start () {
    InitOpenAnimation ();
  }
  
  // Update is called once per frame
  void Update () {
    UpdateOpenAnimation ();
  }

  //ボーナス系の初期化
  public void InitOpenAnimation () {
		if(loginBonusPanel.activeSelf) 
		{
			loginBonusPanel.SetActive(false);
			dispFilter.gameObject.SetActive(false);
		}

    if (catBonusFlag) {
      loginBonusLogo.spriteName = "cat_bonus_tx";
    }
    
    loginBonusLogo.alpha = 0.0f;
    loginBonusLogoFade   = false;

    window.Init ();

    if (!catBonusFlag) {
      JsonManager.Create ("http://203.0.113.10:8080/pandajewelsweb/rest/user/checkUtil", LoginBonusFlagSuccess, LoginBonusFlaggFailure, null, "device_id", Global.deviceId, "country_code", Global.country.ToLower()).Start ();
    } else {
      LoginBonusFlagSuccess (null);
    }
  }

  void UpdateOpenAnimation () {
    if (loginBonusLogoFade) {
      // Alpha grows by frame time, so the fade takes about one second.
      loginBonusLogo.alpha += Time.deltaTime;
      
      if (loginBonusLogo.color.a >= 1.0f) {
        loginBonusLogoFade = false;
        ResultFadeFinish ();
      }
    }
  }

  private void LoginBonusFlagSuccess (JsonOperation jo) {
    int flag = 0;
    // A null operation leaves flag at 0, so only the cat branch below can open the popup.
    if (jo != null) {
      loginBonusFlag = jo.GetJson<LoginBonusFlag> ();
      flag = loginBonusFlag.bonus_flg;
      continueFlag = loginBonusFlag.is_renzoku;
    }
    if (flag == 1) {
      isBonus = true;
      InitLoginBonus ();
      Open ();
    } else if (catBonusFlag && isBonus) {
      isBonus = false;
      InitLoginBonus ();
      Open ();
    }
  }

  private void LoginBonusFlaggFailure (JsonOperation jo) {
  }

  public void Open () {
    if (loginBonusLogoFade) {
      return;
    }

    loginBonusLogoFade = true;

    loginBonusPanel.SetActive(true);
    dispFilter.gameObject.SetActive(true);
  }
  
  private void ResultFadeFinish () {
    window.Open ();

    if (!bonusParticle.activeSelf && particleFlag) {
      bonusParticle.SetActive (true);
    }
  }

  public void InitLoginBonus () {
    int count = 0;
    // Cells per row come from integer division: 10 items over 2 rows gives 5 columns, and items
    // beyond x*bonusTotalY get no cell; a bonusTotalY of zero throws DivideByZeroException.
    int x = items.Count / bonusTotalY;

    particleFlag = false;

    if (catBonusFlag) {
      // A consecutive login extends the streak; otherwise the streak restarts at 1. Each variant
      // keeps its own counters.
      if (continueFlag == 1) {
        SaveData.instance.data.continueLoginTotalCat++;
      } else {
        SaveData.instance.data.continueLoginTotalCat = 1;
      }
      continueDay = SaveData.instance.data.continueLoginTotalCat;
      SaveData.instance.data.totalLoginDayCat++;
      totalDay = SaveData.instance.data.totalLoginDayCat;
    } else {
      if (continueFlag == 1) {
        SaveData.instance.data.continueLoginTotal++;
      } else {
        SaveData.instance.data.continueLoginTotal = 1;
      }
      continueDay = SaveData.instance.data.continueLoginTotal;
      SaveData.instance.data.totalLoginDay++;
      totalDay = SaveData.instance.data.totalLoginDay;

    }

    if (MainManager.instance.GetLanguageIsJapanese(false)) {
      continueLabel.text = continueText1Jp + continueDay + continueText2Jp;
      totalLabel.text = totalText1Jp + totalDay + totalText2Jp;
    } else {
      continueLabel.text = continueText1En + continueDay + continueText2En;
      totalLabel.text = totalText1En + totalDay + totalText2En;

      continueLabel.transform.localScale = englishScale;
      totalLabel.transform.localScale = englishScale;
    }

    for (int y = 0; y < bonusTotalY; y++) {
      for (int i = 0; i < x; i++) {
        bonusList.Add (Instantiate (bonusBase) as LoginBonusBase);
        count = i + (y * x);
        
        pos = Vector3.zero;
        // Columns and rows are centred on the template: with x = 5, column 0 is offset -2 steps
        // and column 4 is offset +2; with two rows, row 0 moves one step up and row 1 stays level.
        pos.x = (offsetPos.x * (float)(i - System.Math.Floor (x / 2.0f))) + bonusBase.transform.localPosition.x;
        pos.y = (offsetPos.y * -(float)(y - System.Math.Floor (bonusTotalY / 2.0f))) + bonusBase.transform.localPosition.y;
        pos.z = offsetPos.z;
        
        bonusList [count].transform.parent = bonusBase.transform.parent;
        bonusList [count].transform.localScale = bonusBase.transform.localScale;
        bonusList [count].transform.localRotation = bonusBase.transform.localRotation;
        bonusList [count].transform.localPosition = pos;
        bonusList [count].name = "bonus_" + i + "_" + y;
        
        // Today's cell is (continueDay - 1) modulo items.Count, so the cycle repeats: on day 12
        // with 10 items it is cell 1. Later cells lose both filter and check. Today's cell shows
        // the check and the second frame and grants its item. Earlier cells keep their filter but
        // lose the check. Only today's icon keeps its BreathMove.
        if (count > (continueDay - 1) % items.Count) {
          bonusList [count].filter.gameObject.SetActive (false);
          bonusList [count].check.gameObject.SetActive (false);
          Destroy (bonusList [count].icon.gameObject.GetComponent<BreathMove> ());
        } else if (count == (continueDay - 1) % items.Count) {
          bonusList [count].filter.gameObject.SetActive (false);
          bonusList [count].check.gameObject.SetActive (true);
          bonusList [count].frame.spriteName = "login_bonus_frame_2";
          pos = bonusList [count].transform.localPosition;
          // The particle goes on today's cell at z -100 so it draws in front; it appears after the
          // fade only if today's item is not None.
          pos.z = -100.0f;
          bonusParticle.transform.localPosition = pos;
          presentBonus (items [count]);
          if (items [count] != Items.None) {
            particleFlag = true;
          }
        } else {
          bonusList [count].check.gameObject.SetActive (false);
          Destroy (bonusList [count].icon.gameObject.GetComponent<BreathMove> ());
        }
        
        if (count < items.Count) {
          if (items [count] == Items.None) {
            bonusList [count].icon.gameObject.SetActive (false);
          } else {
            bonusList [count].icon.gameObject.SetActive (true);
            bonusList [count].icon.spriteName = spriteItemNames [(int)items [count]];
            bonusList [count].icon.gameObject.transform.localScale = spriteScls [(int)items [count]];
          }
        }
      }
    }
    // The template is hidden after cloning so only the laid-out cells remain.
    bonusBase.gameObject.SetActive (false);
  }

  private void close () {
    loginBonusPanel.SetActive (false);
    dispFilter.gameObject.SetActive (false);
  }

  private void presentBonus (Items item) {
    string text = string.Empty;
    int itemNum = 0;
    // Diamond rewards differ by variant: Diamond1 gives 1 in the cat variant and 2 otherwise, and
    // Diamond2 gives 2 or 5. Only diamond items set the message text; others clear it.
    switch (item) {
    case Items.Continue:
      SaveData.instance.data.continuePoint++;
      break;
    case Items.Heart:
      SaveData.instance.data.chancePoint++;
      break;
    case Items.Diamond1:
      if (catBonusFlag) {
        itemNum = 1;
        SaveData.instance.data.diamondPoint += itemNum;
      } else {
        itemNum = 2;
        SaveData.instance.data.diamondPoint += itemNum;
      }
      text = this.GetDiamondText (itemNum);
      break;
    case Items.Diamond2:
      if (catBonusFlag) {      
        itemNum = 2;
        SaveData.instance.data.diamondPoint += itemNum;
      } else {      
        itemNum = 5;
        SaveData.instance.data.diamondPoint += itemNum;
      }
      text = this.GetDiamondText (itemNum);
      break;
    }

    itemLabel.text = text;

    // Saving here also stores the login counters raised earlier in InitLoginBonus.
    SaveData.instance.Save ();
  }

  string GetDiamondText (int itemNum) {
    return MainManager.instance.GetLanguageIsJapanese (false) ? "GOLDを" + itemNum + "個ゲットしました！" : "You got cat food x" + itemNum + "!";
  }
}
