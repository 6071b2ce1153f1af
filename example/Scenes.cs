// The host's part that the engine would play: one builder a scene, with just the objects and fields that
// its components use. Each scene is built inactive, wired, then activated, as Unity loads a scene.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Cross;
using Cross.Android;
using Cross.Android.Analytics;

/// <summary>
/// Each builder makes its top objects through Root, which leaves them inactive, then sets every
/// reference and value, and calls Activate last. No component is woken while its fields are still
/// unset, because Unity runs Awake only on active objects.
/// </summary>
public static class Scenes {
	/// <summary>
	/// Holds the roots made since the last Activate. Every builder shares this list, so a builder
	/// that returned without Activate would leave its roots off until the next scene's Activate
	/// turned them on.
	/// </summary>
	private static readonly List<GameObject> roots = new List<GameObject>();

	/// <summary>
	/// These names are the ones Application.LoadLevelAsync must be given; Program loads Start
	/// first.
	/// </summary>
	public static void Register() {
		Engine.RegisterScene("Start", BuildStart);
		Engine.RegisterScene("Title", BuildTitle);
		Engine.RegisterScene("StageSelect000", BuildStageSelect);
		Engine.RegisterScene("Game", BuildGame);
	}

	private static void BuildStart() {
		SceneManager2 sceneManager = Root("SceneManager").AddComponent<SceneManager2>();
		sceneManager.fadeSprite = Add<UIPanel>(sceneManager.gameObject, "Fade");
		sceneManager.fadeTime = 0.5f;

		MainManager main = Root("MainManager").AddComponent<MainManager>();
		main.informationDialog = Add<InformationDialog>(main.gameObject, "InformationDialog");
		main.informationDialog.label = Label(main.informationDialog.gameObject, "Label", "");
		// The Close button sends Close to the dialog's own object, where Window.Close deactivates
		// it; the dialog then stays hidden until MainManager calls Open.
		Button(main.informationDialog.gameObject, "Close", main.informationDialog.gameObject, "Close");
		main.informationDialog.gameObject.SetActive(false);

		// The four Android managers share a single object.
		GameObject android = Root("AndroidManager");
		android.AddComponent<AndroidManager>();
		android.AddComponent<AnalyticsManager>();
		android.AddComponent<TwitterManager>();
		android.AddComponent<BillingManager>();

		StartManager start = Root("Start").AddComponent<StartManager>();
		// Intersticial is built inactive, through Child's third argument.
		start.initIntersticial = Child(start.gameObject, "Intersticial", false);
		Activate();
	}

	private static void BuildTitle() {
		GameObject title = Root("Title");
		ModeSelectManager modeSelect = title.AddComponent<ModeSelectManager>();
		title.AddComponent<AnalyticsPageView>();
		modeSelect.window = Add<MessageWindow>(title, "Window");
		// The play button sends FacebookLoginFinish to the Title object, so any component on Title
		// with that method receives it.
		modeSelect.stageButton = Button(modeSelect.window.gameObject, "PlayButton", title, "FacebookLoginFinish");
		modeSelect.stageButton.gameObject.AddComponent<AnalyticsButton>();
		Label(modeSelect.stageButton.gameObject, "Label", "Play");
		Button(modeSelect.window.gameObject, "RankingButton", title, "SetRankingToTitle");
		// Both bonus panels come from one builder and differ only in catBonusFlag.
		AddLoginBonus(title, "LoginBonus", false);
		AddLoginBonus(title, "CatBonus", true);
		Activate();
	}

