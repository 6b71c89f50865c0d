/*
 * Runs the consent and display setup when this object is enabled. With isConsent set, a stored
 * "Accepted" value of 0, which is also what a missing key returns, shows the consent panel; any
 * other value shows consentNext and loads "P-Splash" one second later. In every case it keeps the
 * screen awake, caps the frame rate at 60 and sets the camera aspect from the screen size.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PotraitKroScreneko : MonoBehaviour
{
    public bool isConsent;
        public GameObject consentObj;
        public GameObject consentNext;
        private void OnEnable()
        {
            if (isConsent)
            {
                if (PlayerPrefs.GetInt("Accepted") == 0)
                {
                    consentObj.SetActive(true);
                }
                else
                {
                    consentObj.SetActive(false);
                    consentNext.SetActive(true);
                    Invoke("test", 1);
                }
            }
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            Application.targetFrameRate = 60;
            Vector2 v = AspectRatio.GetAspectRatio(Screen.width, Screen.height);
            Camera.main.aspect = v.x / v.y;
        }
        // The Accept button: stores consent and goes on as an accepted start does.
        public void Accept()
        {
            PlayerPrefs.SetInt("Accepted", 1);
            PlayerPrefs.Save();
            // Rerunning OnEnable now takes the accepted branch when isConsent is set.
            OnEnable();
        }
        void test()
        {
            SceneManager.LoadScene("P-Splash");

        }
}
