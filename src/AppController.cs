/*
 * Shared static game state (game over, music, wins, dialog, ad, coins, pause) kept across scene
 * loads.
 */
using UnityEngine;

public class AppController : MonoBehaviour {

	public static bool IsgameOver;
	public static bool isMusic = true;
	public static int gameWinCounter;
	public static bool isDialogue;
	public static bool chartBoostMainMenu = true;
	public static int inAppCoinsAdded;
	public static bool isGamePaused;
}
