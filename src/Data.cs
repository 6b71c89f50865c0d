/*
 * Static helpers store purchase results in PlayerPrefs and save them to disk right after writing.
 */
using UnityEngine;

public class Data : MonoBehaviour {

    public static void CoinsAddition(int a)
    {
        PlayerPrefs.SetInt("Purchased",1);
        PlayerPrefs.SetInt("PurchasedAmount",a);
        // An absent Coins key reads as 0, so adding 500 to a new profile gives 500.
        PlayerPrefs.SetInt("Coins",PlayerPrefs.GetInt("Coins") + a);
        PlayerPrefs.Save();
    }

    public static void LevelUnlockedInAPP(int purchased)
    {
        for (int i = 0; i < 5; i++)
        {
            PlayerPrefs.SetInt("inApp",purchased);
            PlayerPrefs.Save();
        }
    }

}
