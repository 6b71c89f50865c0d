/*
 * Button handler that starts a store purchase chosen by inappNumber, passing a product identifier
 * to the InAppBtn component on the object named OpenIAB.
 */
using UnityEngine;

public class InAppPurchased : MonoBehaviour {
	
	public int inappNumber;
	public int coins;
	public GameObject db;
	
	Animator anim;
	
	void Start () {
		
		anim = GetComponent<Animator> ();
	
	}
	
	public void Clicked(){
		// Values other than 0 to 3 match no case and start no purchase.
		switch(inappNumber){
			
			//coins
			case 0:
            // The configured coin amount goes into shared state before the purchase call begins.
            AppController.inAppCoinsAdded = coins;
            GameObject.Find("OpenIAB").GetComponent<InAppBtn>().PurchaseCall("buy_10000_coins");
            break;
		
		case 1:
            AppController.inAppCoinsAdded = coins;
            GameObject.Find("OpenIAB").GetComponent<InAppBtn>().PurchaseCall("buy_50000_coins");
            break;

            //	pro
            case 2:
            // The pro purchase only starts while RemoveAds is still 0.
            if (PlayerPrefs.GetInt("RemoveAds") == 0)
            {
                GameObject.Find("OpenIAB").GetComponent<InAppBtn>().PurchaseCall("buy_pro");
            }
            break;

		//	premium pack
		case 3:
            GameObject.Find("OpenIAB").GetComponent<InAppBtn>().PurchaseCall("premium_pack");
            break;

		
		}
	}
}
