// The menu scenes' jobs: main menu, options, store, about screen and back button.
using Billing;
using UnityEngine;
using Xunit;

public class MenuTests : EngineTest
{
	/// <summary>
	/// Builds the store and hides its wait panel before the first frame, so each test can see
	/// whether a purchase call shows it again.
	/// </summary>
	Prefs Store()
	{
		var prefs = Wired<Prefs>();
		prefs.iosPleaseWait.SetActive(false);
		PlayerLoop.Run(1);
		return prefs;
	}

	[Fact]
	public void TheStoreShowsItsUnpaidAnswers()
	{
		Prefs prefs = Store();
		// Without a paying store, buying the full game shows the wait panel and a "No payment was
		// made" failure, and leaves the buy button in place.
		prefs.OnFullGame();
		Assert.True(prefs.iosPleaseWait.activeSelf);
		Assert.False(prefs.wait.activeSelf);
		Assert.True(prefs.purchaseFailedLabel.gameObject.activeSelf);
		Assert.Equal("Purchase Failed: No payment was made", prefs.purchaseFailedLabel.text);
		Assert.True(prefs.fullGameButton.activeSelf && !prefs.fullGameDone.activeSelf);
		// A failed restore shows its own label and hides the purchase failure; nothing is marked
		// as bought.
		prefs.OnRestore();
		Assert.True(prefs.restoreFailedLabel.gameObject.activeSelf);
		Assert.False(prefs.purchaseFailedLabel.gameObject.activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt("bought"));
	}

	[Fact]
	public void PurchaseErrorsAreWordedByKind()
	{
		Prefs prefs = Store();
		UILabel label = prefs.purchaseFailedLabel;
		// Any reason other than a cancel shows a plain "Purchase Failed", even null; a user cancel
		// hides the label.
		prefs.PurchaseFailed("Unknown Reason (code 3)");
		Assert.Equal("Purchase Failed", label.text);
		label.text = "";
		prefs.PurchaseFailed(null);
		Assert.Equal("Purchase Failed", label.text);
		Assert.True(label.gameObject.activeSelf);
		prefs.PurchaseFailed("User cancelled");
		Assert.False(label.gameObject.activeSelf);
		// An empty cancel reason hides the label; a non-empty one is shown as it is.
		prefs.PurchaseCancelled("");
		Assert.False(label.gameObject.activeSelf);
		prefs.PurchaseCancelled("Cancelled by the store");
		Assert.Equal("Cancelled by the store", label.text);
		Assert.True(label.gameObject.activeSelf);
	}

	[Fact]
	public void StarPacksAreRefusedAbove5000Stars()
	{
		PlayerPrefs.SetInt("stars", 5001);
		Prefs prefs = Store();
		Assert.Equal("5001", prefs.starsLabel.text);
		// Above 5000 stars, a pack is refused before the store is contacted; at exactly 5000, the
		// purchase goes ahead and fails as unpaid.
		prefs.OnStarsOne();
		Assert.True(prefs.tooManyStarsLabel.gameObject.activeSelf);
		Assert.False(prefs.iosPleaseWait.activeSelf || prefs.purchaseFailedLabel.gameObject.activeSelf);
		PlayerPrefs.SetInt("stars", 5000);
		prefs.OnStarsThree();
		Assert.True(prefs.iosPleaseWait.activeSelf && prefs.purchaseFailedLabel.gameObject.activeSelf);
		Assert.False(prefs.tooManyStarsLabel.gameObject.activeSelf);
	}

	[Fact]
	public void APaidFullGameHidesItsButton()
	{
		// Makes the test store accept payments, so the full game purchase succeeds.
		AppStore.PayForTest(true);
		Prefs prefs = Store();
		prefs.OnFullGame();
		Assert.True(prefs.purchaseSuccessfulLabel.gameObject.activeSelf);
		Assert.False(prefs.fullGameButton.activeSelf || prefs.restoreButton.activeSelf);
		Assert.True(prefs.fullGameDone.activeSelf);
		prefs.OnDone();
		// The path is assigned to itself just before reading the saved values, so the check is
		// meant to be on the stored preferences.
		PlayerPrefs.path = PlayerPrefs.path;
		Assert.Equal(1, PlayerPrefs.GetInt("bought"));
		Assert.Equal("MainMenu", Application.requestedLevel);
		PlayerLoop.NewScene();
		// Once a new scene starts, no notification listener is left on Locks.
		Assert.Null(Locks.notificationListener);
	}

