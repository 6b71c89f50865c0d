using UnityEngine;

public class MainMenuChartBoost : MonoBehaviour
{
    // Use this for initialization
    void Start () {
		if(AppController.chartBoostMainMenu){
            // A stored value of zero, or no key at all, means ads were not bought off, so the ad
            // shows.
            if(PlayerPrefs.GetInt("RemoveAds") == 0)
            {
                UtilityAds.ShowAds();
            }
		}
	}

	// Update is called once per frame
	void Update () {

	}
}
