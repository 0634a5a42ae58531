/*
 * Each frame raises every bat below one unit over the camera's top edge at five units per second;
 * Hit drops the indexed bat to y 2.
 */
using UnityEngine;

public class BatControl : MonoBehaviourSingleton<BatControl> {
	public Transform[] bats = new Transform[6];

	void Update(){
		foreach (var bat in bats) {
			if(bat.position.y < CameraBounds.Get().top+1){
				Vector3 pos = bat.position;
				pos.y += Time.deltaTime*5;
				bat.position = pos;
			}
		}
	}

	private static float hitY = 2f;
	public void Hit(int index){
		bats [index].position = new Vector3 (bats [index].position.x, hitY, bats [index].position.z);
	}
}
