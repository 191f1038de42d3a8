using UnityEngine;
using System.Collections;

public class CameraBehavior : MonoBehaviour
{
	public void startDamageCameraShake() {
		StartCoroutine(shake(0.2f, 0.2f));
	}

	public void startRevolverFireCameraShake() {
		StartCoroutine(shake(0.1f, 0.1f));
	}
	
	public void startShotgunFireCameraShake() {
		StartCoroutine(shake(0.1f, 0.2f));
	}

	public void startDeathCameraShake() {
		StartCoroutine(shake(0.64f, 5f));
	}

	// the camera's place on its parent, kept while any shake runs
	private Vector3 restCamPos;
	private int runningShakes = 0;

	private IEnumerator shake(float duration, float magnitude) {
		float elapsed = 0.0f;
		
		if (runningShakes++ == 0)
			restCamPos = gameObject.transform.localPosition;
		Vector3 originalCamPos = restCamPos;
		
		while (elapsed < duration) {
			elapsed += Time.deltaTime;          
			
			float percentComplete = elapsed / duration;         
			// Full strength for the first three quarters of the shake, then fades linearly to
			// zero; at 90% done the damper is 1 - (3.6 - 3) = 0.4.
			float damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);
			
			// map value to [-1, 1]
			float x = Random.value * 2.0f - 1.0f;
			float z = Random.value * 2.0f - 1.0f;
			x *= magnitude * damper / 10.0f;
			z *= magnitude * damper / 10.0f;
			
			x += originalCamPos.x;
			// Shakes in the horizontal X/Z plane; height is kept.
			z += originalCamPos.z;
			
			gameObject.transform.localPosition = new Vector3(x, originalCamPos.y, z);
			
			yield return null;
		}
		
		// The last running shake restores the exact starting position, so overlapping shakes don't drift the camera.
		if (--runningShakes == 0)
			gameObject.transform.localPosition = originalCamPos;
	}
}
