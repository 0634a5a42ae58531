/*
 * Sinerp eases fast then slow along a quarter sine, and Coserp eases slow then fast; both go from
 * start at 0 to end at 1.
 */
using UnityEngine;

public static class Mathfx
{
	public static float Sinerp(float start, float end, float value){
		return Mathf.Lerp(start, end, Mathf.Sin(value * Mathf.PI * 0.5f));
	}

	public static float Coserp(float start, float end, float value){
		return Mathf.Lerp(start, end, 1.0f - Mathf.Cos(value * Mathf.PI * 0.5f));
	}
}
