/*
 * Gives objects a pulse. Every instance registers in a static list, and BumpAll scales them all to
 * baseScale times power. Update then shrinks the scale by one unit per second until it is back at
 * the start scale. xScaling and yScaling pick which axes change; an axis that does not scale keeps
 * its start value, and z is always set to 1.
 */
using UnityEngine;
using System.Collections.Generic;

public class BitScaling : MonoBehaviour {
	public static List<BitScaling> scalingBehaviours = new List<BitScaling>();

	void Awake(){
		scalingBehaviours.Add (this);
		startScale = transform.localScale;
		currentScale = 1f;
		if (xScaling && yScaling) {
			// With both axes scaling, the larger start component is used, e.g. a start of (2,3)
			// gives base 3 and a bump to 3.6 at power 1.2.
			currentScale = baseScale = Mathf.Max(startScale.x, startScale.y);
		} else if(xScaling){
			currentScale = baseScale = startScale.x;
		} else if(yScaling){
			currentScale = baseScale = startScale.y;
		}
	}

	void OnDestroy(){
		scalingBehaviours.Remove (this);
	}

	void Update(){
		var last = currentScale;
		if (currentScale > startScale.x && xScaling) {
			currentScale = Mathf.Max(startScale.x, currentScale-Time.deltaTime);
		}
		if (currentScale > startScale.y && yScaling) {
			currentScale = Mathf.Max(startScale.y, currentScale-Time.deltaTime);
		}

		if (last != currentScale) {
			ScaleTo(currentScale);
		}
	}

	private float baseScale;
	private float currentScale;
	public float power = 1.2f;
	public bool xScaling = true;
	public bool yScaling = true;

	private Vector3 startScale = new Vector3();
	private void ScaleTo(float scale){
		Vector3 scaleToSet = new Vector3 (xScaling ? scale : startScale.x, yScaling ? scale : startScale.y, 1f);
		transform.localScale = scaleToSet;
	}

	public void Bump(){
		currentScale = baseScale * power;
		ScaleTo (currentScale);
	}

	public static void BumpAll(){
		foreach (var scaler in scalingBehaviours) {
			scaler.Bump();
		}
	}
}
