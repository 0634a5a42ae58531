// Stand-in for Unity's engine, written from what the game's scripts call (not Unity):
// camera, renderers, sprites, audio, 2D physics and the GUI labels.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	// Orthographic, looking down z at the whole screen: orthographicSize world units above and below its centre.
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public Rect rect = new Rect(0, 0, 1, 1);

		/// <summary>
		/// Unity's Camera.main gives the first enabled camera tagged MainCamera; this stub has no
		/// tags and gives the first enabled camera of any kind.
		/// </summary>
		public static Camera main { get { return Engine.Live<Camera>().FirstOrDefault(c => c.enabled); } }
		public Rect pixelRect { get { return new Rect(0, 0, Screen.width, Screen.height); } }
		float pixelsPerUnit { get { return Screen.height / (2 * orthographicSize); } }

		public Vector3 WorldToScreenPoint(Vector3 position){
			Vector3 d = (position - transform.position) * pixelsPerUnit;
			return new Vector3(d.x + Screen.width / 2f, d.y + Screen.height / 2f, position.z - transform.position.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position){
			Vector3 d = new Vector3(position.x - Screen.width / 2f, position.y - Screen.height / 2f, 0) * (1 / pixelsPerUnit);
			return new Vector3(transform.position.x + d.x, transform.position.y + d.y, transform.position.z + position.z);
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public string sortingLayerName = "Default";
		public int sortingOrder;

		/// <summary>
		/// Unity counts a renderer as visible when its bounds are drawn by any camera; this stub
		/// tests only the transform's position against the main camera's screen.
		/// </summary>
		public bool isVisible {
			get {
				Vector3 p = Camera.main.WorldToScreenPoint(transform.position);
				return p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height;
			}
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Sprite : Object {}

	public class Animator : Behaviour {}

	public class AudioListener : Behaviour {}

	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f, pan;
		public bool isPlaying { get; private set; }

		/// <summary>
		/// No sound is played here. isPlaying also stays true until Stop, while Unity clears it
		/// once the clip ends.
		/// </summary>
		public void Play(){
			isPlaying = true;
			Engine.Log("play {0} volume {1:0.00} pitch {2:0.00}", clip.name, volume, pitch);
		}

		public void Stop() { isPlaying = false; }
	}

	// Reads the .wav files under Resources/<path> in the program's folder, each clip's length from its header.
	public static class Resources
	{
		public static T[] LoadAll<T>(string path) where T : Object{
			return Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources", path), "*.wav").OrderBy(f => f)
				.Select(f => (T)(Object)ReadClip(f)).ToArray();
		}

		static AudioClip ReadClip(string file){
			byte[] wav = File.ReadAllBytes(file);
			int byteRate = BitConverter.ToInt32(wav, 28), at = 12;
			while (Encoding.ASCII.GetString(wav, at, 4) != "data") {
				at += 8 + BitConverter.ToInt32(wav, at + 4);
			}
			return new AudioClip { name = Path.GetFileNameWithoutExtension(file), length = (float)BitConverter.ToInt32(wav, at + 4) / byteRate };
		}
	}

	// A body of mass 1: a force is taken in over one 0.02 s physics step.
	public class Rigidbody2D : Component
	{
		public float gravityScale = 1f;
		public Vector2 velocity;

		public void AddForce(Vector2 force) { velocity += force * 0.02f; }
	}

	public class Collider2D : Behaviour {}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
	}

	public class Collision2D
	{
		public Collider2D collider;
	}

	public static class GUI
	{
		public static Color color = Color.white;

		public static void Label(Rect position, string text, GUIStyle style) { Engine.labels.Add(text); }
	}

	public class GUIStyle
	{
		public int fontSize;
		public FontStyle fontStyle;
		public TextAnchor alignment;
		public GUIStyleState normal = new GUIStyleState();
	}

	public class GUIStyleState
	{
		public Color textColor;
	}

	public enum TextAnchor { UpperLeft, MiddleCenter }

	public enum FontStyle { Normal, Bold }
}
