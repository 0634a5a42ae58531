// The host's part, which Unity and the game's scene files did: builds the levels that the scripts name, with the
// objects, inspector values and assets that a scene would hold, and runs the frames with typed key presses.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Each frame moves the clock by a fixed sixtieth of a second, so a run with the same presses
	/// replays the same way. Frame also uses this value to look one frame ahead when it picks
	/// presses.
	/// </summary>
	const float frameTime = 1 / 60f;

	// dotnet run --project example -- MELODY.json ... < KEYS, a press a line: SECONDS KEY
	public static void Main(string[] args){
		// All presses are read from standard input before the game starts, because the melody
		// files come in through the arguments instead.
		List<KeyValuePair<float, KeyCode>> presses = ReadPresses(Console.In);
		// Register stores the builders under the level names that are loaded here and later, so it
		// has to run before the first load.
		Register(args);
		Application.LoadLevel("game");
		// The loop runs until one of the two end levels registered by Register has been loaded. It
		// then runs one more second of frames on that level.
		while (Application.loadedLevelName != "gamefailed" && Application.loadedLevelName != "gamesuccess") {
			Frame(presses);
		}
		Run(presses, Time.time + 1f);
	}

	/// <summary>
	/// Each line is split on spaces, and only lines with exactly two words are kept. For example,
	/// "11.28 A" becomes (11.28, KeyCode.A). The number is parsed with the invariant culture, so a
	/// dot works in any locale. A bad number throws, and so does a key name that does not match a
	/// KeyCode exactly.
	/// </summary>
	public static List<KeyValuePair<float, KeyCode>> ReadPresses(TextReader reader){
		var presses = new List<KeyValuePair<float, KeyCode>>();
		for (string line = reader.ReadLine(); line != null; line = reader.ReadLine()) {
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 2) {
				presses.Add(new KeyValuePair<float, KeyCode>(float.Parse(words[0], CultureInfo.InvariantCulture), Enum.Parse<KeyCode>(words[1])));
			}
		}
		return presses;
	}

	// Runs frames until the clock reaches the given time; each key is pressed in the frame in which the clock reaches its time.
	public static void Run(List<KeyValuePair<float, KeyCode>> presses, float until){
		// Whole frames run while the clock is below the given time, so the last frame can carry
		// the clock past it by up to one frame. A time that has already passed runs no frame.
		while (Time.time < until) {
			Frame(presses);
		}
	}

	static void Frame(List<KeyValuePair<float, KeyCode>> presses){
		// A press is taken when its time is at most the clock plus one frame, so it is sent before
		// the frame that reaches its time. For example, at clock 11.27 a press at 11.28 is taken,
		// since 11.28 ≤ 11.2867. Presses whose time has already passed go in at once. FindAll
		// returns a separate list, which lets the loop remove items from presses while it walks
		// that list.
		foreach (var press in presses.FindAll(p => p.Key <= Time.time + frameTime)) {
			Engine.Press(press.Value);
			// The removal keeps a press from being sent again in later frames.
			presses.Remove(press);
		}
		Engine.Frame(frameTime);
	}

	public static void Register(string[] melodyFiles){
		// IncludeFields lets the deserializer fill public fields, not only properties.
		var options = new JsonSerializerOptions { IncludeFields = true };
		// Each melody is named after its file without the extension, so "Melodies/first.json"
		// becomes "first". ToArray reads and parses every file right here, so a missing or broken
		// file throws inside Register, not when the level loads.
		MelodyFile[] melodies = melodyFiles.Select(file => new MelodyFile {
			name = Path.GetFileNameWithoutExtension(file),
			melody = JsonSerializer.Deserialize<Melody>(File.ReadAllText(file), options)
		}).ToArray();
		// The builders are lambdas, so each load builds its level afresh from the melodies parsed
		// once above.
		Engine.levels["game"] = () => BuildGame(melodies);
		Engine.levels["gamefailed"] = () => BuildEnd("YOU LOST");
		Engine.levels["gamesuccess"] = () => BuildEnd("YOU WON");
	}

	static void BuildEnd(string text){
		MakeCamera();
		MakeObject<BehaviourThatShowsText>("text", 0, 0).text = text;
	}

	static void BuildGame(MelodyFile[] melodies){
		GameObject camera = MakeCamera();
		camera.AddComponent<CameraBounds>();
		camera.AddComponent<ShakeControl>();

		Audio audio = MakeObject<Audio>("audio", 0, 0);
		audio.gameObject.AddComponent<AudioSource>();
		audio.soundPrefab = MakePrefab("sound");
		audio.soundPrefab.AddComponent<AudioSource>();

		KeyboardControl keyboard = MakeObject<KeyboardControl>("keyboard", 0, 0);
		// The two arrays sized six are filled one slot per key by the loop below.
		keyboard.keysBehaviours = new Key[6];
		keyboard.keyClipsNames = new[] { "do", "re", "mi", "fa", "sol", "la" };
		PinataGenerator pinatas = MakeObject<PinataGenerator>("pinatas", 0, 0);
		pinatas.pinataTypes = new PinataGenerator.PinataType[6];
		pinatas.currentConfig = new PinataGenerator.PinataBehaviourConfig();
		// The pinata prefab is built inactive and kept across loads by MakePrefab, and its sprite,
		// animator, collider and control are added on top.
		pinatas.pinataPrefab = MakePrefab("pinata");
		pinatas.pinataPrefab.AddComponent<SpriteRenderer>();
		pinatas.pinataPrefab.AddComponent<Animator>();
		pinatas.pinataPrefab.AddComponent<CircleCollider2D>().radius = 0.5f;
		PinataControl pinata = pinatas.pinataPrefab.AddComponent<PinataControl>();
		pinata.highlightRenderer = MakeObject<SpriteRenderer>("highlight", 0, 0);
		pinata.highlightRenderer.transform.parent = pinata.transform;
		CandiesGenerator candies = MakeObject<CandiesGenerator>("candies", 0, 0);
		FatsoGenerator fatsos = MakeObject<FatsoGenerator>("fatsos", 0, 0);
		BatControl bats = MakeObject<BatControl>("bats", 0, 0);

		// Index i gets codes[i] at x = -5 + 2i, so the keys go from A at -5 to L at 5, left to
		// right. The fatso and bat with the same index stand in the same column.
		KeyCode[] codes = { KeyCode.A, KeyCode.S, KeyCode.D, KeyCode.J, KeyCode.K, KeyCode.L };
		for (int i = 0; i < 6; i++) {
			float x = -5 + 2 * i;
			Key key = MakeObject<Key>("key " + codes[i], x, -4);
			key.controlKey = codes[i];
			key.gameObject.AddComponent<SpriteRenderer>();
			key.gameObject.AddComponent<BitScaling>();
			keyboard.keysBehaviours[i] = key;

			pinatas.pinataTypes[i] = new PinataGenerator.PinataType {
				index = i,
				mainSprite = new Sprite { name = "pinata " + i },
				part0Sprite = new Sprite { name = "pinata " + i + " part 0" },
				part1Sprite = new Sprite { name = "pinata " + i + " part 1" },
				part2Sprite = new Sprite { name = "pinata " + i + " part 2" }
			};
			// The candies, fatsos and bats arrays are filled by index here but never created in
			// this method.
			candies.candiesParticlesPrefabs[i] = MakePrefab("candies " + i);
			candies.candiesParticlesPrefabs[i].AddComponent<SpriteRenderer>();

			// Each fatso stands above its key at y -1.5 at half scale, with a torso and a head as
			// children.
			FatsoMovement fatso = MakeObject<FatsoMovement>("fatso " + i, x, -1.5f);
			fatso.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
			fatso.gameObject.AddComponent<Animator>();
			fatso.gameObject.AddComponent<CircleCollider2D>().radius = 0.5f;
			MakeObject<SpriteRenderer>("torso", x, -1.5f).transform.parent = fatso.transform;
			MakeObject<SpriteRenderer>("head", x, -1.5f).transform.parent = fatso.transform;
			fatsos.fatsos[i] = fatso;

			bats.bats[i] = MakeObject<SpriteRenderer>("bat " + i, x, 6f).transform;
		}

		MakeObject<MelodyGenerator>("melodies", 0, 0).melodiesFiles = melodies;
		MakeObject<SpriteRenderer>("flash", 0, 0).gameObject.AddComponent<ScreenFlash>();
	}

	static GameObject MakeCamera(){
		GameObject camera = MakeObject<Camera>("camera", 0, 0).gameObject;
		camera.AddComponent<AudioListener>();
		return camera;
	}

	/// <summary>
	/// The new object is placed at (x, y, 0), and the method returns the added component. Callers
	/// reach the object through its gameObject.
	/// </summary>
	static T MakeObject<T>(string name, float x, float y) where T : Component, new(){
		var o = new GameObject(name);
		o.transform.position = new Vector3(x, y, 0);
		return o.AddComponent<T>();
	}

	// A prefab is an asset, not a part of the scene: it stays out of play and outlives level loads.
	static GameObject MakePrefab(string name){
		var prefab = new GameObject(name);
		prefab.SetActive(false);
		UnityEngine.Object.DontDestroyOnLoad(prefab);
		return prefab;
	}
}
