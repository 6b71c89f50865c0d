/*
 * Drives the in-game HUD: pause and resume, restart, return to scene 1, a music toggle, and a
 * 30-second countdown that opens the add-ons panel. Start sets the static timer to 30, and Update
 * lowers it each frame. Once it reaches 0, the panel is reactivated every frame while the game is
 * neither over nor paused and IsNotMultiplayer is false. Music state lives in
 * AppController.isMusic and is mirrored onto the SoundButton sprite and the MusicObj AudioSource.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class GamePlayUiController : MonoBehaviour {

	public GameObject pausePanel;
	public GameObject GameOverPanel;
	public GameObject musicClip;
	public GameObject addonsPanel;
	public static float timer;
	public Sprite PlaySprite;
	public Sprite PauseSprite;
	private GameObject musicObject;

	public AudioClip tapBtnSound;


	public bool IsNotMultiplayer;
	// Use this for initialization
	void Start () {

		timer = 30f;

		// RestartGame can be called from the pause panel with timeScale still 0, so the reloaded
		// scene sets it back to 1 here.
		Time.timeScale = 1f;

		musicObject = GameObject.Find("MusicObj");
		
		if (AppController.isMusic) 
		{		
			GameObject.Find("SoundButton").GetComponent<Image>().sprite= PlaySprite;
			musicObject.GetComponent<AudioSource>().Play();
		} 
		else 
		{
			GameObject.Find("SoundButton").GetComponent<Image>().sprite= PauseSprite;
			musicObject.GetComponent<AudioSource>().Stop();
		}
	}
	
	// Update is called once per frame
	void Update () {

		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if(pausePanel.activeSelf)
			{
				ResumeGame();
			}
			else
			{
				PauseGame ();
			}
		}

		addOnsPanel();

		// Time.deltaTime is scaled, so the countdown stops while timeScale is 0 after a pause.
		timer-=Time.deltaTime;
	}

	public void MusicController()
	{
		AudioSource.PlayClipAtPoint(tapBtnSound, transform.position);
		if (AppController.isMusic) 
		{
			musicObject.GetComponent<AudioSource>().Stop ();
			AppController.isMusic = false;
			GameObject.Find("SoundButton").GetComponent<Image>().sprite=PauseSprite;
		} 
		else 
		{
			musicObject.GetComponent<AudioSource>().Play ();
			AppController.isMusic = true;
			GameObject.Find("SoundButton").GetComponent<Image>().sprite=PlaySprite;
		}
	}

	/// <summary>
	/// The panel appears at once, but time freezes only when pauseGame runs one second later.
	/// ResumeGame cancels that pending call, so a quick resume never freezes the game.
	/// </summary>
	public void PauseGame()
	{
		Invoke ("pauseGame",1f);
		pausePanel.SetActive (true);
		AudioSource.PlayClipAtPoint(tapBtnSound, transform.position);
	}
	
	public void ResumeGame()
	{
		AudioSource.PlayClipAtPoint(tapBtnSound, transform.position);
		// CancelInvoke removes every pending Invoke on this component, which here is only the
		// delayed pauseGame.
		CancelInvoke();
		Time.timeScale = 1f;
		pausePanel.SetActive (false);
	}
	public void RestartGame()
	{
		AudioSource.PlayClipAtPoint(tapBtnSound, transform.position);
		Application.LoadLevel (Application.loadedLevel);
	}


	public void BackGame()
	{
		AudioSource.PlayClipAtPoint(tapBtnSound, transform.position);
		SceneManager.LoadScene(1);
	}

	void pauseGame()
	{
		AudioSource.PlayClipAtPoint(tapBtnSound, transform.position);
		Time.timeScale = 0f;
	} 

	void addOnsPanel()
	{
		if(timer<=0 && AppController.IsgameOver==false && AppController.isGamePaused==false && IsNotMultiplayer==false)
		{
			addonsPanel.SetActive(true);
		}
	}
}
