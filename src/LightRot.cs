/*
 * Rocks the object around z on a sine wave. Start picks a random amplitude of 3–4 degrees, a
 * random speed and a random phase, so copies swing out of step.
 */
using UnityEngine;

public class LightRot : MonoBehaviour 
{
	float range = 5;
	float speed = 1;
	float offset = 1;

	void Start ()
	{
		range = Random.Range(3f,4f);
		speed = Random.Range(1.6f,2f);
		offset = Random.Range(1.0f,3.0f);
	}

	void Update ()
	{
		transform.localEulerAngles = new Vector3 (0, 0, Mathf.Sin((Time.time + offset) * speed) * range);
	}
}
