/*
 * Integer codes for the four screen sides, numbered zero to three.
 */
using UnityEngine;

public static class Direction {
	public const int TOP = 0;
	public const int BOTTOM = 1;
	public const int LEFT = 2;
	public const int RIGHT = 3;
}
