/*
 * An asset that holds one Melody, which MelodyGenerator reads from melodiesFiles.
 */
using UnityEngine;
using System;

[System.Serializable]
public class MelodyFile : ScriptableObject {
	public Melody melody;
}
