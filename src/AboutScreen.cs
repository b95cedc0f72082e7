/*
 * Holds two button handlers: one returns to the MainMenu scene, the other opens an external web
 * page.
 */
using UnityEngine;
[System.Serializable]
public class AboutScreen : MonoBehaviour {
	public virtual void OnDone ()  {
		Application.LoadLevel ("MainMenu");
	}
	
	public virtual void OnAbout ()  {
		Application.OpenURL ("http://www.gamestudio.example");
	}
	
	public virtual void Main ()  {
	}
	
}
