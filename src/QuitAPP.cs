/*
 * Quits the app on Escape (Android back) unless a cross-promotion interstitial is showing.
 */
using UnityEngine;

public class QuitAPP : MonoBehaviour
{
    void Start()
    {

    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape)&& !CrossPromotion.cp.InterstitialShowing())
        {
            Application.Quit();
        }
    }
}
