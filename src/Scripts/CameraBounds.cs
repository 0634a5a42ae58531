/*
 * Records the main view's world-space edges, width and height, plus its viewport rect centre, once
 * in Awake by converting pixel corners through ScreenToWorldPoint; later camera moves are not
 * reflected.
 */
using UnityEngine;

public class CameraBounds : MonoBehaviourSingleton<CameraBounds>
{
	[HideInInspector]
	public float left, right, top, bottom;
	[HideInInspector]
	public Vector2 center;
	[HideInInspector]
	public float width;
	[HideInInspector]
	public float height;

	void Awake() {
		m_singleton = this;

		center = camera.rect.center;
		top = camera.ScreenToWorldPoint(new Vector3(0,camera.pixelRect.yMax,0)).y;
		bottom = camera.ScreenToWorldPoint (new Vector3 (0, 0, 0)).y;
		left = camera.ScreenToWorldPoint (new Vector3 (0, 0, 0)).x;
		right = camera.ScreenToWorldPoint (new Vector3(camera.pixelRect.xMax, 0, 0)).x;
		width = right - left;
		height = top - bottom;
	}
}
