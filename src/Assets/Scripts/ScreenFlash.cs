/*
 * Fades a sprite from a given colour to transparent. Flash sets the colour, start time and
 * duration, and Update eases alpha toward zero with Coserp, writing currentColor to the renderer
 * whenever the two differ.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class ScreenFlash : MonoBehaviourSingleton<ScreenFlash> {

	Color currentColor = new Color ();
	Color flashStartColor;
	Color destColor;
	float flashStartTime;
	float flashDuration = 1f;
	SpriteRenderer spriteRenderer;

	void Awake () {
		spriteRenderer = GetComponent<SpriteRenderer> ();
		currentColor = spriteRenderer.color;
	}

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (spriteRenderer.color != currentColor) {
			spriteRenderer.color = currentColor;
		}

		// The comparison includes alpha, so easing continues until alpha exactly reaches 0.
		if (currentColor != destColor) {
			currentColor.a = Mathfx.Coserp(flashStartColor.a, destColor.a, (Time.time - flashStartTime) / flashDuration);
		}
	}

	public void Flash (Color color, float duration) {
		currentColor = color;
		flashStartColor = currentColor;
		flashStartTime = Time.time;
		flashDuration = duration;
		destColor = new Color(color.r, color.g, color.b, 0f);
	}
}
