/*
 * Plays the Game scene through its board, score, result window and pause menu. A fresh game has
 * hidden logos and zero score, and released blocks score with a combo. A stopped board scores
 * nothing, and the result fades its logo in before opening its window. Escape toggles the pause
 * menu but not while the result shows.
 */
using UnityEngine;
using Xunit;

public class PlayTests : GameTest {
	[Fact]
	public void PlayStartsClean_ReleasesScoreWithTheCombo_AndEscapePausesWithTheMenu() {
		Boot("Game");
		BlockManager board = Find<BlockManager>("Game/Board");
		Window menu = Find<Window>("Game/Menu");
		Assert.False(Engine.Find("Game/ResultWindow").activeSelf);
		Assert.False(menu.openFlag);
		Assert.Equal(new[] { 0f, 0f, 0f }, new[] { Find<UISprite>("Game/ResultWindow/ResultLogo").alpha, Find<UISprite>("Game/ClearLogo").alpha, Find<UISprite>("Game/GameOverLogo").alpha });
		Assert.Equal(0, Find<Score>("Game/Score").currentValue);
		Assert.True(MainManager.instance.informationDialog.openFlag);
		Assert.Equal("Choose easy or hard!", MainManager.instance.informationDialog.label.text);
		board.Release(3);
		board.Release(4);
		// The second release counts at double with the combo, giving 30 + 40 * 2 = 110.
		Assert.Equal(30 + 40 * 2, Find<Score>("Game/Score").currentValue);
		Assert.Equal("8", Find<UILabel>("Game/Effect/Label").text);
		TimeGauge gauge = Find<TimeGauge>("Game/TimeGauge");
		// The gauge is cleared first, so the stop seen after Escape comes from the pause menu.
		gauge.stop = false;
		Engine.Step(KeyCode.Escape);
		Assert.True(menu.openFlag);
		Assert.True(board.stopFlag && gauge.stop);
		Engine.Step(KeyCode.Escape);
		Assert.False(menu.openFlag);
		Assert.False(board.stopFlag || gauge.stop);
	}

	[Fact]
	public void AStoppedBoard_CountsNothing() {
		Boot("Game");
		BlockManager board = Find<BlockManager>("Game/Board");
		board.stopFlag = true;
		board.Release(5);
		Assert.Equal(0, board.comboCount);
		Assert.Equal(0, Find<Score>("Game/Score").currentValue);
	}

	[Fact]
	public void TheResult_FadesInItsLogo_ThenShowsTheScore_AndTheGameOverNotice() {
		Boot("Game");
		Find<Score>("Game/Score").currentValue = 120;
		// Time is slowed first, so the next assert shows that Open puts timeScale back to 1.
		Time.timeScale = 0.5f;
		Engine.Find("Game/ResultWindow").SendMessage("Open");
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Engine.Find("Game/Filter").activeSelf);
		Assert.Equal("Use a continue ticket to go on!", MainManager.instance.informationDialog.label.text);
		Engine.Step();
		Assert.InRange(Find<UISprite>("Game/ResultWindow/ResultLogo").alpha, 0.01f, 0.99f);
		Assert.False(Find<Window>("Game/ResultWindow/Window").openFlag);
		Until(() => Find<Window>("Game/ResultWindow/Window").openFlag);
		Assert.Equal("120", Find<UILabel>("Game/ResultWindow/ScoreLabel").text);
	}

	[Fact]
	public void EscapeWhileTheResultShows_OpensNoMenu() {
		Boot("Game");
		Engine.Find("Game/ResultWindow").SendMessage("Open");
		Engine.Step(KeyCode.Escape);
		Assert.False(Find<Window>("Game/Menu").openFlag);
	}
}
