/*
 * Two seconds after a Striker hits this Pen-tagged body, its velocity is zeroed to halt it.
 */
using UnityEngine;

public class PenStopper : MonoBehaviour {

	public Rigidbody2D rb1;
	void Start () {

		rb1 = GetComponent<Rigidbody2D>();

	}

	void OnCollisionEnter2D(Collision2D col){

		if(col.gameObject.tag == "Striker" && gameObject.tag == "Pen")
		{
			Invoke("StopPen",2.0f);
		}
	}

	void StopPen(){
		rb1.velocity = Vector3.zero;
	}
}
