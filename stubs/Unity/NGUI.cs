// Stand-in for NGUI's widgets (global namespace, as NGUI has it): plain values, no drawing.
using UnityEngine;

public class UIWidget : MonoBehaviour {
	public Color color = Color.white;
	/// <summary>
	/// Only stores the alpha; NGUI's widget also marks itself changed for redrawing.
	/// </summary>
	public float alpha { get { return color.a; } set { color.a = value; } }
}

public class UILabel : UIWidget {
	public string text = "";
	internal override string Describe() { return "\"" + text.Replace("\n", "\\n") + "\""; }
}

public class UISprite : UIWidget {
	public string spriteName = "";
	internal override string Describe() { return "[" + spriteName + " a=" + alpha.ToString("0.00") + "]"; }
}

public class UIPanel : MonoBehaviour {
	private float panelAlpha = 1f;
	public float alpha { get { return panelAlpha; } set { panelAlpha = System.Math.Clamp(value, 0f, 1f); } }
	public Vector4 clipRange;
	internal override string Describe() { return "(panel a=" + alpha.ToString("0.00") + ")"; }
}

public class UIDragPanelContents : MonoBehaviour {}

public class SpringPanel : MonoBehaviour {}
