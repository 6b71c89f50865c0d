/*
 * Each click shows or hides myToggle and flips whether the accept button can be pressed, so both
 * change together from their starting states.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class toggleOnOff : MonoBehaviour
{
    public bool isAgeToggle;
        public static bool isAgeToggled;
        public static bool isPrivacyToggled;

        public GameObject myToggle;
        public Button accepted;

        public void ToggleClicked()
        {
            myToggle.SetActive(!myToggle.activeSelf);
            accepted.interactable = !accepted.interactable;
        }
}