	/// <summary>
	/// Builds one bonus panel under parent. It has a Filter sprite and a Panel holding a Logo and a
	/// Window. The window holds three labels, a Days group with a single Bonus entry and an
	/// inactive Particle, and a Close button. The LoginBonus fields are only set here, never read.
	/// </summary>
	private static void AddLoginBonus(GameObject parent, string name, bool cat) {
		LoginBonus bonus = Add<LoginBonus>(parent, name);
		bonus.catBonusFlag = cat;
		bonus.dispFilter = Sprite(bonus.gameObject, "Filter", "filter").gameObject;
		bonus.loginBonusPanel = Child(bonus.gameObject, "Panel");
		bonus.loginBonusLogo = Sprite(bonus.loginBonusPanel, "Logo", "login_bonus_tx");
		bonus.window = Add<Window>(bonus.loginBonusPanel, "Window");
		bonus.totalLabel = Label(bonus.window.gameObject, "Total", "");
		bonus.continueLabel = Label(bonus.window.gameObject, "Continue", "");
		bonus.itemLabel = Label(bonus.window.gameObject, "Item", "");
		GameObject days = Child(bonus.window.gameObject, "Days");
		bonus.bonusBase = Add<LoginBonusBase>(days, "Bonus");
		bonus.bonusBase.icon = Sprite(bonus.bonusBase.gameObject, "Icon", "");
		// The bonus icon gets BreathMove, so it pulses around the scale it has at Start.
		bonus.bonusBase.icon.gameObject.AddComponent<BreathMove>();
		bonus.bonusBase.frame = Sprite(bonus.bonusBase.gameObject, "Frame", "login_bonus_frame_1");
		bonus.bonusBase.check = Sprite(bonus.bonusBase.gameObject, "Check", "check");
		bonus.bonusBase.filter = Sprite(bonus.bonusBase.gameObject, "Filter", "filter");
		bonus.bonusParticle = Child(days, "Particle", false);
		// This Close button sends close, in lower case, to the LoginBonus object itself rather
		// than to its Window.
		Button(bonus.window.gameObject, "Close", bonus.gameObject, "close");
		bonus.items = new List<LoginBonus.Items> {
			LoginBonus.Items.Heart, LoginBonus.Items.Continue, LoginBonus.Items.Diamond1, LoginBonus.Items.Heart,
			LoginBonus.Items.Continue, LoginBonus.Items.Diamond1, LoginBonus.Items.Diamond2 };
		bonus.spriteScls = new List<Vector2> { new Vector2(1f, 1f), new Vector2(40f, 36f), new Vector2(44f, 44f), new Vector2(40f, 40f), new Vector2(48f, 48f) };
		bonus.bonusTotalY = 1;
		bonus.offsetPos = new Vector3(90f, 0f, 0f);
	}

