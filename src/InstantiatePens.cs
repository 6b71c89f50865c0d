using UnityEngine;

public class InstantiatePens : MonoBehaviour {

	public static int turnUpdater;

	// A new game: the first player's turn, and the game running.
	void Start () {
		turnUpdater = 0;
		AppController.IsgameOver = false;
	}

	// Sent by SparkOnCollide after turnUpdater++: wraps the turn and gives the line back.
	void UpdateTurn () {
		DrawLine line = GameObject.Find("Line").GetComponent<DrawLine>();
		if (turnUpdater >= line.allStrikers.Length)
		{
			turnUpdater = 0;
		}
		line.isturn = true;
	}
}
