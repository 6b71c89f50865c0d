/*
 * Detects a pen landing on the table through a 2D trigger. The collider's parent starts its
 * animation, an optional drop sound plays for 0.7 s, and the parent is destroyed after one second.
 * Only the "penColider" tag, outside scene index 6, schedules the game-over panel. That panel sets
 * shared AppController flags and fills coin and win text from PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOver : MonoBehaviour {

	private GameObject GameOverPanel;
	public GameObject dropSound;
	public static bool iswin;
	// Use this for initialization
	void Start ()
	{
		GameOverPanel = GameObject.Find("GameOverPanelParent");
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	void OnTriggerEnter2D(Collider2D col)
	{
		// Trigger To check Game Over
		if (col.gameObject.tag == "table" && this.gameObject.tag == "penColider")
		{
			this.gameObject.GetComponentInParent<Animator>().enabled = true;

			if(AppController.isMusic)
			{
				GameObject audio=Instantiate(dropSound);
				Destroy(audio,0.7f);

			}
			if(Application.loadedLevel!=6)
			{
				Invoke("gameOverPanel",1f);
			}
			

			Destroy(transform.parent.gameObject,1f);
		}

		if (col.gameObject.tag == "table" && this.gameObject.tag == "Finish")
		{
			this.gameObject.GetComponentInParent<Animator>().enabled = true;
			
			if(AppController.isMusic)
			{
				GameObject audio=Instantiate(dropSound);
				Destroy(audio,0.7f);
				
			}
			
			Destroy(transform.parent.gameObject,1f);
		}

	}

	public void gameOverPanel()
	{
		AppController.IsgameOver = true;
		AppController.gameWinCounter++;
		
		// Child 1 is shown only while child 0 is inactive, so an already active child 0 takes
		// precedence over it.
		if(GameOverPanel.transform.GetChild(0).gameObject.activeSelf==false)
		{
			GameOverPanel.transform.GetChild(1).gameObject.SetActive(true);
		}
		// The path child 1 → child 0 → child 1 or 2 must match the panel hierarchy exactly, or the
		// lookup fails or writes into the wrong Text.
		GameOverPanel.transform.GetChild(1).transform.GetChild(0).transform.GetChild(1).gameObject.GetComponent<Text>().text = "Coins : " + PlayerPrefs.GetInt("Coins").ToString();
		GameOverPanel.transform.GetChild(1).transform.GetChild(0).transform.GetChild(2).gameObject.GetComponent<Text>().text = " = " + PlayerPrefs.GetInt("Wins").ToString();
	}
}
