/*
 * Linear remap, e.g. 5 in 0..10 onto 100..200 gives 150; an aMin equal to aMax divides by zero.
 */
using UnityEngine;

public static class Utils
{
	public static float MapRange(float aMin, float aMax, float bMin, float bMax, float value){
		return bMin + (value-aMin)*(bMax-bMin)/(aMax-aMin);
	}
}
