// Stand-in for NGUI, the UI toolkit the scenes use: not NGUI, only the members the scripts call.
// Widgets keep what is set on them; nothing is drawn.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public enum Effect { None, Outline }

	public string text = "";
	public int fontSize;
	public Effect effectStyle;
}

public class UISprite : MonoBehaviour
{
	public Color color = Color.white;
}

public class UIToggle : MonoBehaviour
{
	public bool value;
}

public class UIPopupList : MonoBehaviour
{
	public string value;
}

public class UISlider : MonoBehaviour
{
	public float value;
	// The older name of value.
	public float sliderValue { get { return value; } set { this.value = value; } }
}

public class UITweener : MonoBehaviour
{
	// How often the tween was played.
	public int plays;

	public void ResetToBeginning() { }
	public void Play(bool forward) { plays++; }
}
