/*
 * Options screen. Start loads the saved choices from PlayerPrefs into the widgets, with first-run
 * defaults, and OnDone writes them back, saves, and loads the next scene. The question handlers
 * swap the main panel for one of two explanation panels, and OnOK swaps back. HideScreen hides all
 * three before a scene load.
 */
using System;
using UnityEngine;

[Serializable]
public class MenuOptions : MonoBehaviour
{
	public UIPopupList controlList;

	public UIPopupList timeOfDayList;

	public UIToggle soundToggle;

	public UIToggle nevercrashToggle;

	public UIToggle unlimitedFuelToggle;

	public UISlider sensitivitySlider;

	public GameObject mainCamera;

	public GameObject gui;

	public GameObject easyModeExplanation;

	public GameObject freeFlightExplanation;

	public GameObject pleaseWait;

	public virtual void Start()
	{
		mainCamera.SetActive(true);
		easyModeExplanation.SetActive(false);
		freeFlightExplanation.SetActive(false);
		controlList.value = PlayerPrefs.GetString("optionjoystick", "Joystick");
		timeOfDayList.value = PlayerPrefs.GetString("optionenvironment", "Day");
		// Booleans are stored as 0 or 1 ints. Sound defaults to on and the other two toggles
		// default to off.
		soundToggle.value = PlayerPrefs.GetInt("optionsound", 1) == 1;
		// The toggle shows "never crash", which easy mode is, so it is checked when easy mode is
		// stored as 1.
		nevercrashToggle.value = PlayerPrefs.GetInt("optioneasymode", 0) == 1;
		unlimitedFuelToggle.value = PlayerPrefs.GetInt("optionfreeflight", 0) == 1;
		sensitivitySlider.sliderValue = PlayerPrefs.GetFloat("optionsensitivity", 0.5f);
	}

	public virtual void OnOK()
	{
		gui.SetActive(true);
		easyModeExplanation.SetActive(false);
		freeFlightExplanation.SetActive(false);
	}

	public virtual void OnDone()
	{
		// These keys must match the ones read in Start, or the choice is not restored on the next
		// visit.
		PlayerPrefs.SetString("optionjoystick", controlList.value);
		PlayerPrefs.SetString("optionenvironment", timeOfDayList.value);
		PlayerPrefs.SetInt("optionsound", !soundToggle.value ? 0 : 1);
		PlayerPrefs.SetInt("optioneasymode", !nevercrashToggle.value ? 0 : 1);
		PlayerPrefs.SetInt("optionfreeflight", !unlimitedFuelToggle.value ? 0 : 1);
		PlayerPrefs.SetFloat("optionsensitivity", sensitivitySlider.sliderValue);
		// Records that the options were confirmed.
		PlayerPrefs.SetInt("seenoptions", 1);
		PlayerPrefs.Save();
		if (Locks.launchingOptionsFromPlaneSelect)
		{
			// The flag is cleared before loading, so a later visit from the main menu returns
			// there. Only the route into the game shows the wait panel.
			Locks.launchingOptionsFromPlaneSelect = false;
			HideScreen(true);
			Application.LoadLevel("game");
		}
		else
		{
			HideScreen(false);
			Application.LoadLevel("MainMenu");
		}
	}

	public virtual void OnSound()
	{
		// Applies the toggle to the volume at once. It is only persisted by OnDone.
		AudioListener.volume = !soundToggle.value ? 0 : 1;
	}

	public virtual void OnEasyModeQustion()
	{
		gui.SetActive(false);
		easyModeExplanation.SetActive(true);
		freeFlightExplanation.SetActive(false);
	}

	public virtual void OnFreeFlightQuestion()
	{
		gui.SetActive(false);
		easyModeExplanation.SetActive(false);
		freeFlightExplanation.SetActive(true);
	}

	public virtual void HideScreen(bool showLoadingPleaseWait)
	{
		gui.SetActive(false);
		easyModeExplanation.SetActive(false);
		freeFlightExplanation.SetActive(false);
		if (showLoadingPleaseWait)
		{
			pleaseWait.SetActive(true);
		}
	}

	public virtual void Main()
	{
	}
}
