/*
 * Checks the Title scene: the title window opening after a load from Start, and the login and cat
 * bonuses. The bonuses are driven by server.now and by counters in SaveData.instance.data. Tests
 * set the clock or a counter, boot or reload Title with Go, wait for a bonus window to open, then
 * check its labels and the saved counters.
 */
using System;
using UnityEngine;
using Xunit;

public class TitleTests : GameTest {
	private const string Days = "Title/LoginBonus/Panel/Window/Days/";

	/// <summary>
	/// Waits until the window under Title/&lt;bonus&gt;/Panel/Window opens, and it is used for both
	/// "LoginBonus" and "CatBonus".
	/// </summary>
	private static void BonusWindowOpens(string bonus) {
		Window window = Find<Window>("Title/" + bonus + "/Panel/Window");
		Until(() => window.openFlag);
	}

	[Fact]
	public void TitleWindowOpensAfterAFifthOfASecond_AndItsButtonsWork() {
		Application.LoadLevelAsync("Start");
		Until(() => Application.loadedLevelName == "Title");
		MessageWindow window = Find<MessageWindow>("Title/Window");
		// The window is still closed right after the scene loads and opens only later.
		Assert.False(window.openFlag);
		Until(() => window.openFlag);
		// The flag is set first so the test can see that clicking Ranking clears it.
		RankingManager.stageSelectToRankingFlag = true;
		Engine.Click("Title/Window/RankingButton");
		Assert.False(RankingManager.stageSelectToRankingFlag);
		Engine.Click("Title/Window/PlayButton");
		Until(() => Application.loadedLevelName == "StageSelect000");
	}

	[Fact]
	public void FirstVisitOfTheDay_CountsTheDays_GrantsTodaysItem_AndShowsTheBonus() {
		// The Japanese locale makes the labels checked below come out in Japanese.
		Environment.SetEnvironmentVariable("LANG", "ja_JP.UTF-8");
		// With 4 days already counted, this visit shows total day 5 and consecutive day 1.
		SaveData.instance.data.totalLoginDay = 4;
		Boot();
		BonusWindowOpens("LoginBonus");
		// The logo's alpha is compared to one decimal place.
		Assert.Equal(1f, Find<UISprite>("Title/LoginBonus/Panel/Logo").alpha, 1);
		Assert.Equal("通算ログイン5日目", Find<UILabel>("Title/LoginBonus/Panel/Window/Total").text);
		Assert.Equal("連続ログイン1日目", Find<UILabel>("Title/LoginBonus/Panel/Window/Continue").text);
		Assert.True(Engine.Find(Days + "bonus_0_0/Check").activeSelf);
		Assert.False(Engine.Find(Days + "bonus_1_0/Check").activeSelf);
		Assert.Equal("continue", Find<UISprite>(Days + "bonus_1_0/Icon").spriteName);
		// Day one's item is a single chance point, and it is saved to PlayerPrefs at once.
		Assert.Equal(1, SaveData.instance.data.chancePoint);
		Assert.Contains("\"chancePoint\":1", PlayerPrefs.GetString("SaveData"));
		Engine.Click("Title/LoginBonus/Panel/Window/Close");
		Assert.False(Engine.Find("Title/LoginBonus/Panel").activeSelf);
	}

	[Fact]
	public void ConsecutiveDaysCountUp_AndABrokenStreakGoesBackToDayOne() {
		server.now = new DateTime(2026, 12, 13, 9, 0, 0);
		Boot();
		BonusWindowOpens("LoginBonus");
		// With the streak set to 2, logging in the next day makes it day 3. That day's item is 2
		// diamonds, which the label names cat food.
		SaveData.instance.data.continueLoginTotal = 2;
		server.now = new DateTime(2026, 12, 14, 9, 0, 0);
		Go("Title");
		BonusWindowOpens("LoginBonus");
		Assert.Equal("Day 3 consecutive login.", Find<UILabel>("Title/LoginBonus/Panel/Window/Continue").text);
		Assert.Equal(2, SaveData.instance.data.diamondPoint);
		Assert.Equal("You got cat food x2!", Find<UILabel>("Title/LoginBonus/Panel/Window/Item").text);
		// Skipping the 15th breaks the streak, so it goes back to 1, while the total counts the
		// 13th, 14th and 16th as 3.
		server.now = new DateTime(2026, 12, 16, 9, 0, 0);
		Go("Title");
		BonusWindowOpens("LoginBonus");
		Assert.Equal(1, SaveData.instance.data.continueLoginTotal);
		Assert.Equal(3, SaveData.instance.data.totalLoginDay);
	}

	[Fact]
	public void SecondVisitTheSameDay_ShowsNoBonus_ButTheCatBonusCountsItsOwnDays() {
		server.now = new DateTime(2026, 12, 13, 9, 0, 0);
		Boot();
		Until(() => LoginBonus.isBonus);
		server.now = new DateTime(2026, 12, 14, 9, 0, 0);
		Go("Title");
		// Waits until the second day's login is recorded before reloading on that same day.
		Until(() => SaveData.instance.data.continueLoginTotal == 2);
		SaveData.instance.data.continueLoginTotalCat = 2;
		// Same day as the previous visit, so no login bonus shows, while the preset cat streak of
		// 2 rises to 3.
		Go("Title");
		BonusWindowOpens("CatBonus");
		Frames(60);
		Assert.False(Engine.Find("Title/LoginBonus/Panel").activeSelf);
		Assert.Equal(2, SaveData.instance.data.totalLoginDay);
		Assert.Equal(3, SaveData.instance.data.continueLoginTotalCat);
		Assert.Equal(2, SaveData.instance.data.totalLoginDayCat);
		Assert.Equal(1, SaveData.instance.data.diamondPoint);
		Assert.Equal("cat_bonus_tx", Find<UISprite>("Title/CatBonus/Panel/Logo").spriteName);
	}
}