	[Fact]
	public void TheMainMenuLaysOutItsButtonsAndShowsTheRestoreResult()
	{
		Screen.width = 1136;
		Screen.height = 640;
		Make<Locks>("Locks");
		var alert = Wired<Alert>();
		var menu = Wired<Menu>();
		menu.alert = alert;
		Game.lastPlaneLocation = true;
		PlayerLoop.Run(1);
		// The integer sum halves to 888, so unit is 88.8; the play button is expected at x 56.8, y
		// 416, size 266.4 × 88.8.
		float unit = (1136 + 640) / 2 * 0.1f;
		Rect play = menu.buttonPlay.pixelInset;
		Assert.Equal(new[] { 1136 * 0.05f, 640 * 0.65f, unit * 3, unit }, new[] { play.x, play.y, play.width, play.height });
		Assert.Equal(640 * 0.9f, menu.buttonRestorePurchases.pixelInset.y);
		// The menu's first frame clears lastPlaneLocation.
		Assert.False(Game.lastPlaneLocation);
		Assert.True(menu.buttonPlay.GetComponent<HighlightButton>().acceptInput);
		// With the alert hidden, a restore result leaves the menu accepting input.
		alert.gameObject.SetActive(false);
		Locks.RestorePurchase();
		Assert.True(menu.acceptInput);
		// Does what the restore button does: reset the alert, mark it waiting, set it up, show it,
		// then restore.
		void RestoreButton()
		{
			alert.Reset();
			alert.restoreWait = true;
			alert.Setup();
			alert.gameObject.SetActive(true);
			Locks.RestorePurchase();
		}
		RestoreButton();
		// While the alert is up, the exit button refuses input; a failed restore shows the failed
		// background and the OK button.
		Assert.False(menu.buttonExit.GetComponent<HighlightButton>().acceptInput);
		Assert.True(alert.restoreFailed && alert.restoreFailedBackground.enabled && alert.restoreAlertButtonOk.enabled);
		Assert.Equal(30, alert.alertRewardText.fontSize);
		AppStore.PayForTest(true);
		Locks.PurchaseFullGame();
		RestoreButton();
		// After the full game is bought, a restore succeeds, but the success only replaces the
		// wait between 5.9 and 6.1 seconds.
		Seconds(5.9f);
		Assert.True(alert.restoreWaitBackground.enabled && !alert.restoreSuccess);
		Seconds(0.2f);
		Assert.True(alert.restoreSuccess && alert.restoreSuccessBackground.enabled && !alert.restoreFailed);
		Assert.DoesNotContain("no receiver", log.ToString());
	}

