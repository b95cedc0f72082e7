/*
 * A corner back button that loads a named scene when a touch ends on its texture. It needs a
 * GUITexture and a HighlightButton on the same object. SetAcceptInput switches input on or off for
 * both.
 */
using UnityEngine;
[System.Serializable]
public class BackButton : MonoBehaviour {
	public Settings settings ;
	
	public string levelToLoad ;
	
	public bool acceptInput ;
	
	private HighlightButton highlight ;
	
	private bool alwaysTrue ;
	
	public BackButton ()  {
		this.acceptInput = true;
		this.alwaysTrue = true;
	}
	
	public virtual  void  Start ()  {
		highlight = (HighlightButton)gameObject.GetComponent(typeof(HighlightButton)) ;
		acceptInput = true;
		highlight.acceptInput = true;
		// The size base is the smaller of 17% of the width and 15.5% of the height. On 1920×1080
		// that is min(326.4, 167.4) = 167.4, which keeps the button near the top-right corner.
		var width = Mathf.Min(Screen.width * 0.17f, Screen.height * 0.155f);
		// Android tablets get a square 10% of the screen height. Android phones get 14%, pulled
		// further in. Every other device gets 14% at the default offset.
		if (Locks.device == Device.AndroidTablet) guiTexture.pixelInset = new Rect(Screen.width - width * 0.8f, Screen.height - width * 1.2f, Screen.height * 0.1f, Screen.height * 0.1f); else if (Locks.device == Device.AndroidPhone) {
			var bWidth = Screen.height * 0.14f;
			guiTexture.pixelInset = new Rect(Screen.width - (bWidth + width * 0.1f), Screen.height - (bWidth + width * 0.61f), bWidth, bWidth);
		}
		 else guiTexture.pixelInset = new Rect(Screen.width - width, Screen.height - width * 1.4f, Screen.height * 0.14f, Screen.height * 0.14f);
	}
	
	public virtual  void  SetAcceptInput ( bool  accept )  {
		acceptInput = accept;
		// The highlight may be absent here, although Start assumes it exists.
		if (highlight) highlight.acceptInput = accept;
	}
	
	public virtual  void  Update ()  {
		if (!acceptInput) return;
		var touchPosition = default( Vector2 );
		foreach (var touch in Input.touches) {
			touchPosition = touch.position;
			// Only a touch that lifts inside the texture counts, so dragging off the button before
			// release does nothing.
			if (touch.phase == TouchPhase.Ended && guiTexture.HitTest(touchPosition)) Application.LoadLevel(levelToLoad);
		}
	}
	
	public virtual void Main ()  {
	}
	
}
