/*
 * Logs rounded distances, in hundreds of units, between every pair of islands at startup. Each
 * pair appears twice, once in each direction.
 */
using UnityEngine;
[System.Serializable]
public class ComputeDistances : MonoBehaviour {
	public GameObject[] islands ;
	
	public virtual  void  Start ()  {
		foreach (var island in islands) {
			foreach (var island2 in islands) if (island != island2) {
				var distance = Vector3.Distance(island.transform.position, island2.transform.position);
				distance /= 100;
				distance = Mathf.Round(distance);
				// Names come from each island's parent, so every island needs a parent transform.
				print(island.transform.parent.name + " to " + island2.transform.parent.name + " = " + distance);
			}
		}
	}
	
	public virtual void Main ()  {
	}
	
}
