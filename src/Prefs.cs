/*
 * Store screen. Each purchase button shows a wait panel and hands the request to Locks. Each
 * result method then hides the wait panel and every message label, shows at most one message, and
 * refreshes the buttons from PlayerPrefs. Start registers this object as
 * Locks.notificationListener, and OnDisable unregisters it.
 */
using System;
using UnityEngine;

[Serializable]
public class Prefs : MonoBehaviour
{
	public GameObject fullGameButton;

	public UILabel fullGameButtonLabel;

	public GameObject fullGameDone;

	public GameObject specialButton;

	public UILabel specialButtonLabel;

	public GameObject specialDone;

	public GameObject gui;

	public GameObject wait;

	public GameObject iosPleaseWait;

	public GameObject amazonPleaseWait;

	public GameObject googlePlayPleaseWait;

	public UILabel purchaseFailedLabel;

	public UILabel unsupportedLabel;

	public UILabel purchasedPreviouslyLabel;

	public UILabel purchaseSuccessfulLabel;

	public UILabel restoreSuccessfulLabel;

	public UILabel restoreFailedLabel;

	public UILabel firstLevelButtonLabel;

	public UILabel secondLevelButtonLabel;

	public UILabel thirdLevelButtonLabel;

	public UILabel tooManyStarsLabel;

	public UILabel starsLabel;

	public GameObject restoreButton;

	public GameObject restoreLabel;

	public virtual void Start()
	{
		UpdateButtons();
		Locks.notificationListener = gameObject;
		// Only the en-US locale gets fixed price texts. Other locales keep the labels' preset
		// text.
		if (Locks.enUS)
		{
			fullGameButtonLabel.text = "$0.99";
			firstLevelButtonLabel.text = "$0.99";
			secondLevelButtonLabel.text = "$1.99";
			thirdLevelButtonLabel.text = "$2.99";
		}
	}

	public virtual void OnDisable()
	{
		// The listener is cleared only if it still points here, so a listener registered by
		// another object is kept.
		if (Locks.notificationListener == gameObject)
		{
			Locks.notificationListener = null;
		}
	}

	public virtual void PurchaseFailed(string error)
	{
		HideWaitScreen();
		// There are three outcomes. An error containing "Unknown Reason" shows the plain message,
		// and one containing "User cancelled" shows nothing. Any other error is appended, or the
		// plain message is shown when it is null or empty; for example, "Network down" gives
		// "Purchase Failed: Network down".
		if (!string.IsNullOrEmpty(error) && error.Contains("Unknown Reason"))
		{
			purchaseFailedLabel.text = "Purchase Failed";
			purchaseFailedLabel.gameObject.SetActive(true);
		}
		else if (string.IsNullOrEmpty(error) || !error.Contains("User cancelled"))
		{
			if (!string.IsNullOrEmpty(error))
			{
				purchaseFailedLabel.text = "Purchase Failed: " + error;
			}
			else
			{
				purchaseFailedLabel.text = "Purchase Failed";
			}

			purchaseFailedLabel.gameObject.SetActive(true);
		}

		UpdateButtons();
	}

	public virtual void PurchaseCancelled(string error)
	{
		HideWaitScreen();
		// Only a non-empty error is shown, word for word. Otherwise the screen just returns to the
		// GUI.
		if (!string.IsNullOrEmpty(error) && !error.Equals(string.Empty))
		{
			purchaseFailedLabel.text = error;
			purchaseFailedLabel.gameObject.SetActive(true);
		}

		UpdateButtons();
	}

	public virtual void InAppPurchasesUnsupported()
	{
		HideWaitScreen();
		unsupportedLabel.gameObject.SetActive(true);
		UpdateButtons();
	}

	public virtual void PurchaseSuccessful()
	{
		HideWaitScreen();
		purchaseSuccessfulLabel.gameObject.SetActive(true);
		UpdateButtons();
	}

	public virtual void AlreadyPurchased()
	{
		HideWaitScreen();
		purchasedPreviouslyLabel.gameObject.SetActive(true);
		UpdateButtons();
	}

