// Stand-in for PathologicalGames' PoolManager: not the package, only what the scripts call. A
// SpawnPool registers under its name on Awake; Spawn gives an active copy of the prefab.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	public static class PoolManager
	{
		public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
	}

	public class SpawnPool : MonoBehaviour
	{
		public string poolName;

		public void Awake() { PoolManager.Pools[poolName] = this; }

		public Transform Spawn(Transform prefab)
		{
			var instance = (Transform)Instantiate(prefab);
			instance.parent = transform;
			instance.gameObject.SetActive(true);
			return instance;
		}
	}
}
