using UnityEngine;
/// <summary>
/// A menu button's highlight; the menus turn it off while presses are ignored.
/// </summary>
[System.Serializable]
public class HighlightButton : MonoBehaviour {
	public bool acceptInput ;
	
}
