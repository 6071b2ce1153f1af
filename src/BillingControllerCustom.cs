/*
 * Credits a purchased product to the saved player data when the billing base class reports
 * success, then saves. Success picks an amount by billingProductId: diamond packs add to
 * diamondPoint, and the continue ticket and life point products add to continuePoint. Failure and
 * Finally do nothing, and each click first initializes billing with the saved user id before
 * running the base handler.
 */
using UnityEngine;
using Cross.Android;
using Cross;
using ObveZa.MonoBehaviour.WWW.Json;

public class BillingControllerCustom : BillingController {

	public override void Success (JsonOperation jo)
	{
		switch (billingProductId) {
		case BillingProductId.diamond1:
			SaveData.instance.data.diamondPoint += 5;
			break;
		case BillingProductId.diamond2:
			SaveData.instance.data.diamondPoint += 30;
			break;
		case BillingProductId.diamond3:
			SaveData.instance.data.diamondPoint += 60;
			break;
		case BillingProductId.diamond4:
			SaveData.instance.data.diamondPoint += 150;
			break;
		case BillingProductId.diamond5:
			SaveData.instance.data.diamondPoint += 300;
			break;
		case BillingProductId.diamond6:
			SaveData.instance.data.diamondPoint += 420;
			break;
		case BillingProductId.stageunlock:
			int point = 15;
			if(SaveData.instance.data.playLockStage == 35)
			{
				point = 25;
			}
			break;
		case BillingProductId.continueticket:
			SaveData.instance.data.continuePoint += 1;
			break;

		case BillingProductId.lifepoint:
			SaveData.instance.data.continuePoint += 5;
			break;
		}

		// Save runs after every branch, including product ids with no case here, so the data is
		// written even when nothing changed.
		SaveData.instance.Save();
	}
	
	public override void Failure (JsonOperation jo)
	{
	}

	public override void Finally (JsonOperation jo)
	{
	}

	protected override void OnClickExecute ()
	{
		BillingController.Initialize(SaveData.instance.data.user_id);
		base.OnClickExecute ();
	}
}
