/*
 * Destroys its object in the first frame its renderer is not being drawn by any camera.
 */
using UnityEngine;

public class DestroyIfNotVisibleBehaviour : MonoBehaviour
{
	void Update(){
		if (!renderer.isVisible) {
			Destroy (gameObject);
		}
	}
}
