/*
 * Pauses by setting Time.timeScale to 0 and muting audio, and resumes by restoring the stored
 * scale. The menu buttons can be shown only while paused.
 */
using System;
using UnityEngine;

[Serializable]
public class Pause : MonoBehaviour
{
	public bool pauseIsActive;

	public Settings settings;

	public GameObject buttonMainMenu;

	public GameObject buttonBackToGame;

	private float timeScale;

	public Pause()
	{
		timeScale = 1f;
	}

	public virtual void OnApplicationPause(bool pause)
	{
		// Pauses when the app is backgrounded, unless it is already paused or time is already
		// stopped. On return while paused, audio stays muted.
		if (pause && !pauseIsActive && !(Time.timeScale <= 0))
		{
			SetPause(true, true);
		}

		if (!pause && pauseIsActive)
		{
			AudioListener.volume = 0f;
		}
	}

	public virtual void SetPause(bool pause, bool buttons)
	{
		// Pausing is refused while settings.totalsShown is set. Resuming is always allowed.
		if (pause && settings.totalsShown)
		{
			return;
		}

		pauseIsActive = pause;
		if (pause)
		{
			Time.timeScale = 0f;
		}
		else
		{
			Time.timeScale = timeScale;
			if (settings.soundOn && settings.animal == null)
			{
				((PlaneMovement)settings.target.gameObject.GetComponent(typeof(PlaneMovement))).SoundOn();
			}
		}

		// Pausing always mutes. Resuming restores the volume only when sound is on, so a muted
		// setting stays muted.
		if (settings.soundOn || pause)
		{
			AudioListener.volume = !pause ? 1 : 0;
		}

		if (buttons)
		{
			buttonMainMenu.gameObject.SetActive(pause);
			buttonBackToGame.gameObject.SetActive(pause);
		}
	}

	public virtual void PauseAtStart()
	{
	}

	public virtual void ResumeAtStart()
	{
	}

	public virtual void OnMainMenu()
	{
		SetPause(false, true);
		Application.LoadLevel("MainMenu");
	}

	public virtual void OnResume()
	{
		SetPause(false, true);
	}

	public virtual void OnPause()
	{
		if (!pauseIsActive)
		{
			SetPause(true, true);
		}
		else
		{
			SetPause(false, true);
		}
	}

	public virtual void Main()
	{
	}
}