	/// <summary>
	/// Builds four parts under one root: a gift window, an event window, a tweet button and a shop.
	/// Each part is wired and hidden as needed before the single Activate at the end.
	/// </summary>
	private static void BuildStageSelect() {
		GameObject stageSelect = Root("StageSelect000");

		GiftWinodw gift = Add<GiftWinodw>(stageSelect, "Gift");
		// openButton keeps the button's GameObject, not its TouchMessage, and the NEW label hangs
		// under it, hidden.
		gift.openButton = Button(gift.gameObject, "OpenButton", gift.gameObject, "ClickOpenButton").gameObject;
		gift.newLabel = Label(gift.openButton, "New", "NEW");
		gift.newLabel.gameObject.SetActive(false);
		gift.messageWindow = Add<MessageWindow>(gift.gameObject, "Window");
		// Each tab is a button whose child Label becomes the tab label. GiftTab sends GetList and
		// RecordTab sends GetHistory to the Gift object.
		gift.giftTabLabel = Label(Button(gift.messageWindow.gameObject, "GiftTab", gift.gameObject, "GetList").gameObject, "Label", "");
		gift.recordTabLabel = Label(Button(gift.messageWindow.gameObject, "RecordTab", gift.gameObject, "GetHistory").gameObject, "Label", "");
		gift.draggablePanel = Add<UIPanel>(gift.messageWindow.gameObject, "Panel");
		gift.draggablePanel.clipRange = new Vector4(0f, 0f, 500f, 420f);
		gift.dragCollider = Add<UIDragPanelContents>(gift.draggablePanel.gameObject, "Drag");
		// The single GiftIndex row is stored as indexOriginal and kept in index to fill in its
		// labels, icon, background and button.
		GiftIndex index = gift.indexOriginal = Add<GiftIndex>(gift.draggablePanel.gameObject, "GiftIndex");
		index.textLabel = Label(index.gameObject, "Text", "");
		index.insertTimeLabel = Label(index.gameObject, "InsertTime", "");
		index.getTimeLabel = Label(index.gameObject, "GetTime", "");
		index.getCountLabel = Label(index.gameObject, "Count", "");
		index.icon = Sprite(index.gameObject, "Icon", "");
		index.background = Sprite(index.gameObject, "Background", "gift_frame");
		// GetButton sends OnClick to the row's own object, so the GiftIndex component there
		// receives it.
		index.getButton = Button(index.gameObject, "GetButton", index.gameObject, "OnClick");
		Label(index.getButton.gameObject, "Label", "");
		Button(gift.messageWindow.gameObject, "Close", gift.messageWindow.gameObject, "Close");
		gift.messageWindow.gameObject.SetActive(false);

		EventWindow events = Add<EventWindow>(stageSelect, "Event");
		Button(events.gameObject, "OpenButton", events.gameObject, "OpenEventWindow");
		// EventWorld starts inactive. Its button sprite gets a BoxCollider so it can be clicked,
		// and its lock sprite starts hidden.
		events.eventWorldButton = Child(events.gameObject, "EventWorld", false);
		events.eventWorldButtonSprite = Sprite(events.eventWorldButton, "Button", "stage_icon_3");
		events.eventWorldButtonSprite.gameObject.AddComponent<BoxCollider>();
		events.lockSprite = Sprite(events.eventWorldButton, "Lock", "lock").gameObject;
		events.lockSprite.SetActive(false);
		events.eventWindow = Add<MessageWindow>(events.gameObject, "Window");
		events.eventWindowLogoSprite = Sprite(events.eventWindow.gameObject, "Logo", "");
		events.rankingButton = Child(events.eventWindow.gameObject, "RankingButton");
		events.draggablePanel = Add<UIPanel>(events.eventWindow.gameObject, "Panel");
		events.draggablePanel.clipRange = new Vector4(0f, 0f, 500f, 300f);
		events.dragFillter = Add<UIDragPanelContents>(events.draggablePanel.gameObject, "Drag");
		events.saturdaySundayButton = StageButton(events.draggablePanel.gameObject, "SaturdaySundayButton");
		events.mondayButton = StageButton(events.draggablePanel.gameObject, "MondayButton");
		events.tuesdayButton = StageButton(events.draggablePanel.gameObject, "TuesdayButton");
		events.wednesdayButton = StageButton(events.draggablePanel.gameObject, "WednesdayButton");
		events.thursdayButton = StageButton(events.draggablePanel.gameObject, "ThursdayButton");
		events.fridayButton = StageButton(events.draggablePanel.gameObject, "FridayButton");
		events.event1Button = StageButton(events.draggablePanel.gameObject, "EventButton");
		Button(events.eventWindow.gameObject, "Close", events.eventWindow.gameObject, "Close");
		events.eventWindow.gameObject.SetActive(false);

		TweetButtonCustom tweet = Add<TweetButtonCustom>(stageSelect, "TweetButton");
		tweet.text = "猫と暮らそう！\nhttp://apps.example/JP/S/sawta\n\n#catlife_game";
		// limit is a private field, so Set writes it by reflection. If the name does not match a
		// field declared on TweetButtonCustom itself, GetField returns null and SetValue throws
		// NullReferenceException.
		Set(tweet, "limit", 3);
		tweet.buttonLabel = Label(tweet.gameObject, "Label", "");
		// The error window hangs under the StageSelect root, not under the button, so its
		// visibility does not follow the button's active state.
		tweet.errorWindow = Add<MessageWindow>(stageSelect, "TweetError");
		tweet.errorLabel = Label(tweet.errorWindow.gameObject, "Label", "");
		Button(tweet.errorWindow.gameObject, "Close", tweet.errorWindow.gameObject, "Close");
		tweet.errorWindow.gameObject.SetActive(false);

		GameObject shop = Child(stageSelect, "Shop");
		// Each product gets its own object. BillingController passes that object's name, Diamond1
		// or ContinueTicket, to BillingManager.Purchase together with the product id diamond1 or
		// continueticket.
		Add<BillingControllerCustom>(shop, "Diamond1").billingProductId = BillingProductId.diamond1;
		Add<BillingControllerCustom>(shop, "ContinueTicket").billingProductId = BillingProductId.continueticket;
		Activate();
	}

