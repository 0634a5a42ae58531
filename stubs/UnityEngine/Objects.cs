// Stand-in for Unity's engine, written from what the game's scripts call (not Unity):
// objects, game objects, components, transforms and the MonoBehaviour messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
#pragma warning disable 660, 661 // == reads a destroyed object as null; Equals stays the reference's
	public class Object
	{
		public string name;
		internal bool destroyed;

		static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

		public static bool operator ==(Object a, Object b){
			return Alive(a) && Alive(b) ? ReferenceEquals(a, b) : Alive(a) == Alive(b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		/// <summary>
		/// The cast means only a GameObject can be copied here, while Unity also accepts a
		/// component, whose object it copies.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation){
			var copies = new Dictionary<Object, Object>();
			Copy((GameObject)original, copies);
			foreach (Object part in copies.Values) {
				for (Type type = part.GetType(); type != typeof(Object); type = type.BaseType) {
					foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						Object value = field.GetValue(part) as Object;
						if (!ReferenceEquals(value, null) && copies.ContainsKey(value)) {
							field.SetValue(part, copies[value]);
						}
					}
				}
				if (part is Transform) {
					((Transform)part).children = ((Transform)part).children.Select(child => (Transform)copies[child]).ToList();
				}
			}
			GameObject copy = (GameObject)copies[original];
			copy.name = original.name + "(Clone)";
			copy.activeSelf = true;
			copy.transform.parentTransform = null;
			copy.transform.localPosition = position;
			copy.transform.rotation = rotation;
			Engine.Log("instantiate {0} at ({1:0.00}, {2:0.00})", copy.name, position.x, position.y);
			foreach (MonoBehaviour behaviour in copy.transform.GetComponentsInChildren<MonoBehaviour>()) {
				behaviour.Wake();
			}
			return copy;
		}

		static void Copy(GameObject original, Dictionary<Object, Object> copies){
			var copy = (GameObject)original.MemberwiseClone();
			copies[original] = copy;
			copy.components = new List<Component>();
			foreach (Component component in original.components) {
				copies[component] = (Component)component.MemberwiseClone();
				copy.components.Add((Component)copies[component]);
			}
			foreach (MonoBehaviour behaviour in copy.components.OfType<MonoBehaviour>()) {
				behaviour.awoken = behaviour.started = false;
			}
			Engine.objects.Add(copy);
			foreach (Transform child in original.transform.children) {
				Copy(child.gameObject, copies);
			}
		}

		/// <summary>
		/// Unity also destroys a single component or an asset; the cast here accepts only a
		/// GameObject.
		/// </summary>
		public static void Destroy(Object obj) { Engine.destroying.Add((GameObject)obj); }
		public static void DestroyObject(Object obj) { Destroy(obj); }
		public static void DontDestroyOnLoad(Object target) { ((GameObject)target).kept = true; }

		public static Object FindObjectOfType(Type type){
			return Engine.Live<Component>().FirstOrDefault(type.IsInstanceOfType);
		}
	}

	public class GameObject : Object
	{
		public Transform transform;
		internal List<Component> components = new List<Component>();
		internal bool activeSelf = true, kept;

		public GameObject(string name){
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public T AddComponent<T>() where T : Component, new(){
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			if (component is MonoBehaviour && !Engine.building && activeInHierarchy) {
				(component as MonoBehaviour).Wake();
			}
			return component;
		}

		public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }
		/// <summary>
		/// Only the flag changes here. In Unity, turning an object on sends Awake the first time
		/// and OnEnable, and turning it off sends OnDisable.
		/// </summary>
		public void SetActive(bool value) { activeSelf = value; }

		internal bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		internal IEnumerable<GameObject> tree { get { return new[] { this }.Concat(transform.children.SelectMany(child => child.gameObject.tree)); } }
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

		public T[] GetComponentsInChildren<T>() where T : Component{
			return gameObject.tree.SelectMany(o => o.components.OfType<T>()).ToArray();
		}
	}

	// A position is the parent's position plus the local one; scale and rotation stay local.
	public class Transform : Component
	{
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Quaternion rotation;
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		public Quaternion localRotation { get { return rotation; } set { rotation = value; } }

		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 kept = position;
				if (parentTransform != null) {
					parentTransform.children.Remove(this);
				}
				parentTransform = value;
				if (value != null) {
					value.children.Add(this);
				}
				position = kept;
			}
		}

		public Transform FindChild(string name) { return children.FirstOrDefault(child => child.gameObject.name == name); }
		public void Translate(float x, float y, float z) { localPosition += new Vector3(x, y, z); }
		public void Rotate(float x, float y, float z) { rotation.eulerAngles += new Vector3(x, y, z); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		internal void Wake(){
			if (!awoken) {
				awoken = true;
				Send("Awake");
			}
		}

		internal object Send(string message, params object[] args){
			MethodInfo method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return method == null ? null : method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		public void Invoke(string methodName, float time){
			Engine.invokes.Add(new Engine.Call { behaviour = this, name = methodName, time = Time.time + time });
		}

		/// <summary>
		/// The value a step yields is ignored, so each yield resumes on the next frame; Unity waits
		/// as the yielded value asks, for example WaitForSeconds.
		/// </summary>
		public void StartCoroutine(IEnumerator routine){
			if (routine.MoveNext()) {
				Engine.coroutines.Add(new KeyValuePair<MonoBehaviour, IEnumerator>(this, routine));
			}
		}

		public void StartCoroutine(string methodName, object value){
			StartCoroutine((IEnumerator)Send(methodName, value));
		}
	}

	public class ScriptableObject : Object {}

	public class HideInInspector : Attribute {}

	public class RequireComponent : Attribute
	{
		public Type requiredComponent;

		public RequireComponent(Type requiredComponent){
			this.requiredComponent = requiredComponent;
		}
	}
}
