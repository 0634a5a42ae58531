/*
 * One beat of a melody: the keys that sound and optional replacement clip names.
 */
using UnityEngine;
using System;

[System.Serializable]
public class RiffPoint {
	public bool changesSoundNames;
	public bool[] keysMakingSound = new bool[8];
	public string[] soundNames = new string[8];
}
