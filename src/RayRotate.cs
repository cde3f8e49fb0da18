using UnityEngine;

public class RayRotate : MonoBehaviour {
	private RectTransform Ray;
	public float RaySpeed = 0.25f;
	private float OrgAngles;
	// Use this for initialization
	void Start () {
		Ray = GetComponent<RectTransform> ();
		OrgAngles = Ray.eulerAngles.z;
	}
	
	// Update is called once per frame
	void Update () {
		// Swings ±45° about the starting angle; with RaySpeed 0.25 one full swing takes 2π/0.25 ≈
		// 25 s.
		Ray.eulerAngles = new Vector3 (0, 0, OrgAngles + Mathf.Sin (Time.time * RaySpeed) * 45);
	}
}
