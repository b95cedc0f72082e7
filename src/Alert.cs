/*
 * Lays out and shows modal alert panels, whose sizes scale from a screen-relative unit. Callers
 * set one of the boolean flags and then call Setup. Setup positions every panel and button and
 * hides them all. It then shows only the panel for the first flag that is true, checked in this
 * order: missionSuccess, autoLand, restoreSuccess, restoreFailed, restoreWait. Reset clears every
 * flag so the next Setup call shows nothing.
 */
using UnityEngine;
[System.Serializable]
public class Alert : MonoBehaviour {
	public GUITexture missionSuccessBackground ;
	
	public GUITexture restoreFailedBackground ;
	
	public GUITexture restoreWaitBackground ;
	
	public GUITexture restoreSuccessBackground ;
	
	public GUITexture autoLandBackground ;
	
	public GUITexture alertButtonCancel ;
	
	public GUITexture alertButtonNo ;
	
	public GUITexture alertButtonOk ;
	
	public GUITexture missionSuccessAlertButtonOk ;
	
	public GUITexture restoreAlertButtonOk ;
	
	public GUITexture restoreAlertButtonCancel ;
	
	public GUITexture alertButtonYes ;
	
	public GUITexture alertButtonUnlock ;
	
	public GUIText alertRewardText ;
	
	/// <summary>
	/// These flags choose the panel in Setup. When more than one is true, only the earliest in
	/// Setup's else-if chain is shown.
	/// </summary>
	public bool autoLand ;
	
	public bool missionSuccess ;
	
	public bool restoreFailed ;
	
	public bool restoreSuccess ;
	
	public bool restoreWait ;
	
	/// <summary>
	/// Returns a tenth of the mean of the screen width and height. For a 1024×768 screen this is
	/// (1024 + 768) / 2 × 0.1 = 89.6 pixels.
	/// </summary>
	public virtual  float GetFactor ()  {
		float unit = Screen.height + Screen.width;
		unit /= 2;
		unit *= 0.1f;
		return unit;
	}
	
	/// <summary>
	/// Only clears the flags. Textures stay as they are until Setup is called again.
	/// </summary>
	public virtual  void  Reset ()  {
		autoLand = false;
		missionSuccess = false;
		restoreFailed = false;
		restoreSuccess = false;
		restoreWait = false;
	}
	
