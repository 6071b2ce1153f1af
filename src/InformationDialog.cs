/*
 * A message window with a label. Type.GameOver is 3, which MainManager uses as an ad table id.
 */
using UnityEngine;

/// <summary>
/// お知らせダイアログ
/// </summary>
public class InformationDialog : MessageWindow {
	public enum Type {
		GameOver = 3,
	}
	public UILabel label;
}
