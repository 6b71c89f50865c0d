/*
 * Handles collisions: pen-on-pen hits spawn a short-lived spark and, with music on, a hit object;
 * a striker hit destroys the striker and, 0.7 seconds later, advances the shared turn counter and
 * notifies the Pens object.
 */
using UnityEngine;

public class SparkOnCollide : MonoBehaviour {
	public GameObject spark;
	public GameObject hitPen;
	void Start () {

	}

    void Update () {

	}


	void OnCollisionEnter2D(Collision2D col){
		
		if(col.gameObject.tag == "Pen" && gameObject.tag == "Pen"){
			if(AppController.isMusic){
				GameObject hit = Instantiate(hitPen);
				Destroy(hit,0.7f);
			}
			GameObject sparkObject = Instantiate(spark,transform.position,transform.rotation);
			Destroy(sparkObject,1.0f);
		}

		if(col.gameObject.tag == "Striker"){
			if(GetComponent<AiManager>()){
				transform.GetChild(1).gameObject.SetActive(false);
			}
		Destroy(col.gameObject);

			if(InstantiatePens.turnUpdater == 0){
				transform.GetChild(1).gameObject.SetActive(false);
				GameObject.Find("Line").GetComponent<DrawLine>().isturn = false;
			}
			if(Application.loadedLevel == 6){
				transform.GetChild(1).gameObject.SetActive(false);
				GameObject.Find("Line").GetComponent<DrawLine>().isturn = false;
			}

			// Cancelling first means several striker hits within 0.7 seconds advance the turn only
			// once.
			CancelInvoke("Fun");
			Invoke("Fun",0.7f);
		}

	}

	void Fun(){
		
		InstantiatePens.turnUpdater++;
		GameObject.Find("Pens").SendMessage("UpdateTurn");
	}
}
