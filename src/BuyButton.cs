/*
 * Maps item categories to sprite names and adds granted amounts to the save data, saving after
 * every call.
 */
using UnityEngine;

/// <summary>
/// アイテムの種類・アイコン・付与
/// </summary>
public class BuyButton : MonoBehaviour {
	public enum Category {
		ContinueTicket,
		LifeUp,
		Hammer,
		Rainbow,
		LifeLimitPlus,
		Diamond_1,
		StageUnlock,
	}
	/// <summary>
	/// Order must follow Category, so index 0 is ContinueTicket and index 6 is StageUnlock.
	/// </summary>
	private static readonly string[] spriteNames = { "continue", "life", "hammer", "rainbow", "life_limit_plus", "diamond_1", "stage_unlock" };

	public static void SetSpriteName(UISprite sprite, Category category, int elementId) {
		// A category outside the table leaves the sprite as it was.
		if(0 <= category && (int)category < spriteNames.Length) {
			sprite.spriteName = spriteNames[(int)category];
		}
	}

	/// <summary>
	/// volume is added as given. A category with no case changes nothing, but the save is still
	/// written.
	/// </summary>
	public static void GetItem(Category category, int elementId, int volume) {
		SaveData.Data data = SaveData.instance.data;
		switch(category) {
		case Category.ContinueTicket:	data.continuePoint		+= volume; break;
		case Category.LifeUp:			data.chancePoint		+= volume; break;
		case Category.Hammer:			data.hammerPoint		+= volume; break;
		case Category.Rainbow:			data.rainbowPoint		+= volume; break;
		case Category.LifeLimitPlus:	data.lifeLimitPoint		+= volume; break;
		case Category.Diamond_1:		data.diamondPoint		+= volume; break;
		case Category.StageUnlock:		data.stageUnlockPoint	+= volume; break;
		}
		SaveData.instance.Save();
	}
}
