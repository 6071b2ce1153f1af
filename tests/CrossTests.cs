using System;
using Cross.Android;
using UnityEngine;
using Xunit;

public class CrossTests : GameTest {
	[Fact]
	public void APaidPurchase_IsReflectedOnTheServer_AndCredited() {
		SaveData.instance.data.user_id = "user-1";
		Boot("StageSelect000");
		server.paid = true;
		Engine.Click("StageSelect000/Shop/Diamond1");
		// The success message is sent straight to the button, since the Java purchase call only
		// logs.
		Engine.Find("StageSelect000/Shop/Diamond1").SendMessage("PurchaseSuccess", "receipt-1");
		Until(() => SaveData.instance.data.diamondPoint == 5);
		Assert.Contains(server.purchases, p => p["user_id"] == "user-1" && p["product_id"] == "diamond1" && p["receipt"] == "receipt-1");
		Assert.Contains("\"diamondPoint\":5", PlayerPrefs.GetString("SaveData"));
	}

	[Fact]
	public void AnUnpaidPurchase_CreditsNothing() {
		SaveData.instance.data.user_id = "user-2";
		Boot("StageSelect000");
		Engine.Click("StageSelect000/Shop/ContinueTicket");
		Assert.Contains("Java cross.android.billing.BillingPlugin.initialize(user-2)", Engine.log);
		Assert.Contains("Java cross.android.billing.BillingPlugin.purchase(continueticket, ContinueTicket)", Engine.log);
		Engine.Find("StageSelect000/Shop/ContinueTicket").SendMessage("PurchaseSuccess", "forged");
		// The forged receipt still reaches the server; ten more frames give a credit time to
		// arrive before the check that none did.
		Until(() => server.purchases.Exists(p => p["receipt"] == "forged"));
		Frames(10);
		Assert.Equal(0, SaveData.instance.data.continuePoint);
	}

	[Fact]
	public void Tweets_SayNotInstalled_AndGrantAChancePointUpToTheLimit() {
		Boot("StageSelect000");
		Engine.Step();
		Assert.Equal("Tweet", Find<UILabel>("StageSelect000/TweetButton/Label").text);
		Engine.Click("StageSelect000/TweetButton");
		Assert.True(Find<MessageWindow>("StageSelect000/TweetError").openFlag);
		Assert.Equal("Not installed!", Find<UILabel>("StageSelect000/TweetError/Label").text);
		int bonus = SaveData.instance.data.chancePoint;
		Engine.Find("StageSelect000/TweetButton").SendMessage("TweetResult", "ok");
		Until(() => SaveData.instance.data.chancePoint == bonus + 1);
		Assert.Contains("\"chancePoint\":" + (bonus + 1), PlayerPrefs.GetString("SaveData"));
	}

	[Fact]
	public void TweetsPastTheLimit_GrantNothing() {
		Boot("StageSelect000");
		int bonus = SaveData.instance.data.chancePoint;
		for(int i = 1; i <= 3; i++) {
			Engine.Find("StageSelect000/TweetButton").SendMessage("TweetResult", "ok");
			Until(() => SaveData.instance.data.chancePoint == bonus + i);
		}
		Engine.Find("StageSelect000/TweetButton").SendMessage("TweetResult", "ok");
		Frames(60);
		Assert.Equal(bonus + 3, SaveData.instance.data.chancePoint);
	}

	[Fact]
	public void AnalyticsButtonsAndPages_ReachTheJavaClass() {
		Boot();
		Assert.Contains("Java cross.android.analytics.AnalyticsPlugin.sendScreenView(Title)", Engine.log);
		Until(() => Find<MessageWindow>("Title/Window").openFlag);
		Engine.Click("Title/Window/PlayButton");
		Assert.Contains("Java cross.android.analytics.AnalyticsPlugin.sendEvent(Title, Click, Title_Play)", Engine.log);
	}

	private class MenuButton : AndroidButton {
		public int count;
		/// <summary>
		/// A private Awake is still run: the engine looks the method up by name on this type before
		/// its base types.
		/// </summary>
		void Awake() { KeyCode = KeyCode.Menu; }
		protected override void Execute() { count++; }
	}

	private class BackButton : AndroidBackButton {
		public int count;
		protected override void Execute() { count++; }
	}

	[Fact]
	public void AndroidKeys_ExecuteAtMostOnceASecond_AndOnlyOnAndroid() {
		GameObject go = new GameObject("Keys");
		MenuButton menu = go.AddComponent<MenuButton>();
		BackButton back = go.AddComponent<BackButton>();
		// Frame 1 executes the menu key and starts its lock, frame 2 the back key, and frame 3's
		// menu press falls inside the one-second lock and is dropped.
		Engine.Step(KeyCode.Menu);
		Engine.Step(KeyCode.Escape);
		Engine.Step(KeyCode.Menu);
		Assert.Equal(1, menu.count);
		Assert.Equal(1, back.count);
		menu.ForceExecute();
		// ForceExecute does not run at once: after 3 + 20 frames of 1/30 s, under a second since
		// the first press, count is still 1; by 43 frames it has run.
		for(int i = 0; i < 20; i++) Engine.Step();
		Assert.Equal(1, menu.count);
		for(int i = 0; i < 20; i++) Engine.Step();
		Assert.Equal(2, menu.count);
		// Off Android, even 31 frames of held Escape, more than a second, add nothing to back's
		// count.
		Engine.platform = RuntimePlatform.WindowsEditor;
		for(int i = 0; i < 31; i++) Engine.Step(KeyCode.Escape);
		Assert.Equal(1, back.count);
	}
}
