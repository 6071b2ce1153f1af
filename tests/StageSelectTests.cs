/*
 * Drives the StageSelect000 scene through its UI paths against the test server's seed data. The
 * tests cover the gift list, taking gifts one at a time, the record tab, a present of an unknown
 * type, and the event window with its dates. The last test checks that BuyButton.GetItem adds each
 * category to its own SaveData counter. Tests that change server.seed or server.now put the seed
 * back in a finally block so later boots see the original data.
 */
using System;
using System.Text.Json.Nodes;
using System.Threading;
using UnityEngine;
using Xunit;

public class StageSelectTests : GameTest {
	/// <summary>
	/// Path prefix of the first gift row, and a child of the row is reached by appending its name.
	/// </summary>
	private const string Row = "StageSelect000/Gift/Window/Panel/GiftIndex(Clone)/";
	private const string Buttons = "StageSelect000/Event/Window/Panel/";

	[Fact]
	public void Gifts_AreListed_TakenOneByOne_AndShownInTheRecord() {
		Boot("StageSelect000");
		Until(() => Engine.Find(Row + "Count") != null);
		Assert.True(Engine.Find("StageSelect000/Gift/OpenButton/New").activeSelf);
		Assert.Equal("Welcome gift", Find<UILabel>(Row + "Text").text);
		Assert.Equal("10", Find<UILabel>(Row + "Count").text);
		Assert.Equal("diamond_1", Find<UISprite>(Row + "Icon").spriteName);
		// Opening the window rebuilds the rows, so the old row is destroyed. Unity's overloaded ==
		// then makes first compare equal to null, which the next wait depends on.
		GiftIndex first = Find<GiftIndex>(Row.TrimEnd('/'));
		Engine.Click("StageSelect000/Gift/OpenButton");
		Until(() => first == null && Engine.Find(Row + "GetButton") != null);
		Assert.True(Find<MessageWindow>("StageSelect000/Gift/Window").openFlag);
		Assert.True(Engine.Click(Row + "GetButton"));
		// Taking the first gift adds the 10 shown in its Count label.
		Until(() => SaveData.instance.data.diamondPoint == 10);
		Frames(1);
		// One frame later the taken row's icon is dimmed to a red value of 0.5.
		Assert.Equal(0.5f, Find<UISprite>(Row + "Icon").color.r);
		// The same path now reaches the next row, whose gift adds 2 continue points.
		Assert.True(Engine.Click(Row + "GetButton"));
		Until(() => SaveData.instance.data.continuePoint == 2);
		// Taking a gift also writes the save data as JSON under the "SaveData" key.
		Assert.Contains("\"continuePoint\":2", PlayerPrefs.GetString("SaveData"));
		Engine.Click("StageSelect000/Gift/Window/RecordTab");
		// Record rows carry a GetTime label, and only the date at the start of that text is
		// checked.
		Until(() => Engine.Find(Row + "GetTime") != null && Find<UILabel>(Row + "GetTime").text.StartsWith("2026-12-14"));
		Frames(1);
		// Record rows have no take button, and their background is dimmed.
		Assert.Null(Engine.Find(Row + "GetButton"));
		Assert.Equal(0.5f, Find<UISprite>(Row + "Background").color.r);
	}

	[Fact]
	public void APresentOfAnUnknownType_SaysVersionNotSupported_AndCannotBeTaken() {
		JsonArray presents = server.seed["presents"].AsArray();
		// Inserted at index 0 so that it becomes the first row, the one that Row points to.
		presents.Insert(0, new JsonObject { ["presentType"] = 99, ["elementVolume"] = 1, ["userMessage"] = "from the future" });
		try {
			Boot("StageSelect000");
			Until(() => Engine.Find(Row + "Count") != null);
		} finally {
			presents.RemoveAt(0);
		}
		Frames(1);
		Assert.Equal("Version not supported", Find<UILabel>(Row + "Text").text);
		Assert.Equal("block_24_1", Find<UISprite>(Row + "Icon").spriteName);
		// Compared with == rather than Assert.Null so that Unity's equality for destroyed objects
		// applies.
		Assert.True(Find<GiftIndex>(Row.TrimEnd('/')).getButton == null);
	}

