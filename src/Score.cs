/*
 * Static time and score that outlive scene loads and are restored from saved games.
 */
using UnityEngine;

public class Score : MonoBehaviour {

	public static float time;
	public static int score;
}
