/*
 * Handles the Android back key. On a main-menu scene it toggles a rate-us or quit dialog, and in
 * any other scene it quits the app. MainMenu is a static counter shared across scene loads that
 * each instance's Start increments, so the rate-us prompt can appear only when it equals exactly
 * 2.
 */
using UnityEngine;

public class EscapeScript : MonoBehaviour {

	public static int MainMenu;
	public int GoToLevel = 1;
	public bool BackAllowd=true;
	public bool isMainMenu;
	public static bool isRatus=false;
	public GameObject rateUsDialog;
	public GameObject quitdialog;
	public bool showExitDb;
	void Awake()
	{
		// Forces a 9:16 view on the main camera (9 / 16 = 0.5625), whatever the screen's real
		// shape.
		Camera.main.aspect = 0.5625f;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}
	
	// Use this for initialization
	void Start () {
		MainMenu++;
	}

	// Update is called once per frame
	void Update () {

		if (Input.GetKeyUp (KeyCode.Escape) && AppController.isDialogue==false && BackAllowd==true)
		{
			if(isMainMenu)
			{
				isRatus=!isRatus;			

				// GetInt returns 0 for a missing key, so a player who has never rated also sees
				// the prompt. Resetting MainMenu to 0 means two more Start calls must happen
				// before the prompt shows again.
				if(PlayerPrefs.GetInt("Rated")==0 && MainMenu==2)
				{
					if(!rateUsDialog.activeSelf)
					{
						rateUsDialog.SetActive(true);
						MainMenu=0;
					}
					else
					{
						rateUsDialog.SetActive(false);
					}
				}
				else
				{
					if(showExitDb)
					{
						if(!quitdialog.activeSelf)
						{
							
							quitdialog.SetActive(true);
						}
						else
						{
							quitdialog.SetActive(false);
						}
					}
					else
					{
						Application.Quit();
					}
				}

				
			}
			else
			{		

				Application.Quit();
				
			}
			
			
		}

	}
}
