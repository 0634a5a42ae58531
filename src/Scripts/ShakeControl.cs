/*
 * Holds the active camera shakes. Each frame it sums their position and angle offsets into this
 * transform's local position and z rotation, dropping shakes whose duration has run out. The
 * static Shake overloads add a shake through the most recently awakened instance, optionally
 * clearing all shakes or those of the same class first.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShakeControl : MonoBehaviour {

	private static ShakeControl instance;
	void Awake(){
		instance = this;
		shakes = new List<CameraShake> ();
	}
	
	private List<CameraShake> shakes;

	private Vector2 positionOffsetSum;
	private float angleOffsetSum;
	void Update () {
		positionOffsetSum = new Vector2(0,0);
		angleOffsetSum = 0f;

		// The loop runs backwards so RemoveAt does not skip the entry after a removed one.
		for (int i = shakes.Count-1; i>=0; i--) {
			var shake = shakes[i];
			if(shake.HasEnded()){
				shakes.RemoveAt(i);
				continue;
			}
			shake.UpdateShake();
			positionOffsetSum += shake.positionOffset;
			angleOffsetSum += shake.angleOffset;
		}
		transform.localPosition = positionOffsetSum;
		transform.localRotation = Quaternion.Euler (0, 0, angleOffsetSum);
	}

	public static void Shake(CameraShake newShake){
		Shake (newShake, false, false);
	}

	public static void Shake(CameraShake newShake, bool removeType){
		Shake (newShake, removeType, false);
	}

	public static void Shake(CameraShake newShake, bool removeType, bool removeAll){
		if (removeAll) {
			instance.shakes.Clear ();
		} else if (removeType) {
			for(int i = instance.shakes.Count-1; i >= 0; i--){
				if(instance.shakes[i].GetType() == newShake.GetType()){
					instance.shakes.RemoveAt(i);
				}
			}
		}
		instance.shakes.Add (newShake);
	}
}