	/// <summary>
	/// Returns the bare GameObject, inactive, with a BoxCollider, Title and Date labels and an Icon
	/// sprite.
	/// </summary>
	private static GameObject StageButton(GameObject parent, string name) {
		GameObject button = Child(parent, name, false);
		button.AddComponent<BoxCollider>();
		Label(button, "Title", "");
		Label(button, "Date", "");
		Sprite(button, "Icon", "frame_9_2");
		return button;
	}

	private static void BuildGame() {
		GameObject game = Root("Game");
		// ResultWindow hides itself at Awake, before GameManager's Start
		ResultWindow result = Add<ResultWindow>(game, "ResultWindow");
		// The result filter hangs under Game, beside the result window rather than inside it.
		result.Filter = Sprite(game, "Filter", "filter").gameObject;
		result.scoreLabel = Label(result.gameObject, "ScoreLabel", "");
		result.resultLogo = Sprite(result.gameObject, "ResultLogo", "result_logo");
		result.window = Add<Window>(result.gameObject, "Window");
		result.retryButton = Add<TouchMessage>(result.window.gameObject, "RetryButton");

		GameManager manager = Add<GameManager>(game, "GameManager");
		manager.resultWindow = result;
		manager.resultLogo = result.resultLogo;
		manager.clearLogo = Sprite(game, "ClearLogo", "clear_logo");
		manager.gameOverLogo = Sprite(game, "GameOverLogo", "gameover_logo");
		manager.blockManager = Add<BlockManager>(game, "Board");
		manager.menuWindow = Add<Window>(game, "Menu");
		manager.timeGauge = Add<TimeGauge>(game, "TimeGauge");
		// One Score component goes to both GameManager and ResultWindow, so both read the same
		// currentValue.
		manager.score = result.score = Add<Score>(game, "Score");
		manager.effect = Add<Effect>(game, "Effect");
		manager.effect.label = Label(manager.effect.gameObject, "Label", "");
		Activate();
	}

	//------- helpers ----------
	private static GameObject Root(string name) {
		GameObject go = new GameObject(name);
		go.SetActive(false);
		roots.Add(go);
		return go;
	}
	/// <summary>
	/// Activates the queued roots in creation order and empties the list for the next builder.
	/// Children keep their own flags, so those built inactive stay off.
	/// </summary>
	private static void Activate() {
		foreach(GameObject root in roots) root.SetActive(true);
		roots.Clear();
	}
	/// <summary>
	/// parent must not be null. A child made active still does nothing while its root is inactive,
	/// since Unity treats an object as active in the hierarchy only when every ancestor is.
	/// </summary>
	private static GameObject Child(GameObject parent, string name, bool active = true) {
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.SetActive(active);
		return go;
	}
	private static T Add<T>(GameObject parent, string name) where T : Component, new() {
		return Child(parent, name).AddComponent<T>();
	}
	private static UILabel Label(GameObject parent, string name, string text) {
		UILabel label = Add<UILabel>(parent, name);
		label.text = text;
		return label;
	}
	private static UISprite Sprite(GameObject parent, string name, string spriteName) {
		UISprite sprite = Add<UISprite>(parent, name);
		sprite.spriteName = spriteName;
		return sprite;
	}
	/// <summary>
	/// On click the new TouchMessage sends functionName to target through SendMessage.
	/// </summary>
	private static TouchMessage Button(GameObject parent, string name, GameObject target, string functionName) {
		TouchMessage button = Add<TouchMessage>(parent, name);
		button.target = target;
		button.functionName = functionName;
		return button;
	}
	// インスペクタで設定する private な [SerializeField]
	private static void Set(object component, string field, object value) {
		// GetField with NonPublic finds only fields declared on the component's own runtime type,
		// not private fields of a base class.
		component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, value);
	}
}
