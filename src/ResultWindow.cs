/*
 * Shows the game-over result: Open activates the window and its filter, then Update fades the logo
 * in over about one second, after which the final score is written and the inner window opens.
 */
using UnityEngine;
using System;

public class ResultWindow : MonoBehaviour {
	public Score score;
	public UILabel scoreLabel;
	public UISprite resultLogo;
	public bool resultLogoFade;
	public bool rankingSendFlag;
	
	public Window window;
	
	public GameObject Filter;	
	public TouchMessage retryButton;

	public UISprite retryLogo;

	void Awake () {
		InitOpenAnimation();
	}
	
	void Start () {
	}

	void Update () {
		UpdateOpenAnimation();
	}
	
	public void InitOpenAnimation () {
		
		// Awake runs this, so the window starts inactive with a transparent logo until Open.
		if(gameObject.activeSelf) {
			gameObject.SetActive(false);
			Filter.gameObject.SetActive(false);
		}
		
		resultLogo.alpha = 0.0f;
		resultLogoFade   = false;

		window.Init();
		
	}
	
	private void UpdateOpenAnimation () {
		if(resultLogoFade) {
			resultLogo.alpha += Time.deltaTime;
			
			if(resultLogo.color.a >= 1.0f) {
				resultLogoFade  = false;
				ResultFadeFinish();
			}
		}
	}
	
	public void Open () {
		// While a fade is already running, repeated calls do nothing.
		if(resultLogoFade) {
			return;
		}
		
		resultLogoFade = true;

		if(!gameObject.activeSelf) {
			gameObject.SetActive(true);
		}
		
		if(!Filter.gameObject.activeSelf) {
			Filter.gameObject.SetActive(true);
		}

		MainManager.instance.OpenInformationDialog(InformationDialog.Type.GameOver);
		// Restores the normal time scale so the fade, which uses Time.deltaTime, advances.
		Time.timeScale = 1.0f;
	}
		
	private void ResultFadeFinish () {
		if(scoreLabel != null) {
			scoreLabel.text = score.currentValue.ToString();
		}
		
		window.Open();
	}
}
