/*
 * Watches the fatsos array and, once every slot is null, loads the gamefailed scene two seconds
 * later; the end flag makes this happen once. Launch spawns a fatso at x=-10 or x=6, gives it a
 * random speed, and sets its destination to the opposite side. It then schedules itself again
 * after 0.5 to 1.5 seconds.
 */
using UnityEngine;

public class FatsoGenerator : MonoBehaviourSingleton<FatsoGenerator> {
	public FatsoMovement[] fatsos = new FatsoMovement[6];

	public GameObject fatsoPrefab;

	private int lastKidSpriteOrder = 0;

	private bool end = false;

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if (!end) {
			bool allFatsosGone = true;
			foreach (var fat in fatsos) {
				if (fat != null) {
					allFatsosGone = false;
				}
			}
			if(allFatsosGone){
				end = true;
				Invoke ("Die", 2f);
			}
		}
	}

	void Die(){
		Application.LoadLevel ("gamefailed");
	}
	
	void Launch(){
		
		float xOffset = -10;
		float fromLeft = 6;
		bool right = Random.value > 0.5f;
		
		float yOffset = Random.Range(-1f, 0.0f);
		Vector3 pos = new Vector3 (right?xOffset:fromLeft, yOffset, 0f);
		Transform f = (Instantiate (fatsoPrefab, pos, new Quaternion ()) as GameObject).transform;
		f.parent = this.transform;
		
		FatsoMovement fatso = f.GetComponent<FatsoMovement> ();
		fatso.speed = Random.Range (1f, 3f);
		fatso.destination = right ? fromLeft : xOffset;
		// Lower fatsos draw in front: y=-1 gives order 1100 and y=0 gives 1000, with the torso one
		// above and the head two above the other sprites.
		int baseSpriteOrder = 1000 - Mathf.RoundToInt(yOffset*100);
		foreach (var render in f.GetComponentsInChildren<SpriteRenderer> ()) {
			render.sortingOrder = baseSpriteOrder;
		}
		f.FindChild ("torso").GetComponent<SpriteRenderer> ().sortingOrder = baseSpriteOrder + 1;
		f.FindChild ("head").GetComponent<SpriteRenderer> ().sortingOrder = baseSpriteOrder + 2;
		lastKidSpriteOrder++;
		Invoke ("Launch", Random.Range (0.5f, 1.5f));
	}
}
