// Stand-in for the cross-promotion ad and rating service on "CrossPromotion".
using UnityEngine;

public class CrossPromotion : MonoBehaviour
{
    public static CrossPromotion cp;
    bool showing;

    void Awake()
    {
        cp = this;
        DontDestroyOnLoad(gameObject);
    }

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape)) showing = false;
    }

    public void ShowInterstitial()
    {
        showing = true;
        Debug.Log("interstitial shown");
    }

    public bool InterstitialShowing() => showing;

    public void ShowRateUsDB() => Debug.Log("rate us shown");

    public override string ToString() => "CrossPromotion" + (showing ? " interstitial up" : "");
}
