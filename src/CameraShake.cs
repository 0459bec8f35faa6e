/*
 * Shakes the object by jittering its local position around the one recorded at Start, then
 * restores it. A new shake first resets position and stops the running one, so calls never stack
 * offsets.
 */
using UnityEngine;
using System.Collections;

public class CameraShake : MonoBehaviour 
{
	Vector3 myLocalPosition = Vector3.zero;
	
	void Start()
	{
		myLocalPosition = this.transform.localPosition;
	}

	public void PlayCameraShake()
	{
		this.transform.localPosition = myLocalPosition;
		StopAllCoroutines();
		StartCoroutine(CameraShakeProcess(2f, 2f));
	}

	IEnumerator CameraShakeProcess(float shakeTime, float shakeSense)
	{
		float deltaTime = 0f;

		while(deltaTime < shakeTime)
		{
			deltaTime += Time.deltaTime;

			Vector3 pos = Vector3.zero;
			// Each axis gets a fresh independent offset between -2 and 2 every frame, not an
			// interpolated path.
			pos.x = Random.Range(-shakeSense, shakeSense);
			pos.y = Random.Range(-shakeSense, shakeSense);
			pos.z = Random.Range(-shakeSense, shakeSense);
			this.transform.localPosition = myLocalPosition + pos;

			yield return new WaitForEndOfFrame();
		}

		this.transform.localPosition = myLocalPosition;
	}
}