	[Fact]
	public void TheEventWindow_ShowsTodaysStage_AndTheCurrentEvent() {
		Boot("StageSelect000");
		// The Tuesday button is active before any event data has loaded.
		Assert.True(Engine.Find(Buttons + "TuesdayButton").activeSelf);
		// opened while the scene's own event check is on its way: both answers arrive in one frame
		Engine.Click("StageSelect000/Event/OpenButton");
		Thread.Sleep(300);
		MessageWindow window = Find<MessageWindow>("StageSelect000/Event/Window");
		Until(() => window.openFlag && Engine.Find(Buttons + "EventButton").activeSelf);
		Engine.Click("StageSelect000/Event/OpenButton");
		Until(() => Find<UILabel>(Buttons + "EventButton/Date").text != "");
		// A bare 'Tuesday' button is replaced by the server's current stage on Monday, with hours
		// left, and the event button shows days left.
		Assert.Equal("14 hours left", Find<UILabel>(Buttons + "MondayButton/Date").text);
		Assert.True(Find<BoxCollider>(Buttons + "MondayButton").enabled);
		Assert.False(Engine.Find(Buttons + "TuesdayButton").activeSelf);
		Assert.Equal("17 days left", Find<UILabel>(Buttons + "EventButton/Date").text);
		Assert.True(Engine.Find("StageSelect000/Event/EventWorld/Lock").activeSelf);
		Assert.False(Engine.Find("StageSelect000/Event/Window/RankingButton").activeSelf);
		// Sends a score and waits until the server has recorded it with the value as user_value01.
		EventWindow.SaveUserEventData(1234);
		Until(() => server.scores.Exists(s => s["user_value01"] == "1234"));
	}

	[Fact]
	public void AnEvent_IsShownOnlyWithinItsDates_AlsoAcrossTheNewYear() {
		// At this time the seeded event is not running, so neither its button nor EventWorld is
		// shown.
		server.now = new DateTime(2026, 12, 31, 23, 30, 0);
		Boot("StageSelect000");
		Frames(60);
		Engine.Click("StageSelect000/Event/OpenButton");
		MessageWindow window = Find<MessageWindow>("StageSelect000/Event/Window");
		Until(() => window.openFlag);
		Frames(60);
		Assert.False(Engine.Find(Buttons + "EventButton").activeSelf);
		Assert.False(Engine.Find("StageSelect000/Event/EventWorld").activeSelf);

		JsonNode saved = server.seed["event"].DeepClone();
		// The start values are moved before the new year and the end values after it, with
		// server.now set inside that span. The window should show the event while its period
		// crosses into the next year.
		server.seed["event"]["ttlStartDatetime"] = "12-20-00";
		server.seed["event"]["eventStartDatetime"] = "12-20-00";
		server.seed["event"]["ttlEndDatetime"] = "01-10-23";
		server.seed["event"]["eventEndDatetime"] = "01-10-23";
		server.now = new DateTime(2026, 12, 28, 10, 0, 0);
		try {
			// Reloads the scene so it fetches the modified event.
			Go("StageSelect000");
			Until(() => Engine.Find(Buttons + "EventButton").activeSelf);
		} finally {
			server.seed["event"] = saved;
		}
		Engine.Click("StageSelect000/Event/OpenButton");
		window = Find<MessageWindow>("StageSelect000/Event/Window");
		Until(() => window.openFlag);
		Assert.Equal("13 days left", Find<UILabel>(Buttons + "EventButton/Date").text);
	}

	[Fact]
	public void EachPresentType_GoesToItsOwnCounter() {
		// Each category gets 1 plus its ordinal, so every counter must end up holding a different
		// value.
		foreach(BuyButton.Category category in Enum.GetValues(typeof(BuyButton.Category))) BuyButton.GetItem(category, 0, 1 + (int)category);
		SaveData.Data data = SaveData.instance.data;
		// The expected order lists the counters in the order of the Category values.
		Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7 }, new[] { data.continuePoint, data.chancePoint, data.hammerPoint, data.rainbowPoint, data.lifeLimitPoint, data.diamondPoint, data.stageUnlockPoint });
	}
}
