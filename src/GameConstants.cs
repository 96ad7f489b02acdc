/*
 * Static flags shared across scenes for as long as the app runs.
 */
using UnityEngine;

public static class GameConstants {
	public static bool animalPicked;
	public static bool soomlaInit;
	public static int enviormentNo=1;
}
