/*
 * Spawns a copy of the given object from the "Twinkles" pool and passes any active spawned object
 * to settings for processing.
 */
using UnityEngine;
using PathologicalGames;

public class Spawn : MonoBehaviour
{
    public GameObject settings;
    public void Next(GameObject go)
    {
        Transform t = PoolManager.Pools["Twinkles"].Spawn(go.transform);
        if (t != null && t.gameObject.activeInHierarchy)
        {
            settings.SendMessage("ProcessTwinkle", t.gameObject);
        }
    }
}
