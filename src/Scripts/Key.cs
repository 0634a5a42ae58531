/*
 * On-screen key indicator. Setting activated slides the key over half a second between its start
 * position and one 4 units lower. Triggered flashes it green or red. Update then fades the colour
 * back to white over half a second, pushing the key down in proportion to the remaining colour
 * difference. OnGUI draws the KeyCode name in black near the key.
 */
using UnityEngine;

public class Key : MonoBehaviour {
	public KeyCode controlKey;
	private static Vector2 keyCharOffset = new Vector2(-3f, 0f);

	private SpriteRenderer spriteRenderer;
	private static Vector3 triggerOffset = new Vector3(0f, -0.5f, 0f);
	private float triggerTime;
	private Vector3 activePosition;
	private Vector3 inactivePosition;

	private Vector3 startPosition;
	private Vector3 destPosition;
	private bool activation = false;
	private float activationTime;

	private static Color positiveFlashColor = new Color(0.5f,1f,0.5f,1);
	private static Color negativeFlashColor = new Color(1f,0.5f,0.5f,1);
	private Color flashColor = new Color();
	private static float flashDuration = 0.5f;

	/// <summary>
	/// Shared by every Key; the first Awake to run creates it.
	/// </summary>
	private static GUIStyle keyCharStyle = null;

	private bool isActive = true;

	private static float activationDuration = 0.5f;
	/// <summary>
	/// The getter reports the target state at once, even while the slide is still moving.
	/// </summary>
	public bool activated{
		get{
			return isActive;
		}
		set{
			activation = true;
			activationTime = Time.time;
			startPosition = transform.localPosition;
			if(value){
				destPosition = activePosition;
			} else {
				destPosition = inactivePosition;
			}
			isActive = value;
		}
	}

	void Awake(){
		activePosition = transform.localPosition;
		inactivePosition = transform.localPosition + new Vector3(0f,-4f,0);
		startPosition = destPosition = activePosition;

		if (keyCharStyle == null) {
			keyCharStyle = new GUIStyle();
			keyCharStyle.fontStyle = FontStyle.Bold;
			keyCharStyle.alignment = TextAnchor.MiddleCenter;
		}

		spriteRenderer = GetComponent<SpriteRenderer> ();
	}

	public void Triggered(bool positive = false){
		flashColor = positive ? positiveFlashColor : negativeFlashColor;
		triggerTime = Time.time;

		spriteRenderer.color = flashColor;
	}

	void Update(){
		// The slide takes priority; the flash fade only advances once the key sits at its
		// destination.
		if (activation && transform.localPosition != destPosition) {
			transform.localPosition = Vector3.Lerp(startPosition, destPosition, (Time.time-activationTime)/activationDuration);
			// Lerp clamps t at 1, so after half a second the key is within 0.1 and the slide ends.
			if(Vector3.Distance(transform.localPosition, destPosition) < 0.1f){
				transform.localPosition = destPosition;
				activation = false;
			}
		} else if (spriteRenderer.color != Color.white) {
			spriteRenderer.color = Color.Lerp(flashColor, Color.white, (Time.time-triggerTime)/flashDuration);
			Color diff = new Color();
			diff.r = Mathf.Abs(spriteRenderer.color.r - Color.white.r);
			diff.g = Mathf.Abs(spriteRenderer.color.g - Color.white.g);
			diff.b = Mathf.Abs(spriteRenderer.color.b - Color.white.b);
			float maxDiff = Mathf.Max(diff.r, diff.g, diff.b);
			if(maxDiff < 0.1f){
				spriteRenderer.color = Color.white;
				transform.localPosition = destPosition;
			} else {
				// Right after a trigger the largest difference is 0.5, so the key dips 0.25 units,
				// shrinking to zero as the colour fades.
				transform.localPosition = destPosition + maxDiff * triggerOffset;
			}
		}
	}

	void OnGUI () {
		if (Camera.main == null) {
			return;
		}
		Vector2 center = Camera.main.WorldToScreenPoint (transform.position + Camera.main.transform.localPosition);
		center += keyCharOffset;
		Vector2 size = new Vector2 (100, 10);
		center = center - (size/2f);
		// Screen coordinates count y upward and GUI coordinates count downward, hence
		// Screen.height minus y.
		Rect position = new Rect(center.x, Screen.height - center.y, size.x, size.y);
		GUI.color = Color.black;
		GUI.Label(position, controlKey.ToString(), keyCharStyle);
	}
}
