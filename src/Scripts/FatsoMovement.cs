/*
 * Drives one fatso's hop, squash and death. Jump starts a short hop. The first collision squashes
 * it to 0.25 height, then stretches it back to 0.5 and re-enables the animator. The second
 * collision shrinks and sinks it until it is destroyed. Each collision plays one of three scream
 * clips and destroys the object that hit it.
 */
using UnityEngine;

public class FatsoMovement : MonoBehaviour
{
	public float destination;
	public float speed = 1.0f;

	private bool died = false;
	private bool hurted = false;
	private bool hurtedAfter = false;

	private float jumpingDuration = 0f;
	private float jumpingDurationBase = 0.25f;

	private float baseY = 0;

	private float jumpStartTime = 0;

	private float jumpHeight = 10;
	
	private Animator animator;

	void Awake ()
	{
		baseY = transform.position.y;
		destination = transform.position.x;
		animator = GetComponent<Animator> ();

		// Same depth rule as FatsoGenerator: 1000 minus y in hundredths, with the torso one above
		// and the head two above.
		int baseSpriteOrder = 1000 - Mathf.RoundToInt(transform.position.y*100);
		var t = transform;
		foreach (var render in t.GetComponentsInChildren<SpriteRenderer> ()) {
			render.sortingOrder = baseSpriteOrder;
		}
		t.FindChild ("torso").GetComponent<SpriteRenderer> ().sortingOrder = baseSpriteOrder + 1;
		t.FindChild ("head").GetComponent<SpriteRenderer> ().sortingOrder = baseSpriteOrder + 2;

	}

	void Update ()
	{
		if (!died && !hurted && jumpingDuration > 0) {
			jumpingDuration -= Time.deltaTime;

			Vector3 pos = transform.position;
			// PingPong with length 0.125 rises from 0 to 0.125 and back, so times 10 the hop peaks
			// 1.25 units above baseY.
			pos.y = baseY + Mathf.PingPong (Time.time - jumpStartTime, jumpingDurationBase / 2f) * jumpHeight;
			transform.position = pos;
		}

		if (!died) {
			if (hurted && !hurtedAfter) {
				Vector3 scale = transform.localScale;
				scale.y = Mathf.Max(0.25f, scale.y - Time.deltaTime*3);
				transform.localScale = scale;
				// Mathf.Max clamps to exactly 0.25, so the equality test does fire.
				if(scale.y == 0.25f){
					hurtedAfter = true;
				}
			} else if (hurtedAfter) {
				Vector3 scale = transform.localScale;
				scale.y = Mathf.Min(0.5f, scale.y + Time.deltaTime*2);
				transform.localScale = scale;
				if(scale.y == 0.5f){
					animator.enabled = true;
				}
			}
		} else {
			Vector3 scale = transform.localScale;
			scale.y = Mathf.Max(0f, scale.y-Time.deltaTime*1);
			transform.localScale = scale;

			transform.Translate(0,-Time.deltaTime*4, 0);
			// Max clamps the scale to exactly 0, so this check eventually destroys the object.
			if(scale.y == 0){
				Destroy(gameObject);
			}
		}
	}


	void OnCollisionEnter2D (Collision2D col)
	{
		if (hurted) {
			died = true;
			Audio.Get ().PlaySound ("krzyk" + Random.Range (0, 3), new Audio.SoundConfig () {baseVolume=0.8f, basePitch=0.75f});
		} else {
			hurted = true;
			Audio.Get ().PlaySound ("krzyk" + Random.Range (0, 3), new Audio.SoundConfig () {baseVolume=0.3f, basePitch=0.75f});
		}
		animator.enabled = false;
		Destroy (col.collider.gameObject);
	}

	public void Jump(){
		jumpingDuration = jumpingDurationBase;
		jumpStartTime = Time.time;
	}
}
