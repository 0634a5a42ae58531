/*
 * Camera shake effects share a base exposing position and angle offsets plus a remaining duration;
 * ShakeControl calls UpdateShake each frame and sums the offsets. SimpleShake jitters position
 * inside a circle of radius power. RotationShake picks an angle within plus or minus half the
 * power. DirectionShake slides out to a destination and then back.
 */
using System;
using UnityEngine;

public class CameraShake {
	public float angleOffset = 0f;
	public float scaleOffset = 0f;
	public float duration;
	public Vector2 positionOffset = new Vector2(0,0);

	public virtual void UpdateShake(){
	}

	public bool HasEnded(){
		return duration <= 0f;
	}
}

public class SimpleShake : CameraShake {
	private float power;
	private float powerOffset;
	private bool decreasingPower;

	public SimpleShake(float power, float duration, bool decreasingPower = false){
		this.power = power;
		this.duration = duration;
		this.decreasingPower = decreasingPower;
		// The per-second decrease makes power reach zero as duration does, e.g. power 2 over 0.5 s
		// drops by 4 each second.
		this.powerOffset = power/duration;
	}

	public override void UpdateShake(){
		duration -= Time.deltaTime;
		if (decreasingPower) {
			power -= powerOffset*Time.deltaTime;
		}
		positionOffset = UnityEngine.Random.insideUnitCircle*power;
	}
}

public class RotationShake : CameraShake {
	private float power;
	private float powerOffset;
	private bool decreasingPower;
	
	public RotationShake(float power, float duration, bool decreasingPower){
		this.power = power;
		this.duration = duration;
		this.decreasingPower = decreasingPower;
		this.powerOffset = power/duration;
	}
	
	public override void UpdateShake(){
		duration -= Time.deltaTime;
		if (decreasingPower) {
			power -= powerOffset*Time.deltaTime;
		}
		angleOffset = UnityEngine.Random.Range(-power/2f, power/2f);
	}
}

public class DirectionShake : CameraShake {
	private Vector2 offsetTo;
	private Vector2 offsetFrom;
	private float durationTo;
	private bool reached = false;
	
	public DirectionShake(Vector2 destination, float durationTo, float durationFrom){
		this.durationTo = durationTo;
		this.duration = durationTo + durationFrom;
		// These are per-second velocities: out to destination over durationTo, then the same
		// distance back over durationFrom, ending near zero offset.
		this.offsetTo = destination/durationTo;
		this.offsetFrom = -destination/durationFrom;
	}
	
	public override void UpdateShake(){
		duration -= Time.deltaTime;
		if (!reached) {
			positionOffset += offsetTo*Time.deltaTime;
			durationTo -= Time.deltaTime;
			if(durationTo <= 0){
				reached = true;
			}
		} else {
			positionOffset += offsetFrom*Time.deltaTime;
		}
	}
}
