/*
 * Builds a scrollable list of day-of-week stage buttons and an optional event stage button. Each
 * button is shown, locked or hidden according to an ad flag record, the server's date and hour,
 * and event periods fetched from the server. Start lays the list out from the ad flag and starts
 * an event lookup. The reply to that lookup triggers a server time request, which decides whether
 * the event button is listed and playable. Opening the window runs a separate server time request
 * that fills in countdown labels and locks every button not valid today. Every show or hide goes
 * through SetWeekActive, which keeps buttonList ordered and re-runs the layout.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using ObveZa.MonoBehaviour;
using ObveZa.MonoBehaviour.WWW.Json;

public class EventWindow : MonoBehaviour
{
    /// <summary>
    /// Vertical spacing between stacked buttons. It is also the unit by which the clip range and
    /// drag filter grow for each extra button.
    /// </summary>
    private const float buttonHeight = 80f;
    public MessageWindow eventWindow;
    /// <summary>
    /// Caps how far the visible clip area grows. The layout adds at most this minus one extra
    /// heights, so the view grows for up to four buttons and further buttons are reached by
    /// dragging.
    /// </summary>
    private const int buttonClippingButtonCount = 4;

    public UISprite eventWorldButtonSprite;
    public UISprite eventWindowLogoSprite;
    public GameObject saturdaySundayButton;
    public GameObject mondayButton;
    public GameObject tuesdayButton;
    public GameObject wednesdayButton;
    public GameObject thursdayButton;
    public GameObject fridayButton;
    public GameObject event1Button;
    public GameObject eventWorldButton;
    public GameObject lockSprite;
    public GameObject rankingButton;

    public UIPanel draggablePanel;
    public UIDragPanelContents dragFillter;

    /// <summary>
    /// Scene-set clip range and drag filter scale, captured once in InitEventButton. Every layout
    /// pass adds to these baselines rather than to the current values, so repeated passes do not
    /// accumulate.
    /// </summary>
    private Vector4 defaultClipRange;
    private Vector3 defaultDragFillterScale;
    /// <summary>
    /// Currently shown buttons in display order; a button's index decides its vertical position.
    /// SetWeekActive keeps this list free of duplicates.
    /// </summary>
    private List<GameObject> buttonList = new List<GameObject>();
    /// <summary>
    /// Position of the first button; later buttons step down from here.
    /// </summary>
    private readonly Vector3 topButtonPosition = new Vector3(0f, 110f, -50f);
    /// <summary>
    /// Last server date and hour received. Both time requests set it, and InitEventButtonDate and
    /// the period checks read it.
    /// </summary>
    private ServerDateTime serverDateTime;
    /// <summary>
    /// Shared by LoadWebDateTime and LoadWebDateTime2, so it holds whichever request was started
    /// last.
    /// </summary>
    private JsonOperation operation;
    private MainManager.AdList.Ad adFlag;

    /// <summary>
    /// Static so that the static SaveUserEventData can hold its request.
    /// </summary>
    static JsonOperation userStatusOperation;
    private JsonOperation operationCheckEvent;
    /// <summary>
    /// Playable event period strings, read as two-digit month, day and hour at offsets 0, 3 and 6.
    /// SetEventNon sets eventEndTime to "non" to mark that no event applies.
    /// </summary>
    private string eventEndTime = string.Empty;
    private string eventStartTime = string.Empty;
    /// <summary>
    /// Display period, in the same format. While the server time falls inside it, the event button
    /// is listed even if the playable period has not begun or has ended.
    /// </summary>
    private string eventDispEndTime = string.Empty;
    private string eventDispStartTime = string.Empty;
    /// <summary>
    /// Result of CheckEventBetween for the playable period. It stays false until the event check
    /// chain finishes, which leaves the event button locked.
    /// </summary>
    private bool eventOpenFlag = false;

    void Start()
    {
        InitEventButton();
    }
    void Update()
    {

    }
    void OnClick()
    {
    }

    void InitEventButton()
    {
        // Baselines must be captured before any SetWeekActive call below, because each call
        // re-runs UpdateButtonLayout, which derives from them.
        defaultClipRange = draggablePanel.clipRange;
        defaultDragFillterScale = dragFillter.transform.localScale;
        adFlag = MainManager.instance.GetAdFlag((int)MainManager.AdList.Id.EVENT);
        // Each stateNN value other than zero shows that weekday's button. A missing ad flag record
        // hides every day button and the event button.
        if (adFlag != null)
        {
            SetWeekActive(mondayButton, adFlag.state01 == 0 ? false : true);
            SetWeekActive(tuesdayButton, adFlag.state02 == 0 ? false : true);
            SetWeekActive(wednesdayButton, adFlag.state03 == 0 ? false : true);
            SetWeekActive(thursdayButton, adFlag.state04 == 0 ? false : true);
            SetWeekActive(fridayButton, adFlag.state05 == 0 ? false : true);
            SetWeekActive(saturdaySundayButton, (adFlag.state06 == 0 && adFlag.state06 == 0) ? false : true);
        }
        else
        {
            SetWeekActive(mondayButton, false);
            SetWeekActive(tuesdayButton, false);
            SetWeekActive(wednesdayButton, false);
            SetWeekActive(thursdayButton, false);
            SetWeekActive(fridayButton, false);
            SetWeekActive(saturdaySundayButton, false);
            SetWeekActive(event1Button, false);
        }
        if (MainManager.instance.GetLanguageIsJapanese())
        {
            saturdaySundayButton.transform.FindChild("Title").GetComponent<UILabel>().text = "土曜・日曜限定ステージ！";
            mondayButton.transform.FindChild("Title").GetComponent<UILabel>().text = "月曜限定ステージ！";
            tuesdayButton.transform.FindChild("Title").GetComponent<UILabel>().text = "火曜限定ステージ！";
            wednesdayButton.transform.FindChild("Title").GetComponent<UILabel>().text = "水曜限定ステージ！";
            thursdayButton.transform.FindChild("Title").GetComponent<UILabel>().text = "木曜限定ステージ！";
            fridayButton.transform.FindChild("Title").GetComponent<UILabel>().text = "金曜限定ステージ！";
        }
        else
        {
            saturdaySundayButton.transform.FindChild("Title").GetComponent<UILabel>().text = "Saturday And Sunday Stage!";
            mondayButton.transform.FindChild("Title").GetComponent<UILabel>().text = "Monday Stage!";
            tuesdayButton.transform.FindChild("Title").GetComponent<UILabel>().text = "Tuesday Stage!";
            wednesdayButton.transform.FindChild("Title").GetComponent<UILabel>().text = "Wednesday Stage!";
            thursdayButton.transform.FindChild("Title").GetComponent<UILabel>().text = "Thursday Stage!";
            fridayButton.transform.FindChild("Title").GetComponent<UILabel>().text = "Friday Stage!";
        }
        // The event world button is set up only when the ad flag's percentage is 1. It is unlocked
        // once the save holds at least 14 stage star entries; otherwise it is blackened, made
        // unclickable and covered by the lock sprite.
        if (adFlag != null && adFlag.percentage == 1)
        {
            if (SaveData.instance.data.stageStars.Count >= 14)
            {
                if (MainManager.instance.GetLanguageIsJapanese(true))
                {
                    eventWindowLogoSprite.spriteName = "event_jp";
                }
                else
                {
                    eventWindowLogoSprite.spriteName = "event";
                }
                eventWorldButtonSprite.spriteName = "stage_icon_3";
            }
            else
            {
                eventWorldButtonSprite.spriteName = "frame_9_2";
                eventWorldButtonSprite.color = Color.black;
                eventWorldButtonSprite.GetComponent<BoxCollider>().enabled = false;
                lockSprite.SetActive(true);
            }
        }
        else
        {
            eventWorldButtonSprite.gameObject.SetActive(false);
            lockSprite.gameObject.SetActive(false);
        }

        // Starts the asynchronous event lookup; its result arrives later through
        // OnSuccessCheckEvent or OnFailureCheckEvent.
        CheckEvent();
        bool isEventMode = (WorldManager.worldMode == WorldManager.Mode.Event1);
        // The ranking button is visible only in the Event1 world mode, and SetActive is called
        // only when the state actually differs.
        if (rankingButton.activeSelf != isEventMode)
        {
            rankingButton.SetActive(isEventMode);
        }
    }

    /// <summary>
    /// Applies today's server date to every button. Today's button gets a remaining-hours label,
    /// the open icon and an enabled collider. Every other day button gets the lock icon, an empty
    /// label and a disabled collider, and is removed from the list. The date is built from year,
    /// month and day only, so the hour enters solely through the countdown arithmetic.
    /// </summary>
    void InitEventButtonDate()
    {
        DateTime now = new DateTime(int.Parse(serverDateTime.dt_y), int.Parse(serverDateTime.dt_M), int.Parse(serverDateTime.dt_d));
        // The weekend button is handled twice: here for Sunday and again below for Saturday. On
        // Saturday this block does nothing, leaving the later block to set it. Sunday shows 24
        // minus the hour, e.g. 14 at hour 10.
        if (now.DayOfWeek == DayOfWeek.Sunday)
        {
            if (MainManager.instance.GetLanguageIsJapanese())
            {
                saturdaySundayButton.transform.FindChild("Date").GetComponent<UILabel>().text = "残り" + (24 - int.Parse(serverDateTime.dt_h)) + "時間";
            }
            else
            {
                saturdaySundayButton.transform.FindChild("Date").GetComponent<UILabel>().text = (24 - int.Parse(serverDateTime.dt_h)) + " hours left";
            }
            saturdaySundayButton.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "frame_9_2";
            saturdaySundayButton.GetComponent<BoxCollider>().enabled = true;
        }
        else if (now.DayOfWeek != DayOfWeek.Saturday)
        {
            saturdaySundayButton.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "frame_6_lock3";
            saturdaySundayButton.transform.FindChild("Date").GetComponent<UILabel>().text = string.Empty;
            saturdaySundayButton.GetComponent<BoxCollider>().enabled = false;
            SetWeekActive(saturdaySundayButton, false);
        }

        // Each weekday button follows one pattern. At hour 9 on its day, the label reads 15 hours
        // left. On any other day the button is locked and hidden through SetWeekActive, which also
        // drops it from the layout.
        if (now.DayOfWeek == DayOfWeek.Monday)
        {
            if (MainManager.instance.GetLanguageIsJapanese())
            {
                mondayButton.transform.FindChild("Date").GetComponent<UILabel>().text = "残り" + (24 - int.Parse(serverDateTime.dt_h)) + "時間";
            }
            else
            {
                mondayButton.transform.FindChild("Date").GetComponent<UILabel>().text = (24 - int.Parse(serverDateTime.dt_h)) + " hours left";
            }
            mondayButton.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "frame_9_2";
            mondayButton.GetComponent<BoxCollider>().enabled = true;
        }
        else
        {
            mondayButton.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "frame_6_lock3";
            mondayButton.transform.FindChild("Date").GetComponent<UILabel>().text = string.Empty;
            mondayButton.GetComponent<BoxCollider>().enabled = false;
            SetWeekActive(mondayButton, false);
        }

        if (now.DayOfWeek == DayOfWeek.Tuesday)
        {
            if (MainManager.instance.GetLanguageIsJapanese())
            {
                tuesdayButton.transform.FindChild("Date").GetComponent<UILabel>().text = "残り" + (24 - int.Parse(serverDateTime.dt_h)) + "時間";
            }
            else
            {
                tuesdayButton.transform.FindChild("Date").GetComponent<UILabel>().text = (24 - int.Parse(serverDateTime.dt_h)) + " hours left";
            }
            tuesdayButton.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "frame_9_2";
            tuesdayButton.GetComponent<BoxCollider>().enabled = true;
        }
        else
        {
            tuesdayButton.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "frame_6_lock3";
            tuesdayButton.transform.FindChild("Date").GetComponent<UILabel>().text = string.Empty;
            tuesdayButton.GetComponent<BoxCollider>().enabled = false;
            SetWeekActive(tuesdayButton, false);
        }

        if (now.DayOfWeek == DayOfWeek.Wednesday)
        {
            if (MainManager.instance.GetLanguageIsJapanese())
            {
                wednesdayButton.transform.FindChild("Date").GetComponent<UILabel>().text = "残り" + (24 - int.Parse(serverDateTime.dt_h)) + "時間";
            }
            else
            {
                wednesdayButton.transform.FindChild("Date").GetComponent<UILabel>().text = (24 - int.Parse(serverDateTime.dt_h)) + " hours left";
            }
            wednesdayButton.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "frame_9_2";
            wednesdayButton.GetComponent<BoxCollider>().enabled = true;
        }
        else
        {
            wednesdayButton.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "frame_6_lock3";
            wednesdayButton.transform.FindChild("Date").GetComponent<UILabel>().text = string.Empty;
            wednesdayButton.GetComponent<BoxCollider>().enabled = false;
            SetWeekActive(wednesdayButton, false);
        }

        if (now.DayOfWeek == DayOfWeek.Thursday)
        {
            if (MainManager.instance.GetLanguageIsJapanese())
            {
                thursdayButton.transform.FindChild("Date").GetComponent<UILabel>().text = "残り" + (24 - int.Parse(serverDateTime.dt_h)) + "時間";
            }
            else
            {
                thursdayButton.transform.FindChild("Date").GetComponent<UILabel>().text = (24 - int.Parse(serverDateTime.dt_h)) + " hours left";
            }
            thursdayButton.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "frame_9_2";
            thursdayButton.GetComponent<BoxCollider>().enabled = true;
        }
        else
        {
            thursdayButton.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "frame_6_lock3";
            thursdayButton.transform.FindChild("Date").GetComponent<UILabel>().text = string.Empty;
            thursdayButton.GetComponent<BoxCollider>().enabled = false;
            SetWeekActive(thursdayButton, false);
        }

        if (now.DayOfWeek == DayOfWeek.Friday)
        {
            if (MainManager.instance.GetLanguageIsJapanese())
            {
                fridayButton.transform.FindChild("Date").GetComponent<UILabel>().text = "残り" + (24 - int.Parse(serverDateTime.dt_h)) + "時間";
            }
            else
            {
                fridayButton.transform.FindChild("Date").GetComponent<UILabel>().text = (24 - int.Parse(serverDateTime.dt_h)) + " hours left";
            }
            fridayButton.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "frame_9_2";
            fridayButton.GetComponent<BoxCollider>().enabled = true;
        }
        else
        {
            fridayButton.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "frame_6_lock3";
            fridayButton.transform.FindChild("Date").GetComponent<UILabel>().text = string.Empty;
            fridayButton.GetComponent<BoxCollider>().enabled = false;
            SetWeekActive(fridayButton, false);
        }

        // Saturday counts through the end of Sunday, so the remaining time is 48 minus the hour,
        // e.g. 38 at hour 10.
        if (now.DayOfWeek == DayOfWeek.Saturday)
        {
            if (MainManager.instance.GetLanguageIsJapanese())
            {
                saturdaySundayButton.transform.FindChild("Date").GetComponent<UILabel>().text = "残り" + (48 - int.Parse(serverDateTime.dt_h)) + "時間";
            }
            else
            {
                saturdaySundayButton.transform.FindChild("Date").GetComponent<UILabel>().text = (48 - int.Parse(serverDateTime.dt_h)) + " hours left";
            }
            saturdaySundayButton.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "frame_9_2";
            saturdaySundayButton.GetComponent<BoxCollider>().enabled = true;
        }
        else if (now.DayOfWeek != DayOfWeek.Sunday)
        {
            saturdaySundayButton.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "frame_6_lock3";
            saturdaySundayButton.transform.FindChild("Date").GetComponent<UILabel>().text = string.Empty;
            saturdaySundayButton.GetComponent<BoxCollider>().enabled = false;
            SetWeekActive(saturdaySundayButton, false);
        }
        // The countdown runs only when an event was found and its playable period includes now. If
        // the event check chain has not finished, eventOpenFlag is still false and this falls to
        // the locked branch.
        if (eventEndTime != "non" && eventOpenFlag)
        {
            int endMonth = int.Parse(eventEndTime.Substring(0, 2));
            int endDay = int.Parse(eventEndTime.Substring(3, 2));
            int endHour = int.Parse(eventEndTime.Substring(6, 2));
            DateTime end = new DateTime(int.Parse(serverDateTime.dt_y), endMonth, endDay);
            // An end date earlier than today in the server's year belongs to the next year.
            if (end < now) end = end.AddYears(1);
            TimeSpan tm = end - now;
            int daysLeft = tm.Days;
            // Whole days between the dates times 24, plus the end hour, minus the current hour.
            // Example: today is December 30 at hour 10, and the end is month 1, day 2, hour 15.
            // The end moves to next year, daysLeft is 3, and hour = 72 + 15 − 10 = 77.
            int hour = daysLeft * 24 + endHour - int.Parse(serverDateTime.dt_h);
            string zikan = MainManager.instance.GetLanguageIsJapanese() ? "時間" : " hours left";

            // At 24 hours or more the label switches to whole days, so the example above shows 3
            // days.
            if (hour >= 24)
            {
                zikan = MainManager.instance.GetLanguageIsJapanese() ? "日" : " days left";
                hour = daysLeft;
            }

            if (MainManager.instance.GetLanguageIsJapanese())
            {
                event1Button.transform.FindChild("Date").GetComponent<UILabel>().text = "残り" + hour + zikan;
            }
            else
            {
                event1Button.transform.FindChild("Date").GetComponent<UILabel>().text = hour + zikan;
            }
            event1Button.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "frame_9_2";
            event1Button.GetComponent<BoxCollider>().enabled = true;
        }
        else
        {
            // Outside the playable period, the event button keeps its place in the list if the
            // display period listed it, but it gets the lock icon and no collider.
            event1Button.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "frame_6_lock3";
            event1Button.transform.FindChild("Date").GetComponent<UILabel>().text = string.Empty;
            event1Button.GetComponent<BoxCollider>().enabled = false;
        }
    }

    /// <summary>
    /// Single entry point for showing or hiding a list button. Showing removes the object first, so
    /// repeated calls never duplicate it, then puts an object named EventButton at the front and
    /// appends any other object at the end. Hiding just removes it. Every call re-runs the layout.
    /// </summary>
    void SetWeekActive(GameObject weekObject, bool activeFlag)
    {
        if (activeFlag)
        {
            if (!weekObject.activeSelf)
            {
                weekObject.SetActive(activeFlag);
            }
            buttonList.Remove(weekObject);
            if (weekObject.name == "EventButton")
                buttonList.Insert(0, weekObject);
            else
                buttonList.Add(weekObject);
        }
        else
        {
            if (weekObject.activeSelf)
            {
                weekObject.SetActive(activeFlag);
            }
            buttonList.Remove(weekObject);
        }
        UpdateButtonLayout();
    }

    /// <summary>
    /// Stacks buttons downward from topButtonPosition by buttonHeight per index, then resizes the
    /// clip area and drag filter to fit.
    /// </summary>
    void UpdateButtonLayout()
    {
        for (int index = 0; index < buttonList.Count; index++)
        {
            buttonList[index].transform.localPosition = topButtonPosition + Vector3.down * index * buttonHeight;
        }
        // The clip height grows by buttonHeight times min(count − 1, 3), and its centre moves down
        // by half that, keeping the top edge fixed. With 3 buttons, height grows by 160 and the
        // centre drops 80. With 6, height grows by 240 and the centre drops 120.
        draggablePanel.clipRange = new Vector4(defaultClipRange.x, defaultClipRange.y - (buttonHeight * ((buttonList.Count - 1) >= buttonClippingButtonCount ? (buttonClippingButtonCount - 1) : (buttonList.Count - 1)) * .5f), defaultClipRange.z, defaultClipRange.w + (buttonHeight * ((buttonList.Count - 1) >= buttonClippingButtonCount ? (buttonClippingButtonCount - 1) : (buttonList.Count - 1))));
        // The drag filter grows by a full buttonHeight per extra button with no cap, so the
        // draggable area covers every button even after the clip area stops growing; 6 buttons add
        // 400.
        dragFillter.transform.localScale = defaultDragFillterScale + (Vector3.up * (buttonList.Count - 1) * buttonHeight);
    }

    /// <summary>
    /// Opening the window waits for server time; the window's openFlag is set only after a reply
    /// with a readable body.
    /// </summary>
    void OpenEventWindow()
    {
        LoadWebDateTime();
    }

    void LoadWebDateTime()
    {
        operation = JsonManager.Create("http://203.0.113.10:8080/pandajewelsweb/rest/battle/loadDateTime", OnSuccessLoadWebDateTime, OnFailureLoadWebDateTime, null, new string[] { "device_id", Global.deviceId, });
        operation.Start();
    }

    private void OnSuccessLoadWebDateTime(JsonOperation jo)
    {
        // A reply without a readable ServerDateTime leaves the window closed. The failure callback
        // also does nothing, so a failed request leaves it closed too.
        if (jo.GetJson<ServerDateTime>() == null)
        {
            return;
        }
        serverDateTime = jo.GetJson<ServerDateTime>();
        // Labels and locks are applied before the window is flagged open.
        InitEventButtonDate();
        eventWindow.openFlag = true;
    }

    private void OnFailureLoadWebDateTime(JsonOperation jo)
    {

    }

    /// <summary>
    /// Sends the given score as user_value01, with the other four values fixed at zero. The
    /// timestamp comes from the device clock, not the server time used elsewhere in this class. The
    /// success callback is empty, so the result is not used.
    /// </summary>
    public static void SaveUserEventData(int score)
    {
        DateTime dateTime = DateTime.Now;
        string dateTimeNow = dateTime.ToString("yyyy-MM-dd HH:mm:ss");
        userStatusOperation = JsonManager.Create("http://203.0.113.10:8080/pandajewelsweb/rest/battle/insertEventUserScore", OnSucceedSaveUserEventData, new string[] { "device_id", Global.deviceId, "user_value01", score.ToString(), "user_value02", "0", "user_value03", "0", "user_value04", "0", "user_value05", "0", "login_datetime", dateTimeNow });
        userStatusOperation.Start();
    }

    static void OnSucceedSaveUserEventData(JsonOperation jo)
    {
    }


    //---------------------------------------------------------------------------------------------------
    // イベント情報取得
    //---------------------------------------------------------------------------------------------------
    /// <summary>
    /// イベント情報取得
    /// </summary>
    public void CheckEvent()
    {
        // First step of the event chain: current event lookup, then server time, then the period
        // checks.
        operationCheckEvent = JsonManager.Create("http://203.0.113.10:8080/pandajewelsweb/rest/battle/LoadCurrentEvent", OnSuccessCheckEvent, OnFailureCheckEvent
            , null, new string[] { "device_id", Global.deviceId });
        operationCheckEvent.Start();
    }

    private void OnSuccessCheckEvent(JsonOperation jo)
    {
        // The body is read through the field rather than the callback argument; the field is
        // cleared only after a successful parse.
        if (operationCheckEvent.GetJson<EventRankingManager.EventInformation>() == null)
        {
            SetEventNon();
            return;
        }
        EventRankingManager.EventInformation EventInformationJson
                = operationCheckEvent.GetJson<EventRankingManager.EventInformation>();
        operationCheckEvent = null;
        if (EventInformationJson.EventInfoBean == null)
        {
            SetEventNon();
            return;
        }

        // Only a positive eventId stores the periods and continues to the time request. Any other
        // id leaves the event button and eventEndTime as they were.
        if (EventInformationJson.EventInfoBean.eventId > 0)
        {
            eventEndTime = EventInformationJson.EventInfoBean.ttlEndDatetime;
            eventStartTime = EventInformationJson.EventInfoBean.ttlStartDatetime;
            eventDispEndTime = EventInformationJson.EventInfoBean.eventEndDatetime;
            eventDispStartTime = EventInformationJson.EventInfoBean.eventStartDatetime;
            LoadWebDateTime2();
        }
    }

    private void OnFailureCheckEvent(JsonOperation jo)
    {
        SetEventNon();
    }

    /// <summary>
    /// イベントReset
    /// </summary>
    private void SetEventNon()
    {
        // Hides the event button and removes it from the layout. The "non" marker makes
        // InitEventButtonDate skip the countdown.
        SetWeekActive(event1Button, false);
        eventEndTime = "non";
    }

    private void LoadWebDateTime2()
    {
        // Second server time request, used only to judge the event periods. Unlike
        // LoadWebDateTime, it neither touches the day buttons nor opens the window.
        operation = JsonManager.Create("http://203.0.113.10:8080/pandajewelsweb/rest/battle/loadDateTime", OnSuccessLoadWebDateTime2, OnFailureLoadWebDateTime2, null, new string[] { "device_id", Global.deviceId, });
        operation.Start();
    }

    private void OnSuccessLoadWebDateTime2(JsonOperation jo)
    {
        if (jo.GetJson<ServerDateTime>() == null)
        {
            SetEventNon();
            return;
        }
        serverDateTime = jo.GetJson<ServerDateTime>();
        // Both periods are judged against the same server time. The playable period sets
        // eventOpenFlag for the countdown, and the display period decides whether the button is
        // listed at all.
        eventOpenFlag = CheckEventBetween();
        if (CheckEventDispBetween())
        {
            // Shows the event world button whenever the display period includes now.
            if (!eventWorldButton.activeSelf)
            {
                eventWorldButton.SetActive(true);
            }
            SetWeekActive(event1Button, true);
            if (MainManager.instance.GetLanguageIsJapanese())
            {
                event1Button.transform.FindChild("Title").GetComponent<UILabel>().text = "イベントステージ！";
            }
            else
            {
                event1Button.transform.FindChild("Title").GetComponent<UILabel>().text = "Event Stage!";
            }
        }
        else
        {
            SetEventNon();
        }
    }

    private void OnFailureLoadWebDateTime2(JsonOperation jo)
    {
        SetEventNon();
    }

    /// <summary>
    /// Returns whether the server time lies within the playable period. Dates use the server's
    /// year. A period whose end date comes before its start date spans the new year: the start
    /// moves back a year when today is before the start date, otherwise the end moves forward.
    /// Boundary days are then cut by hour. Example: start month 12 day 28 hour 15, end month 1 day
    /// 5 hour 12. On January 3 the start shifts back a year and the result is true; on December 28
    /// at hour 10 it is false; on January 5 at hour 12 it is false.
    /// </summary>
    private bool CheckEventBetween()
    {
        int endMonth = int.Parse(eventEndTime.Substring(0, 2));
        int endDay = int.Parse(eventEndTime.Substring(3, 2));
        int endHour = int.Parse(eventEndTime.Substring(6, 2));
        int startMonth = int.Parse(eventStartTime.Substring(0, 2));
        int startDay = int.Parse(eventStartTime.Substring(3, 2));
        int startHour = int.Parse(eventStartTime.Substring(6, 2));
        DateTime end = new DateTime(int.Parse(serverDateTime.dt_y), endMonth, endDay);
        DateTime start = new DateTime(int.Parse(serverDateTime.dt_y), startMonth, startDay);

        DateTime now = new DateTime(int.Parse(serverDateTime.dt_y), int.Parse(serverDateTime.dt_M), int.Parse(serverDateTime.dt_d));
        if (end < start && now < start)
            start = start.AddYears(-1);
        else if (end < start)
            end = end.AddYears(1);

        // The day comparison is inclusive at both ends, since all three dates are at midnight.
        if (now >= start && now <= end)
        {
            // On the start day, hours before startHour are still outside the period.
            if (startMonth == int.Parse(serverDateTime.dt_M) && startDay == int.Parse(serverDateTime.dt_d) && startHour > int.Parse(serverDateTime.dt_h))
            {
                return false;
            }
            // On the end day, the period closes at endHour itself.
            if (endMonth == int.Parse(serverDateTime.dt_M) && endDay == int.Parse(serverDateTime.dt_d) && endHour <= int.Parse(serverDateTime.dt_h))
            {
                return false;
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Same calculation as CheckEventBetween, applied to the display period strings.
    /// </summary>
    private bool CheckEventDispBetween()
    {
        int endMonth = int.Parse(eventDispEndTime.Substring(0, 2));
        int endDay = int.Parse(eventDispEndTime.Substring(3, 2));
        int endHour = int.Parse(eventDispEndTime.Substring(6, 2));
        int startMonth = int.Parse(eventDispStartTime.Substring(0, 2));
        int startDay = int.Parse(eventDispStartTime.Substring(3, 2));
        int startHour = int.Parse(eventDispStartTime.Substring(6, 2));
        DateTime end = new DateTime(int.Parse(serverDateTime.dt_y), endMonth, endDay);
        DateTime start = new DateTime(int.Parse(serverDateTime.dt_y), startMonth, startDay);

        DateTime now = new DateTime(int.Parse(serverDateTime.dt_y), int.Parse(serverDateTime.dt_M), int.Parse(serverDateTime.dt_d));
        if (end < start && now < start)
            start = start.AddYears(-1);
        else if (end < start)
            end = end.AddYears(1);

        if (now >= start && now <= end)
        {
            if (startMonth == int.Parse(serverDateTime.dt_M) && startDay == int.Parse(serverDateTime.dt_d) && startHour > int.Parse(serverDateTime.dt_h))
            {
                return false;
            }
            if (endMonth == int.Parse(serverDateTime.dt_M) && endDay == int.Parse(serverDateTime.dt_d) && endHour <= int.Parse(serverDateTime.dt_h))
            {
                return false;
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Server clock as numeric strings. Every field read here goes through int.Parse, so a
    /// non-numeric value throws. Minutes and seconds are carried but not read in this class.
    /// </summary>
    [Serializable]
    public class ServerDateTime
    {
        public string dt_y;
        public string dt_M;
        public string dt_d;
        public string dt_h;
        public string dt_m;
        public string dt_s;
    }
}
