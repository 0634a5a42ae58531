/*
 * Spawns the indexed particle prefab at a position, parents it here, pushes it 8 units further in
 * z, and puts its renderer on the pinatas sorting layer at order 0.
 */
using UnityEngine;

public class CandiesGenerator : MonoBehaviourSingleton<CandiesGenerator> {

	public GameObject[] candiesParticlesPrefabs = new GameObject[6];

	public void ShowParticles(int index, Vector3 position){
		var prefab = candiesParticlesPrefabs [index];
		Transform t = (Instantiate (prefab, position, new Quaternion ()) as GameObject).transform;
		t.parent = this.transform;

		var pos = t.position;
		pos.z += 8;
		t.position = pos;

		if (t.renderer != null) {
			t.renderer.sortingLayerName = "pinatas";
			t.renderer.sortingOrder = 0;
		}
	}
}