	[Fact]
	public void OptionsShowPreviewExplainAndSaveTheStoredChoices()
	{
		// The stored choices must appear in the widgets: free flight drives the unlimited fuel
		// toggle, and saving writes the never-crash toggle to optioneasymode.
		PlayerPrefs.SetString("optionjoystick", "Accelerometer");
		PlayerPrefs.SetString("optionenvironment", "Night");
		PlayerPrefs.SetInt("optionsound", 0);
		PlayerPrefs.SetInt("optionfreeflight", 1);
		PlayerPrefs.SetFloat("optionsensitivity", 0.8f);
		var options = Wired<MenuOptions>();
		options.pleaseWait.SetActive(false);
		PlayerLoop.Run(1);
		Assert.Equal("Accelerometer", options.controlList.value);
		Assert.Equal("Night", options.timeOfDayList.value);
		Assert.False(options.soundToggle.value || options.nevercrashToggle.value);
		Assert.True(options.unlimitedFuelToggle.value);
		Assert.Equal(0.8f, options.sensitivitySlider.value);
		Assert.False(options.easyModeExplanation.activeSelf || options.freeFlightExplanation.activeSelf);
		// Each explanation panel replaces the options GUI and closes the other one; OK brings the
		// GUI back.
		options.OnEasyModeQustion();
		Assert.True(options.easyModeExplanation.activeSelf && !options.gui.activeSelf);
		options.OnFreeFlightQuestion();
		Assert.True(options.freeFlightExplanation.activeSelf && !options.easyModeExplanation.activeSelf);
		options.OnOK();
		Assert.True(options.gui.activeSelf && !options.freeFlightExplanation.activeSelf);
		options.soundToggle.value = true;
		options.nevercrashToggle.value = true;
		AudioListener.volume = 0;
		// With sound on, OnSound restores the listener volume to 1.
		options.OnSound();
		Assert.Equal(1, AudioListener.volume);
		options.OnDone();
		Assert.Equal("MainMenu", Application.requestedLevel);
		Assert.False(options.gui.activeSelf || options.pleaseWait.activeSelf);
		PlayerPrefs.path = PlayerPrefs.path;
		Assert.Equal(new[] { 1, 1, 1, 1 }, new[] { PlayerPrefs.GetInt("optionsound"), PlayerPrefs.GetInt("optioneasymode"), PlayerPrefs.GetInt("optionfreeflight"), PlayerPrefs.GetInt("seenoptions") });
		Assert.Equal(0.8f, PlayerPrefs.GetFloat("optionsensitivity"));
		// Coming from plane select sends Done to the game level instead, shows the wait panel and
		// clears the flag; the game then starts in easy mode.
		Locks.launchingOptionsFromPlaneSelect = true;
		options.OnDone();
		Assert.Equal("game", Application.requestedLevel);
		Assert.True(options.pleaseWait.activeSelf);
		Assert.False(Locks.launchingOptionsFromPlaneSelect);
		Play();
		Assert.True(settings.easyMode);
	}

	[Fact]
	public void TheAboutScreenGoesBackOrToTheStudio()
	{
		var about = Make<AboutScreen>();
		// The about button opens the studio's site, and Done returns to the main menu.
		about.OnAbout();
		Assert.Equal("http://www.gamestudio.example", Application.openedURL);
		about.OnDone();
		Assert.Equal("MainMenu", Application.requestedLevel);
	}

	[Fact]
	public void TheBackButtonLoadsItsLevelOnRelease()
	{
		Locks.device = Device.AndroidPhone;
		var back = Make<BackButton>("Back");
		back.gameObject.AddComponent<GUITexture>();
		back.gameObject.AddComponent<HighlightButton>();
		back.levelToLoad = "PlaneSelect";
		PlayerLoop.Run(1);
		// On a 1024 × 768 Android phone, side is 107.52 and width is min(174.08, 119.04) = 119.04,
		// so the inset is x 904.576, y 587.8656, width 107.52.
		float side = 768 * 0.14f, width = Mathf.Min(1024 * 0.17f, 768 * 0.155f);
		Rect inset = back.guiTexture.pixelInset;
		Assert.Equal(new[] { 1024 - (side + width * 0.1f), 768 - (side + width * 0.61f), side }, new[] { inset.x, inset.y, inset.width });
		// With input off, a release neither loads a level nor lights the button.
		back.SetAcceptInput(false);
		Release(back);
		Assert.False(back.GetComponent<HighlightButton>().acceptInput);
		Assert.Null(Application.requestedLevel);
		back.SetAcceptInput(true);
		// A Began touch alone loads nothing; only the release loads the level.
		Input.touches = new[] { new Touch { phase = TouchPhase.Began, position = inset.center } };
		PlayerLoop.Run(1);
		Assert.Null(Application.requestedLevel);
		Release(back);
		Assert.Equal("PlaneSelect", Application.requestedLevel);
	}
}