	public virtual void RestoreSuccessful()
	{
		HideWaitScreen();
		restoreSuccessfulLabel.gameObject.SetActive(true);
		UpdateButtons();
	}

	public virtual void RestoreFailed()
	{
		HideWaitScreen();
		restoreFailedLabel.gameObject.SetActive(true);
		UpdateButtons();
	}

	public virtual void UpdateButtons()
	{
		// A stored 1 under "bought" hides the full-game and restore controls and shows the done
		// marker. Any other value, or none, shows them.
		bool bought = PlayerPrefs.GetInt("bought", 0) == 1;
		fullGameButton.SetActive(!bought);
		fullGameDone.SetActive(bought);
		restoreButton.SetActive(!bought);
		restoreLabel.SetActive(!bought);
		// Concatenating with the empty string turns the star count into text, with 0 when no count
		// is stored.
		starsLabel.text = string.Empty + PlayerPrefs.GetInt("stars", 0);
	}

	/// <summary>
	/// Also clears every message label, so each result handler starts from a blank screen.
	/// </summary>
	public virtual void HideWaitScreen()
	{
		wait.SetActive(false);
		gui.SetActive(true);
		purchaseFailedLabel.gameObject.SetActive(false);
		unsupportedLabel.gameObject.SetActive(false);
		purchasedPreviouslyLabel.gameObject.SetActive(false);
		purchaseSuccessfulLabel.gameObject.SetActive(false);
		restoreSuccessfulLabel.gameObject.SetActive(false);
		restoreFailedLabel.gameObject.SetActive(false);
		tooManyStarsLabel.gameObject.SetActive(false);
	}

	public virtual void ShowWaitScreen()
	{
		// Picks the store-specific wait panel. For any other store value, only the generic wait
		// object is shown.
		if (Locks.store == Store.Amazon)
		{
			iosPleaseWait.SetActive(false);
			amazonPleaseWait.SetActive(true);
		}
		else if (Locks.store == Store.GooglePlay)
		{
			iosPleaseWait.SetActive(false);
			googlePlayPleaseWait.SetActive(true);
		}
		else if (Locks.store == Store.iOS)
		{
			iosPleaseWait.SetActive(true);
		}

		wait.SetActive(true);
		gui.SetActive(false);
	}

	public virtual void OnWaitScreenCancel()
	{
		HideWaitScreen();
	}

	public virtual void OnFullGame()
	{
		ShowWaitScreen();
		Locks.PurchaseFullGame();
	}

	public virtual void OnSpecial()
	{
		ShowWaitScreen();
		Locks.PurchaseSpecial();
	}

	public virtual void OnStarsOne()
	{
		// Star purchases are refused above 5000 stars, while exactly 5000 still proceeds. The
		// warning is shown after HideWaitScreen, because that call clears this label too.
		if (PlayerPrefs.GetInt("stars", 0) > 5000)
		{
			HideWaitScreen();
			tooManyStarsLabel.gameObject.SetActive(true);
		}
		else
		{
			ShowWaitScreen();
			Locks.PurchaseStarsOne();
		}
	}

	public virtual void OnStarsTwo()
	{
		if (PlayerPrefs.GetInt("stars", 0) > 5000)
		{
			HideWaitScreen();
			tooManyStarsLabel.gameObject.SetActive(true);
		}
		else
		{
			ShowWaitScreen();
			Locks.PurchaseStarsTwo();
		}
	}

	public virtual void OnStarsThree()
	{
		if (PlayerPrefs.GetInt("stars", 0) > 5000)
		{
			HideWaitScreen();
			tooManyStarsLabel.gameObject.SetActive(true);
		}
		else
		{
			ShowWaitScreen();
			Locks.PurchaseStarsThree();
		}
	}

	public virtual void OnRestore()
	{
		ShowWaitScreen();
		Locks.RestorePurchase();
	}

	public virtual void OnDone()
	{
		PlayerPrefs.Save();
		Application.LoadLevel("MainMenu");
	}

	public virtual void Main()
	{
	}
}
