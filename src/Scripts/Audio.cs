/*
 * Audio singleton that loads every AudioClip under the Resources folder "Audio/" into a dictionary
 * keyed by clip name during Awake. PlayBit plays a clip on this object's own audio source.
 * PlaySound instead clones soundPrefab, configures the clone from a SoundConfig, and records it as
 * a Sound entry. Update walks that list each frame and destroys clones whose destroyTime has
 * passed, so callers never clean them up. Awake builds both collections, so it must run before any
 * lookup.
 */
using UnityEngine;
using System.Collections.Generic;

public class Audio : MonoBehaviourSingleton<Audio>
{
	public GameObject soundPrefab;

	private AudioListener listener;
	private Dictionary<string, AudioClip> audioClips;
	private List<Sound> sounds;

	// Use this for initialization
	void Awake ()
	{
		m_singleton = this;
		DontDestroyOnLoad (gameObject);
		
		listener = Camera.main.GetComponent<AudioListener> ();
		if (listener == null) {
			Debug.LogError ("Audio: where's the listener? set it.");
		}

		audioClips = new Dictionary<string, AudioClip> ();
		sounds = new List<Sound> ();
		
		AudioClip[] clips = Resources.LoadAll<AudioClip> ("Audio/");
		foreach (var clip in clips) {
			// Dictionary.Add throws on a duplicate key, so two clips in that folder sharing a name
			// stop Awake here.
			audioClips.Add (clip.name, clip);
		}
	
	}
	
	void Update ()
	{
		int i = 0;
		// The index only advances when nothing was removed, because RemoveAt shifts the next entry
		// into slot i.
		while (i<sounds.Count) {
			var s = sounds[i];
			if (Time.realtimeSinceStartup > s.destroyTime) {
				DestroyObject (s.source.gameObject);
				sounds.RemoveAt (i);
			} else {
				i++;
			}
		}
	}
	
	public void PlayBit (string what)
	{
		AudioClip clip;
		if (audioClips.TryGetValue (what, out clip)) {
			// Stopping first keeps one bit at a time on this source; an unknown name leaves the
			// current bit playing.
			audio.Stop ();
			audio.clip = clip;
			audio.Play ();
		}
	}

	public class SoundConfig{
		public Vector2? where = null;
		public bool destroyDuplicated = false;
		public bool volumeDownIfDuplicated = false;
		public bool randomizePitch = false;
		public float baseVolume = 0.5f;
		public float basePitch = 1.0f;
	}

	public Sound PlaySound (string what, SoundConfig config = null)
	{
		AudioClip clip;
		if (audioClips.TryGetValue (what, out clip)) {
			return CreateSound (clip, config != null ? config : new SoundConfig ());
		}
		Debug.LogWarning ("Audio: " + what + " wasnt found.");
		return null;
	}
	
	private Sound CreateSound (AudioClip clip, SoundConfig config)
	{
		Vector2 pos = config.where.HasValue ? config.where.Value : Vector2.zero;
		
		Transform t = (Instantiate (soundPrefab, pos, new Quaternion ()) as GameObject).transform;
		t.gameObject.name = "sound " + clip.name;
		t.parent = this.transform;
		DontDestroyOnLoad (t.gameObject);
		t.audio.clip = clip;
		// The pan is x divided by twice the view width, e.g. x=3 with width 12 gives 0.125.
		t.audio.pan = pos.x / CameraBounds.Get ().width / 2f;


		if (config.volumeDownIfDuplicated) {
			int count = 0;
			foreach (var snd in sounds) {
				if (snd.source.clip == clip) {
					count++;
				}
			}
			// Copies of the same clip already playing lower the volume: none gives 1.0, one 0.75,
			// two 0.5, three or more 0.35.
			t.audio.volume = Mathf.Max (0.35f, 1.0f - count * 0.25f);
		}

		t.audio.volume *= config.baseVolume;
		t.audio.pitch *= config.basePitch;

		if (config.randomizePitch) {
			// This replaces the basePitch result entirely, giving a pitch between 0.7 and 1.3.
			t.audio.pitch = 0.7f + Random.Range(0.0f, 0.6f);
		}

		t.audio.Play ();
		
		Sound s = new Sound ();
		s.source = t.audio;
		// Higher pitch plays faster, so length is divided by pitch, e.g. a 2 s clip at 0.75 lasts
		// about 2.67 s.
		s.destroyTime = Time.realtimeSinceStartup + clip.length / t.audio.pitch + 1; // +1 sec just in case.
		sounds.Add (s);
		
		return s;
	}
	
	public class Sound
	{
		public AudioSource source;
		public float destroyTime;
	}
	
}
