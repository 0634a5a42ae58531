/*
 * Serializable melody data: tempo in beats per minute, beat track name, and riff points, starting
 * with eight empty ones.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[System.Serializable]
public class Melody {
	public List<RiffPoint> riffPoints = new List<RiffPoint>();
	public string name = "wpisz tu cos";
	public string bitName = "bit";
	public float bitsPerMinute = 85f;
	
	public Melody() {
		for (int i = 0; i < 8; i++) {
			riffPoints.Add(new RiffPoint());
		}
	}
}
