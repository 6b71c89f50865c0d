/*
 * When enabled on the third counted win, shows an ad unless ads were removed, shows a rate-us
 * prompt, then resets the shared win counter.
 */
using UnityEngine;

public class GameLoopEndChartBoost : MonoBehaviour {
	void Start () {
	
	}

    void OnEnable()
    {
        ShowAdsOnThirdWin();
    }

    void ShowAdsOnThirdWin()
    {
        if (AppController.gameWinCounter == 3)
        {
              if (PlayerPrefs.GetInt("RemoveAds") == 0)
                  UtilityAds.ShowAds();
              CrossPromotion.cp.ShowRateUsDB();
              AppController.gameWinCounter = 0;
        }
    }
}
