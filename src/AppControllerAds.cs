/*
 * Holds one static switch, PutOffLogs, readable from any class.
 */
using UnityEngine;

public class AppControllerAds : MonoBehaviour {

	public static bool PutOffLogs;
}
