/*
 * Schedules the whole song in advance. Six seconds after Start it loads every melody file in
 * order, queuing each riff point with the time it should fire and an Invoke of Bump on each beat.
 * Update fires the queued points in time order; each may swap KeyboardControl's clip names and
 * spawns pinatas for the keys that sound. The first melody adds a countdown shown by OnGUI, and
 * later melodies switch the beat track on their first beat. Win is scheduled two seconds after the
 * last beat.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MelodyGenerator : MonoBehaviourSingleton<MelodyGenerator> {	

	public MelodyFile[] melodiesFiles;

	List<float> riffTimes = new List<float>();
	List<RiffPoint> riffPoints = new List<RiffPoint>();

	float riffsIntervals = 1f;
	float lastRiffTime;

	/// <summary>
	/// counter drives the countdown text, and 8 keeps OnGUI silent until the first melody sets it
	/// to 6.
	/// </summary>
	int counter = 8;

	bool czekaj;
	string lastBitName = string.Empty;

	// Use this for initialization
	void Start () {
		czekaj = true;
		Invoke("Graj", 6f);
	}

	void Graj() {
		czekaj = false;
		lastRiffTime = Time.time;
		for (int i = 0; i < melodiesFiles.Length; i++) {
			LoadNextMelody();
		}

		// By now lastRiffTime has passed the beats of every melody, so Win fires two seconds after
		// the final one.
		Invoke ("Win", lastRiffTime+2f-Time.time);
	}

	void Win()
	{
		Application.LoadLevel ("gamesuccess");
	}

	// Update is called once per frame
	void Update () {

		if (riffPoints.Count > 0) {
			// Only the head is checked and one point fires per frame, so riffTimes must stay
			// ascending; this holds because lastRiffTime only grows while loading.
			if (Time.time > riffTimes[0]) {
				ProcessRiff ();
			}
		}
	}

	void ProcessRiff () {
		RiffPoint rp = riffPoints[0];
		// Zmiana sampli, before hit!
		if (rp.changesSoundNames) {
			// Only the first six of the eight slots are used for keys and sounds.
			for (int i = 0; i < 6; i++) {
				MonoBehaviourSingleton<KeyboardControl>.Get().keyClipsNames[i] = rp.soundNames[i];
			}
		}
		// Uderzki w pinaty
		for (int i = 0; i < 6; i++) {
			if (rp.keysMakingSound[i]) {
				MonoBehaviourSingleton<PinataGenerator>.Get().ShowPinata(i, 
					MonoBehaviourSingleton<KeyboardControl>.Get().keyClipsNames[i]);
			}
		}

		riffPoints.RemoveAt(0);
		riffTimes.RemoveAt(0);
	}

	void LoadNextMelody () {
		LoadMelody(melodiesFiles[nextMelodyIndex], nextMelodyIndex == 0);
		nextMelodyIndex++;
	}

	int nextMelodyIndex = 0;
	void LoadMelody (MelodyFile mf, bool first = false) {
		Melody mel = mf.melody;
		// For example, 85 bpm gives 60/85 ≈ 0.706 s per beat.
		riffsIntervals = 60f / mel.bitsPerMinute;

		if (first) {	// Natychmiast tempo dla pierwszej melodii
			UpdateMelody(mel.bitsPerMinute, mel.bitName);
			// Six beats of lead-in come before the first melody's first riff.
			lastRiffTime += (riffsIntervals*6);
			counter = 6;
			Bump();
			StartCoroutine("Count", riffsIntervals);	// <-- odliczanie 3,2,1
		} else {
			// The delay equals this melody's first Bump time, so the beat track switches on that
			// beat.
			StartCoroutine(UpdateMelodyInTime(lastRiffTime+riffsIntervals-Time.time, mel.bitsPerMinute, mel.bitName)); // <-- w moment zagrania pierwszego uderzenia
		}

		for (int i = 0; i < mel.riffPoints.Count; i++) {
			// W polowie pokazywania piniaty
			PinataGenerator.PinataBehaviourConfig pbc = MonoBehaviourSingleton<PinataGenerator>.Get().currentConfig;
			// Each point fires at its beat slot plus half the gap between the config's durations;
			// with defaults (1 - 0.8)/2 = 0.1 s.
			float pinataHalf = (pbc.showDuration - pbc.activeDurationStart) / 2f;
			float half = lastRiffTime + pinataHalf;

			// Points whose time has already passed are dropped, not fired late.
			if (half > Time.time) {
				riffPoints.Add(mel.riffPoints[i]);
				riffTimes.Add(half);
			}

			lastRiffTime += riffsIntervals;

			// There is one Bump per riff point, at the end of its beat interval.
			Invoke("Bump", lastRiffTime-Time.time);
		}
	}

	IEnumerator UpdateMelodyInTime (float delay, float bitsPerMinute, string bitName) {
		float t = Time.time;
		while (Time.time < t + delay) {
			yield return null;
		}

		UpdateMelody(bitsPerMinute, bitName);
	}

	void UpdateMelody (float bitsPerMinute, string bitName) {
		// The beat restarts only when the track name changes between melodies.
		if (lastBitName != bitName) {
			lastBitName = bitName;
			MonoBehaviourSingleton<Audio>.Get().PlayBit(lastBitName);
		}
	}

	void Bump () {
		BitScaling.BumpAll();
	}

	IEnumerator Count (float interval) {
		float t = Time.time;
		while (Time.time < t + interval) {
			yield return null;
		}

		Bump();

		// counter runs from 6 down to -1, giving seven Bumps here plus the one in LoadMelody.
		// OnGUI shows GET READY at 4, then 3, 2 and 1 at counters 2, 1 and 0.
		counter--;
		if (counter >= 0) {
			StartCoroutine("Count", interval);
		}
	}

	void OnGUI () {
		GUIStyle labelStyle = new GUIStyle();
		labelStyle.fontSize = 150;
		labelStyle.normal.textColor = Color.white;
		labelStyle.alignment = TextAnchor.MiddleCenter;

		// The label is centred on the screen position of the world origin.
		Vector3 center = Camera.main.WorldToScreenPoint(Vector3.zero);
		Rect rect = new Rect(center.x - 250, center.y - 250, 500, 500);

		if (counter == 4) {
			GUI.Label(rect, "GET READY", labelStyle);
		}

		if (counter < 3 && counter > -1) {
			GUI.Label(rect, (counter+1).ToString(), labelStyle);
		}

		if (czekaj) {
			GUI.Label(rect, "WAIT FOR IT...", labelStyle);
		}
	}
}
