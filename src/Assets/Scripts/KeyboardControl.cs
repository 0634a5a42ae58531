/*
 * Each frame this checks every configured key for a press. A key whose index has a clip name asks
 * PinataGenerator to kill an active pinata at that index. On a hit it plays a quiet hit sound,
 * makes the matching fatso jump, and plays either the pinata's custom sound or the key's clip. On
 * a miss it plays the clip name with "f" appended. Every pressed key is then told whether it hit.
 * MelodyGenerator rewrites keyClipsNames as riffs change, so the sounds follow the song.
 */
using UnityEngine;
using System.Collections.Generic;

public class KeyboardControl : MonoBehaviourSingleton<KeyboardControl> {

	public Key[] keysBehaviours;
	public string[] keyClipsNames;

	class KeyInfo {
		public int index;
		public Key beh;
		public KeyCode code;
	}

	List<KeyInfo> keys;

	void Awake () {
		keys = new List<KeyInfo>();
		for (int i = 0; i < keysBehaviours.Length; i++) {
			// The key code is read once here, so a later change to a Key's controlKey is not seen.
			keys.Add(new KeyInfo{ index = i, beh = keysBehaviours[i], code = keysBehaviours[i].controlKey });
		}
	}

	void Start () {
	
	}

	void Update () {

		foreach (KeyInfo key in keys) {
			if (Input.GetKeyDown(key.code)) {
				// Obsługa pinaty
				bool hit = false;
				// A key past the end of keyClipsNames never hits or plays a sound, but it is still
				// triggered with false.
				if (key.index < keyClipsNames.Length) {
					PinataControl pinata = MonoBehaviourSingleton<PinataGenerator>.Get().KillPinata(key.index);
					if (pinata != null) {
						hit = true;
						MonoBehaviourSingleton<Audio>.Get().PlaySound("hit", new Audio.SoundConfig{
							baseVolume = 0.2f
						});
						MonoBehaviourSingleton<FatsoGenerator>.Get().fatsos[key.index].Jump();

						// Dźwięku
						MonoBehaviourSingleton<Audio>.Get().PlaySound (pinata.customKeySoundName != string.Empty ? pinata.customKeySoundName : keyClipsNames [key.index]);
					} else {
						MonoBehaviourSingleton<Audio>.Get().PlaySound (keyClipsNames [key.index] + "f");
					}
				}

				key.beh.Triggered(hit);
			}
		}
	}

	/// <summary>
	/// The result is the position in keys, which follows keysBehaviours order, or -1 if the key is
	/// not there.
	/// </summary>
	public int GetIndex (Key key) {
		for (int i = 0; i < keys.Count; i++) {
			KeyInfo k = keys[i];
			if (k.beh == key) {
				return i;
			}
		}
		Debug.LogWarning("Didn't find given key in table! Update it.");
		return -1;
	}

	public Key GetKey(int index) {
		if (index < keysBehaviours.Length) {
			return keysBehaviours[index];
		}

		Debug.LogWarning("Key with given index wasn't found!");
		return null;
	}
}
