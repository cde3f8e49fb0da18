using UnityEngine;


/// <summary>
/// Pulses the scale between 1.0 and 1.04 over a 0.4 second cycle.
/// </summary>
public class BombScale : MonoBehaviour
{	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		// PingPong returns 0 to 0.2, so the extra scale is at most 0.04.
		this.transform.localScale = Vector3.one * (1f + Mathf.PingPong(Time.time, 0.2f) * 0.2f);
	}
}
