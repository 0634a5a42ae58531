/*
 * Spawns pinatas at key positions and tracks them by key index. MelodyGenerator calls ShowPinata
 * on each riff; it instantiates the prefab at the key, passes the shared behaviour config, a copy
 * of that index's sprites and a sound name. KeyboardControl calls KillPinata on a key press; it
 * picks among that index's ACTIVE pinatas, destroys the highest, and triggers the bat hit and a
 * screen shake.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PinataGenerator : MonoBehaviourSingleton<PinataGenerator> {

	[System.Serializable]
	public class PinataType {
		public int index;
		public Sprite mainSprite;
		public Sprite part0Sprite;
		public Sprite part1Sprite;
		public Sprite part2Sprite;
	}

	public PinataType[] pinataTypes;

	[System.Serializable]
	public class PinataBehaviourConfig {
		public float showDuration = 1f;	// Całkowity czas animacji pokazywania pinaty
		public float activeDurationStart = .8f;	// Długość do jakiego dojdzie pinata
		public float dropPower = 500f;
	}

	public PinataBehaviourConfig currentConfig;

	public GameObject pinataPrefab;

	Dictionary<PinataControl, int> pinatas = new Dictionary<PinataControl, int>();

	// Update is called once per frame
	void Update () {

	}

	/// <summary>
	/// index must be valid for both KeyboardControl's keys and pinataTypes.
	/// </summary>
	public void ShowPinata (int index, string customKeySoundName = "") {
		Key key = MonoBehaviourSingleton<KeyboardControl>.Get().GetKey(index);
		Vector3 pos = key.transform.position;

		PinataControl pinataControl = ((GameObject)Instantiate(pinataPrefab, pos, new Quaternion())).transform.GetComponent<PinataControl>();
		pinataControl.transform.parent = transform;
		// The config is a class, so it is shared by reference and later edits to currentConfig
		// reach live pinatas.
		pinataControl.config = currentConfig;
		// A fresh PinataType is built so that its index is the key index rather than the
		// template's.
		PinataType pt = new PinataType();
		pt.index = index;
		pt.mainSprite = pinataTypes[index].mainSprite;
		pt.part0Sprite = pinataTypes[index].part0Sprite;
		pt.part1Sprite = pinataTypes[index].part1Sprite;
		pt.part2Sprite = pinataTypes[index].part2Sprite;
		pinataControl.type = pt;
		pinataControl.customKeySoundName = customKeySoundName;

		// Entries leave this dictionary only through KillPinata.
		pinatas.Add(pinataControl, index);
	}

	public PinataControl KillPinata(int index)
	{
		PinataControl returnPinataControl = null;

		// Returns early when no pinata in any phase is tracked on this index.
		if (!pinatas.ContainsValue (index)) 
			return returnPinataControl;

		List<PinataControl> list = new List<PinataControl>();

		foreach (KeyValuePair<PinataControl, int> pair in pinatas) {
			if (pair.Value == index) {
				if (pair.Key.phase == PinataControl.Phase.ACTIVE) {
					list.Add(pair.Key);
				}
			}
		}

		if (list.Count > 0)
		{
			returnPinataControl = list[0];
			// Który
			foreach (PinataControl pc in list) {
				// The highest pinata wins; for example y 3.1 beats y 2.5. Every ACTIVE pinata on
				// the index stops being tracked, but only the winner dies.
				if (pc.transform.position.y > returnPinataControl.transform.position.y)
				{
					returnPinataControl = pc;
				}
				// Removing here works because the loop walks list, not the dictionary.
				pinatas.Remove(pc);
			}
			list.Clear();

			returnPinataControl.Die();
		}

		if (returnPinataControl != null) {
			MonoBehaviourSingleton<BatControl>.Get().Hit(index);
			ShakeControl.Shake(new SimpleShake(0.5f, 0.2f));
		}

		return returnPinataControl;
	}
}
