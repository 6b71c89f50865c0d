/*
 * Static helpers for touch and mouse hit tests on 2D colliders, plus ad and orientation setup.
 * Every method shares the static fields status and positionVector2, which each call overwrites, so
 * their values only mean something right after the call that set them.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class UtilityAds : MonoBehaviour
{
    public static bool isRewardAd = false;
    public static bool showNoNet = false;
    public static bool AdMobShowed=false;


    static bool status;
    static TouchPhase touchPhase;
    static Vector2 positionVector2,vector2D_getPositonVector2;
    public static int lastScene,shapeNum,ColorNum;
    /// <summary>
    /// True only with exactly one touch, in its Began phase, when the collider OverlapPoint returns
    /// at that world point is the given one.
    /// </summary>
    public static bool isClicked_2D(Collider2D collider2D)
    {
        status = false;

        if (Input.touchCount == 1)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                positionVector2 = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);

                if (collider2D == Physics2D.OverlapPoint(positionVector2))
                {
                    status = true;
                }
            }
        }

        return status;
    }

    /// <summary>
    /// Same test as isClicked_2D, but for a touch in its Ended phase.
    /// </summary>
    public static bool isClickedUp_2D(Collider2D collider2D)
    {
        status = false;

        if (Input.touchCount == 1)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                positionVector2 = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);

                if (collider2D == Physics2D.OverlapPoint(positionVector2))
                {
                    status = true;
                }
            }
        }

        return status;


    }

    /// <summary>
    /// Uses the mouse position with no button or phase check, so it is true whenever the pointer is
    /// over the collider.
    /// </summary>
    public static bool isCollided_Fast(Collider2D collider2D)
    {
        positionVector2= Camera.main.ScreenToWorldPoint(Input.mousePosition);
        return collider2D == Physics2D.OverlapPoint(positionVector2);
    }


    /// <summary>
    /// The index must name an existing touch.
    /// </summary>
    public static TouchPhase getTouched_Phase2D(int touchedIndex)
    {
        touchPhase = Input.GetTouch(touchedIndex).phase;

        return touchPhase;
    }

    public static bool isTouched()
    {
        return Input.touchCount == 1 ;
    }

    /// <summary>
    /// Needs at least one touch; unlike getPositionVector2 it does not check touchCount.
    /// </summary>
    public static Vector2 getWorldPositionVector2()
    {
        positionVector2 = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
        return positionVector2;
    }

    /// <summary>
    /// With any touch count other than one it returns the last cached position, which is (0,0)
    /// before the first touch.
    /// </summary>
    public static Vector2 getPositionVector2()
    {
        if (Input.touchCount == 1)
        {
            Vector3 vector3 = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
            vector2D_getPositonVector2 = new Vector2(vector3.x, vector3.y);
        }

        return vector2D_getPositonVector2;
    }

    /// <summary>
    /// Checks every collider at the point, so it still finds a collider that lies under another
    /// one.
    /// </summary>
    public static bool is2dColliderFound_underWorldPositionVector2D(Vector2 pPosition, Collider2D pCollider2D)
    {
        status = false;

        Collider2D[] collider2DArray = Physics2D.OverlapPointAll(pPosition);
        for (int i = 0; i < collider2DArray.Length; i++)
        {
            if (collider2DArray[i] == pCollider2D)
            {
                status = true;
                break;
            }
        }

        return status;
    }

    public static void ShowAds()
    {
        CrossPromotion.cp.ShowInterstitial();
    }

    public static string potrait="potrait";
    public static string landscape="landscape";
    /// <summary>
    /// The argument is compared to the potrait and landscape fields; any other value only sets the
    /// sleep timeout.
    /// </summary>
    public static void MobileSettings(string ScreenOrientationType)
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        if (ScreenOrientationType == potrait)
        {
            Screen.orientation = ScreenOrientation.Portrait;
            Camera.main.aspect = 9f / 16f;
        }
        if (ScreenOrientationType == landscape)
        {
            Screen.orientation = ScreenOrientation.Landscape;
            Camera.main.aspect = 16f / 9f;

        }
    }
}
