// Stand-in for Unity's engine, written from what the game's scripts call (not Unity): Engine is the host's
// handle (levels, frames, key presses, a fresh start); Time, Input, Screen, Application and Debug are Unity's.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Call
		{
			public MonoBehaviour behaviour;
			public string name;
			public float time;
		}

		public static Dictionary<string, Action> levels = new Dictionary<string, Action>();
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<GameObject> destroying = new List<GameObject>();
		internal static List<Call> invokes = new List<Call>();
		internal static List<KeyValuePair<MonoBehaviour, IEnumerator>> coroutines = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();
		internal static HashSet<KeyCode> pressed = new HashSet<KeyCode>(), nextPressed = new HashSet<KeyCode>();
		internal static HashSet<Tuple<Collider2D, Collider2D>> touching = new HashSet<Tuple<Collider2D, Collider2D>>();
		internal static List<string> labels = new List<string>();
		internal static string pendingLevel, lastLabels = string.Empty;
		internal static bool building;
		static double clock;

		public static void Press(KeyCode key) { nextPressed.Add(key); }

		public static void Frame(float deltaTime){
			clock += deltaTime;
			Time.time = (float)clock;
			Time.deltaTime = deltaTime;
			pressed = nextPressed;
			nextPressed = new HashSet<KeyCode>();
			foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.started)) {
				behaviour.started = true;
				behaviour.Send("Start");
			}
			foreach (MonoBehaviour behaviour in Behaviours()) {
				behaviour.Send("Update");
			}
			foreach (Call call in invokes.Where(i => i.time <= Time.time).OrderBy(i => i.time).ToList()) {
				invokes.Remove(call);
				if (call.behaviour != null) {
					call.behaviour.Send(call.name);
				}
			}
			foreach (var coroutine in coroutines.ToList()) {
				if (coroutine.Key == null || !coroutine.Value.MoveNext()) {
					coroutines.Remove(coroutine);
				}
			}
			Physics();
			labels.Clear();
			foreach (MonoBehaviour behaviour in Behaviours()) {
				behaviour.Send("OnGUI");
			}
			string shown = string.Join(" | ", labels);
			if (shown != lastLabels) {
				lastLabels = shown;
				Log("gui {0}", shown);
			}
			foreach (GameObject o in destroying.ToList()) {
				if (!o.destroyed) {
					Log("destroy {0}", o.name);
					DestroyNow(o);
				}
			}
			destroying.Clear();
			if (pendingLevel != null) {
				Load();
			}
		}

		public static void Reset(){
			foreach (GameObject o in objects.ToList()) {
				DestroyNow(o);
			}
			levels.Clear();
			destroying.Clear();
			invokes.Clear();
			coroutines.Clear();
			pressed.Clear();
			nextPressed.Clear();
			touching.Clear();
			lastLabels = string.Empty;
			pendingLevel = Application.loadedLevelName = null;
			clock = Time.time = Time.deltaTime = 0;
			Random.generator = new System.Random(0);
		}

		internal static List<T> Live<T>() where T : Component{
			return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();
		}

		static List<MonoBehaviour> Behaviours() { return Live<MonoBehaviour>().FindAll(b => b.enabled); }

		internal static void Log(string format, params object[] args){
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "[{0:0.00}] ", Time.time) + string.Format(CultureInfo.InvariantCulture, format, args));
		}

		// Bodies fall and move; colliders that start to overlap, one of them with a body, both hear of it.
		static void Physics(){
			// Unity moves 2D bodies in fixed steps, 0.02 s by default; this stub moves them once a
			// frame by that frame's deltaTime.
			foreach (Rigidbody2D body in Live<Rigidbody2D>()) {
				body.velocity.y -= 9.81f * body.gravityScale * Time.deltaTime;
				body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
			}
			var now = new HashSet<Tuple<Collider2D, Collider2D>>();
			List<CircleCollider2D> colliders = Live<CircleCollider2D>().FindAll(c => c.enabled);
			foreach (CircleCollider2D a in colliders) {
				foreach (CircleCollider2D b in colliders.Where(c => c != a)) {
					var pair = Tuple.Create<Collider2D, Collider2D>(a, b);
					if (Vector3.Distance(a.transform.position, b.transform.position) < a.radius + b.radius
						&& (a.GetComponent<Rigidbody2D>() != null || b.GetComponent<Rigidbody2D>() != null)) {
						now.Add(pair);
						if (!touching.Contains(pair)) {
							foreach (MonoBehaviour behaviour in a.gameObject.components.OfType<MonoBehaviour>()) {
								behaviour.Send("OnCollisionEnter2D", new Collision2D { collider = b });
							}
						}
					}
				}
			}
			touching = now;
		}

		static void Load(){
			string name = pendingLevel;
			pendingLevel = null;
			foreach (GameObject o in objects.ToList()) {
				if (o.transform.parent == null && !o.kept) {
					DestroyNow(o);
				}
			}
			Application.loadedLevelName = name;
			Log("level {0}", name);
			building = true;
			levels[name]();
			building = false;
			foreach (MonoBehaviour behaviour in Live<MonoBehaviour>()) {
				behaviour.Wake();
			}
		}

		static void DestroyNow(GameObject o){
			if (o.destroyed) {
				return;
			}
			foreach (Transform child in o.transform.children.ToList()) {
				DestroyNow(child.gameObject);
			}
			foreach (MonoBehaviour behaviour in o.components.OfType<MonoBehaviour>()) {
				behaviour.Send("OnDestroy");
			}
			foreach (Component component in o.components) {
				component.destroyed = true;
			}
			o.destroyed = true;
			objects.Remove(o);
			if (o.transform.parentTransform != null) {
				o.transform.parentTransform.children.Remove(o.transform);
			}
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		/// <summary>
		/// Unity gives real elapsed time, apart from game time; this stub gives the same value as
		/// Time.time.
		/// </summary>
		public static float realtimeSinceStartup { get { return time; } }
	}

	public enum KeyCode { None, A, D, J, K, L, S }

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) { return Engine.pressed.Contains(key); }
	}

	public static class Screen
	{
		/// <summary>
		/// Unity reports the real window size; this stub always reports 1024 by 768.
		/// </summary>
		public const int width = 1024, height = 768;
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; }

		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Log("log {0}", message); }
		public static void LogWarning(object message) { Engine.Log("warning {0}", message); }
		public static void LogError(object message) { Engine.Log("error {0}", message); }
	}
}
