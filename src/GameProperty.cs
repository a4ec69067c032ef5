using UnityEngine;

/// <summary>
/// Holds the version string that the game shows and compares.
/// </summary>
public class GameProperty {

	// current version
	public static string ver = "v0.27";

}
