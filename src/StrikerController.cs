/*
 * Launches the striker once, at start, along DrawLine's shared offset scaled by thrust.
 */
using UnityEngine;

public class StrikerController : MonoBehaviour {
	

	public float thrust;
	public Rigidbody2D rb;

	void Start () {
		rb.velocity = DrawLine.offsetPos * thrust;
	}

}
