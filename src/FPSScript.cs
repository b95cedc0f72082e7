using UnityEngine;
/// <summary>
/// The frame-rate display a plane may point at; nothing in the scripts reads it.
/// </summary>
[System.Serializable]
public class FPSScript : MonoBehaviour {
}
