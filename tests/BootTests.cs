/*
 * Boot checks. The Start scene fades in and hands over to Title behind a full fade. It shows its
 * interstitial when ten stage results are saved but not when none are. A scene change resets the
 * time scale and ignores a second load made during it.
 */
using UnityEngine;
using Xunit;

public class BootTests : GameTest {
	[Fact]
	public void StartFadesIn_ThenTitleLoadsBehindTheFade() {
		Application.LoadLevelAsync("Start");
		Engine.Step();
		UIPanel fade = Find<UIPanel>("SceneManager/Fade");
		Assert.InRange(fade.alpha, 0.01f, 0.99f);
		Assert.False(Engine.Find("Start/Intersticial").activeSelf);
		// Full opacity comes while Start is still the loaded level; Title replaces it only
		// afterwards.
		Until(() => fade.alpha == 1f);
		Assert.Equal("Start", Application.loadedLevelName);
		Until(() => Application.loadedLevelName == "Title");
		Until(() => fade.alpha == 0f);
	}

	[Fact]
	public void TenStagesWithStars_ShowTheInterstitialAtStart() {
		SaveData.instance.data.stageStars.AddRange(new[] { 3, 3, 3, 3, 3, 3, 3, 3, 3, 3 });
		Application.LoadLevelAsync("Start");
		Engine.Step();
		Assert.True(Engine.Find("Start/Intersticial").activeSelf);
	}

	[Fact]
	public void LoadDuringASceneChange_IsIgnored_AndTimeScaleGoesBackToOne() {
		Boot();
		Time.timeScale = 0.5f;
		SceneManager2.instance.Load("StageSelect000");
		Assert.Equal(1f, Time.timeScale);
		SceneManager2.instance.Load("Game");
		Until(() => Application.loadedLevelName == "StageSelect000");
		Frames(40);
		Assert.Equal("StageSelect000", Application.loadedLevelName);
	}
}
