/*
 * Animates one pinata through three phases. In SHOW it spins, moves along an eased vertical path
 * derived from the camera's top edge, shrinks from 1.4 to 1 and stays half transparent. After
 * activeDurationStart it turns opaque, shows its highlight and becomes ACTIVE, the only phase in
 * which PinataGenerator can kill it. When the rest of showDuration has passed it enters DROP, gets
 * a Rigidbody2D pushed downward and shrinks toward 0.65. Die spawns three flying part sprites and
 * candy particles, then destroys the pinata.
 */
using UnityEngine;

public class PinataControl : MonoBehaviour {

	public enum Phase {
		SHOW,
		ACTIVE,
		DROP,
	}

	public SpriteRenderer highlightRenderer;

	public PinataGenerator.PinataBehaviourConfig config;
	public PinataGenerator.PinataType type;

	/// <summary>
	/// Because this is negative, the Sinerp target lies 2.4 units above CameraBounds.top.
	/// </summary>
	static float showDestOffset = -2.4f;

	static Vector2 baseDropForce = new Vector2(0f, -2f);

	static float scaleMax = 1.4f;
	static float scaleNormal = 1f;
	static float scaleMin = 0.65f;

	Animator animator;

	Vector3 startPosition;

	float startY;

	float rotationSpeed;

	float startShowingTime;
	float startActiveTime;
	float startDropTime;

	SpriteRenderer spriteRenderer;

	public Phase phase = Phase.SHOW;

	[HideInInspector]
	public string customKeySoundName = string.Empty;

	void Awake () {
		spriteRenderer = GetComponent<SpriteRenderer>();
		startY = transform.position.y;
		transform.rotation = Quaternion.Euler(0, 0, Random.Range(0, 360));
		// The int overload of Random.Range gives 50 to 119 degrees per second, in a random
		// direction.
		rotationSpeed = ((Random.value > 0.5f) ? -1 : 1) * Random.Range(50, 120);

		animator = GetComponent<Animator>();
		highlightRenderer.enabled = false;
		// The collider stays off until DROP.
		collider2D.enabled = false;
		startPosition = transform.position;

		// Entering SHOW here stamps startShowingTime at spawn.
		ChangePhase(Phase.SHOW);
	}

	void Start () {
		spriteRenderer.sprite = type.mainSprite;
	}

	void Update () {
		transform.Rotate(0, 0, rotationSpeed * Time.deltaTime);

		if (phase == Phase.SHOW || phase == Phase.ACTIVE) {
			// p0 runs from 0 to 1 over showDuration and is clamped at 1.
			float p0 = Mathf.Min(1, (Time.time - startShowingTime) / config.showDuration);
			float yt = Mathfx.Sinerp(startY, (MonoBehaviourSingleton<CameraBounds>.Get().top - showDestOffset), p0);

			ScaleTo(scaleMax - (p0 * (scaleMax - scaleNormal)));
			Vector3 rp = transform.position;
			// The eased value is added to the spawn height, so yt acts as an offset from
			// startPosition.y.
			rp.y = startPosition.y + yt;
			transform.position = rp;

			// With defaults, ACTIVE starts 0.8 s after spawn and DROP 0.2 s later, which is
			// showDuration minus activeDurationStart.
			if (phase != Phase.ACTIVE && Time.time > startShowingTime + config.activeDurationStart) {
				ChangePhase(Phase.ACTIVE);
			}

			float activeDuration = config.showDuration - config.activeDurationStart;
			if (phase == Phase.ACTIVE && Time.time > startActiveTime + activeDuration) {
				ChangePhase(Phase.DROP);
			}
		} else if (phase == Phase.DROP) {
			// The drop shrink is not scaled by any config value, so it always takes one second.
			float p2 = Mathf.Min(1, (Time.time - startDropTime));

			ScaleTo(scaleNormal - p2 * (scaleNormal - scaleMin));
		}
	}

	void ChangePhase (Phase newPhase) {
		switch (newPhase) {
		case Phase.SHOW:
			ScaleTo(scaleMax);
			spriteRenderer.color = new Color(1, 1, 1, .5f);
			startShowingTime = Time.time;
			break;
		case Phase.ACTIVE:
			spriteRenderer.color = new Color(1, 1, 1, 1);
			startActiveTime = Time.time;
			Activate();
			break;
		case Phase.DROP:
			startDropTime = Time.time;
			Drop();
			break;
		}
		// phase is set after the switch, so the phase handlers still see the old phase.
		phase = newPhase;
	}

	void ScaleTo (float scale) {
		transform.localScale = new Vector3(scale, scale, 1f);
	}

	void Activate () {
		highlightRenderer.enabled = true;
	}

	void Deactivate () {
		// Resets scale to 1 so the drop shrink starts from normal size.
		transform.localScale = new Vector3(1f, 1f, 1f);
		highlightRenderer.enabled = false;
	}

	void Drop () {
		Deactivate();
		collider2D.enabled = true;
		spriteRenderer.color = Color.white;

		Rigidbody2D rb = gameObject.AddComponent<Rigidbody2D>();
		rb.gravityScale = 2f;

		// With the default dropPower of 500, the force is (0, -1000).
		rb.AddForce(config.dropPower * baseDropForce);
	}

	public void Die () {
		MakePartWithSprite(type.part0Sprite);
		MakePartWithSprite(type.part1Sprite);
		MakePartWithSprite(type.part2Sprite);

		MonoBehaviourSingleton<CandiesGenerator>.Get().ShowParticles(type.index, transform.position);

		Destroy(gameObject);
	}

	void MakePartWithSprite (Sprite sprite) {
		Transform tr = new GameObject("pinataPart").transform;
		tr.position = transform.position;
		tr.localScale = transform.localScale;

		SpriteRenderer spr = tr.gameObject.AddComponent<SpriteRenderer>();
		spr.sprite = sprite;
		spr.sortingLayerName = spriteRenderer.sortingLayerName;

		Rigidbody2D rb = tr.gameObject.AddComponent<Rigidbody2D>();
		// Each part is pushed in a random direction with force 1500, and gravity is off, so it
		// flies in a straight line.
		rb.AddForce(Random.insideUnitCircle.normalized*1500);
		rb.gravityScale = 0f;

		tr.gameObject.AddComponent<DestroyIfNotVisibleBehaviour>();
	}

	void StartActivate () {
		ChangePhase(Phase.ACTIVE);
	}

	void StopActivate () {
		ChangePhase(Phase.DROP);
	}
}