	/// <summary>
	/// Each visible panel is hidden before a branch below re-enables one. Calling Setup again after
	/// changing flags swaps the panel rather than stacking panels.
	/// </summary>
	public virtual  void  Setup ()  {
		var unit = GetFactor();
		// This is five units square: 448 pixels on a 1024×768 screen. It is centred for mission
		// success, and sits at the bottom-left with a 45-pixel drop for auto-land.
		var bigButton = unit * 5;
		var offset = 45;
		missionSuccessBackground.pixelInset = new Rect((Screen.width - bigButton) / 2, (Screen.height - bigButton) / 2, bigButton, bigButton);
		autoLandBackground.pixelInset = new Rect(0, -offset, bigButton, bigButton);
		missionSuccessBackground.enabled = false;
		autoLandBackground.enabled = false;
		// These insets stack two button rows: Ok, Yes and Unlock at 1.5 units, and Cancel and No
		// at 0.2 units, each 3 units wide and 1 unit high.
		alertButtonOk.pixelInset = new Rect(unit, unit * 1.5f, unit * 3, unit);
		alertButtonYes.pixelInset = new Rect(unit, unit * 1.5f, unit * 3, unit);
		alertButtonUnlock.pixelInset = new Rect(unit, unit * 1.5f, unit * 3, unit);
		alertButtonCancel.pixelInset = new Rect(unit, unit * 0.2f, unit * 3, unit);
		alertButtonNo.pixelInset = new Rect(unit, unit * 0.2f, unit * 3, unit);
		missionSuccessAlertButtonOk.enabled = false;
		alertButtonOk.enabled = false;
		alertButtonYes.enabled = false;
		alertButtonUnlock.enabled = false;
		alertButtonCancel.enabled = false;
		alertButtonNo.enabled = false;
		// The restore textures go through SetEnabled, which skips unassigned fields. The other
		// textures are dereferenced directly and must be assigned.
		SetEnabled(restoreAlertButtonOk, false);
		SetEnabled(restoreAlertButtonCancel, false);
		SetEnabled(restoreSuccessBackground, false);
		SetEnabled(restoreFailedBackground, false);
		SetEnabled(restoreWaitBackground, false);
		// The reward text font and position depend on the device. iPad and Android use 60 point
		// and iPhone uses 30. Screens narrower than the thresholds move the text closer to centre,
		// and small Android screens also anchor it middle-left.
		if (Locks.device == Device.iPad) {
			alertRewardText.pixelOffset = new Vector2(Screen.width / 2 + unit * 0.25f, Screen.height / 2 - unit * 0.27f);
			alertRewardText.material.color = Color.white;
			alertRewardText.enabled = false;
			alertRewardText.fontSize = 60;
			if (Screen.width <= 1024) alertRewardText.pixelOffset = new Vector2(Screen.width / 2 + unit * 0.25f, Screen.height / 2 - unit * 0.11f);
		}
		 else if (Locks.device == Device.iPhone) {
			alertRewardText.pixelOffset = new Vector2(Screen.width / 2 + unit * 0.25f, Screen.height / 2 - unit * 0.27f);
			alertRewardText.material.color = Color.white;
			alertRewardText.enabled = false;
			alertRewardText.fontSize = 30;
		}
		 else if (Locks.os == OS.Android) {
			alertRewardText.pixelOffset = new Vector2(Screen.width / 2 + unit * 0.25f, Screen.height / 2 - unit * 0.27f);
			alertRewardText.material.color = Color.white;
			alertRewardText.enabled = false;
			alertRewardText.fontSize = 60;
			if (Screen.width < 1300) {
				alertRewardText.anchor = TextAnchor.MiddleLeft;
				alertRewardText.pixelOffset = new Vector2(Screen.width / 2 + unit * 0.25f, Screen.height / 2 - unit * 0.43f);
			}
		}
		if (missionSuccess) {
			missionSuccessBackground.enabled = true;
			missionSuccessAlertButtonOk.enabled = true;
			alertRewardText.enabled = true;
			missionSuccessAlertButtonOk.pixelInset = new Rect(Screen.width / 2 - unit * 1.5f, Screen.height / 2 - unit * 2.1f, unit * 3, unit);
		}
		 else if (autoLand) {
			autoLandBackground.enabled = true;
			alertButtonYes.enabled = true;
			alertButtonNo.enabled = true;
			// On auto-land, both buttons shift down by the same 45 − 10 pixels as the panel, so
			// they stay aligned with it.
			alertButtonYes.pixelInset = new Rect(unit, unit * 1.5f - offset + 10, unit * 3, unit);
			alertButtonNo.pixelInset = new Rect(unit, unit * 0.2f - offset + 10, unit * 3, unit);
		}
		 else if (restoreSuccess) {
			restoreSuccessBackground.enabled = true;
			restoreAlertButtonOk.enabled = true;
			// Each restore panel is 4 by 5 units, centred on screen. Its Ok button is 2 units wide
			// and 0.6 units high, placed 1.5 units below centre.
			restoreSuccessBackground.pixelInset = new Rect(Screen.width / 2 - unit * 2, Screen.height / 2 - unit * 2.5f, unit * 4, unit * 5);
			restoreAlertButtonOk.pixelInset = new Rect(Screen.width / 2 - unit, Screen.height / 2 - unit * 1.5f, unit * 2, unit * 2 * 0.3f);
		}
		 else if (restoreFailed) {
			restoreFailedBackground.enabled = true;
			restoreAlertButtonOk.enabled = true;
			restoreFailedBackground.pixelInset = new Rect(Screen.width / 2 - unit * 2, Screen.height / 2 - unit * 2.5f, unit * 4, unit * 5);
			restoreAlertButtonOk.pixelInset = new Rect(Screen.width / 2 - unit, Screen.height / 2 - unit * 1.5f, unit * 2, unit * 2 * 0.3f);
		}
		 else if (restoreWait) {
			restoreWaitBackground.enabled = true;
			restoreWaitBackground.pixelInset = new Rect(Screen.width / 2 - unit * 2, Screen.height / 2 - unit * 2.5f, unit * 4, unit * 5);
		}
	}
	
	/// <summary>
	/// Does nothing when the texture reference is missing or destroyed.
	/// </summary>
	public virtual  void  SetEnabled ( GUITexture guiTexture , bool  enable )  {
		if (guiTexture) guiTexture.enabled = enable;
	}
	
	public virtual void Main ()  {
	}
	
}
