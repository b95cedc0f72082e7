/*
 * Holds scene settings and caches the bound plane's movement component on SwitchPlane. Nothing
 * else here reads the cached component.
 */
using UnityEngine;
[System.Serializable]
public class Controls : MonoBehaviour {
	public Settings settings ;
	
	private PlaneMovement planeMovement ;
	
	private bool alwaysTrue ;
	
	public Controls ()  {
		this.alwaysTrue = true;
	}
	
	public virtual  void  Start ()  {
	}
	
	public virtual  void  SwitchPlane ()  {
		planeMovement = (PlaneMovement)settings.target.gameObject.GetComponent("PlaneMovement") ;
	}
	
	public virtual void Main ()  {
	}
	
}
