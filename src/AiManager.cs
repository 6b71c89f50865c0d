using UnityEngine;

// Marks the computer's pens.
public class AiManager : MonoBehaviour {
}
