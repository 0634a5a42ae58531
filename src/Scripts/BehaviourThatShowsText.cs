/*
 * Draws text in white, centred in an 800 by 500 pixel box around the world origin's screen point,
 * shifted by offset pixels.
 */
using UnityEngine;

public class BehaviourThatShowsText : MonoBehaviour {
	public string text = string.Empty;
	public int size = 150;
	public float offset = 0f;

	void OnGUI () {
		GUIStyle myStyle = new GUIStyle();
		myStyle.fontSize = size;
		myStyle.normal.textColor = Color.white;
		myStyle.alignment = TextAnchor.MiddleCenter;
		Vector2 middlePoint = Camera.main.WorldToScreenPoint(Vector3.zero);
		Rect position = new Rect(middlePoint.x-400f, middlePoint.y-250f-offset, 800, 500);
		GUI.Label(position, text, myStyle);

		
	}
}
