/*
 * Lays out the main menu's GUITexture elements in screen pixels when the scene starts, and
 * switches input on or off for the menu and its highlightable buttons. Start finds the Locks
 * object, registers this menu's GameObject with Locks, then sizes each element from one unit
 * derived from the screen. RestoreFinished and RestoreFailed turn an alert that is already showing
 * into a result message and block menu input while it shows.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Menu : MonoBehaviour
{
	public GUITexture background;
	public GUITexture buttonOptions;
	public GUITexture buttonPlay;
	public GUITexture buttonTutorial;
	public GUITexture buttonExit;
	public GUITexture menuLogo;
	public GUITexture buttonMoreGreatGames;
	public GUITexture menuPicture;
	public GUITexture backgroundCoin;
	public Alert alert;
	public Locks locks;
	public GUITexture buttonRestorePurchases;
	public bool loadingButtonActive;
	public bool popUpActive;
	public bool acceptInput = true;
	private bool alwaysTrue = true;
	public GUITexture restoreWaitAlertCancel;
	public GUITexture restoreWaitAlertOk;

	public virtual void Start()
	{
		Resources.UnloadUnusedAssets();
		SetAcceptInput(true);
		locks = (Locks)GameObject.Find("Locks").GetComponent(typeof(Locks));
		Locks.notificationListener = gameObject;
		Game.lastPlaneLocation = false;
		// unit is a tenth of the mean of width and height; for 1920x1080 it is (1080+1920)/2*0.1 =
		// 150, so a standard button is 450 by 150 pixels.
		float unit = Screen.height + Screen.width;
		unit /= 2;
		unit *= 0.1f;
		// Shared lower edge for the Play, Options and Tutorial row: 702 pixels on a 1080-high
		// screen.
		float y = Screen.height * 0.65f;
		buttonRestorePurchases.gameObject.SetActive(true);
		buttonExit.gameObject.SetActive(true);
		backgroundCoin.gameObject.SetActive(false);

		// pixelInset uses screen pixels measured from the lower-left corner, so larger y values
		// sit higher.
		background.pixelInset = new Rect(0, 0, Screen.width, Screen.height);
		buttonOptions.pixelInset = new Rect(Screen.width * 0.36f, y, unit * 3, unit);
		buttonPlay.pixelInset = new Rect(Screen.width * 0.05f, y, unit * 3, unit);
		buttonExit.pixelInset = new Rect(Screen.width * 0.67f, Screen.height * 0.1f, unit * 3, unit);
		buttonTutorial.pixelInset = new Rect(Screen.width * 0.67f, y, unit * 3, unit);
		buttonMoreGreatGames.pixelInset = new Rect(Screen.width * 0.5f, Screen.height * 0.3f, unit * 4, unit * 2);
		menuLogo.pixelInset = new Rect(Screen.width * 0.1f, Screen.height * 0.8f, unit * 6, unit * 1.4f);
		menuPicture.pixelInset = new Rect(Screen.width * 0f, Screen.height * 0f, unit * 8, unit * 4.8f);
		backgroundCoin.pixelInset = new Rect(Screen.width * 0.82f, Screen.height * 0.93f, unit * 2.5f, unit * 2.5f * 0.25f);
		buttonRestorePurchases.pixelInset = new Rect(Screen.width * 0.7f, Screen.height * 0.1f, unit * 3, unit * 3 / 6);
		if (Locks.device == Device.iPhone && Screen.width >= 1136)
		{
			buttonMoreGreatGames.pixelInset = new Rect(Screen.width * 0.63f, Screen.height * 0.25f, unit * 4, unit * 2);
		}
		buttonMoreGreatGames.pixelInset = new Rect(Screen.width * 0.59f, Screen.height * 0.33f, unit * 4, unit * 2);
		buttonRestorePurchases.pixelInset = new Rect(Screen.width * 0.67f, Screen.height * 0.9f, unit * 3, unit * 3 / 6);
	}

	/// <summary>
	/// Stores the flag and copies it to the HighlightButton of five buttons; each of those objects
	/// must carry that component, or the cast yields null and the assignment throws.
	/// </summary>
	public virtual void SetAcceptInput(bool accept)
	{
		acceptInput = accept;
		((HighlightButton)buttonPlay.GetComponent(typeof(HighlightButton))).acceptInput = accept;
		((HighlightButton)buttonOptions.GetComponent(typeof(HighlightButton))).acceptInput = accept;
		((HighlightButton)buttonTutorial.GetComponent(typeof(HighlightButton))).acceptInput = accept;
		((HighlightButton)buttonExit.GetComponent(typeof(HighlightButton))).acceptInput = accept;
		((HighlightButton)buttonRestorePurchases.GetComponent(typeof(HighlightButton))).acceptInput = accept;
	}

	public virtual IEnumerator RestoreFinished()
	{
		// Acts only if the alert is showing when the coroutine starts; after the six-second wait
		// it swaps in the success message without checking again.
		if (alert.gameObject.activeInHierarchy)
		{
			yield return new WaitForSeconds(6);
			SetAcceptInput(false);
			alert.gameObject.SetActive(false);
			// Hiding, resetting and setting up again with only the success flag raised rebuilds
			// the alert as a fresh message before it is shown.
			alert.Reset();
			alert.restoreSuccess = true;
			alert.Setup();
			alert.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Same swap as RestoreFinished, but immediate and with the failure flag; a hidden alert is
	/// left alone.
	/// </summary>
	public virtual void RestoreFailed()
	{
		if (alert.gameObject.activeInHierarchy)
		{
			SetAcceptInput(false);
			alert.gameObject.SetActive(false);
			alert.Reset();
			alert.restoreFailed = true;
			alert.Setup();
			alert.gameObject.SetActive(true);
		}
	}

	public virtual void Main()
	{
	}
}
