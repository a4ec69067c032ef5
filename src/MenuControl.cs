using UnityEngine;

/// <summary>
/// The scene's choice groups: teams[0] is the chosen player-slot button (its teamNum is the slot).
/// </summary>
public class MenuControl : MonoBehaviour {
	public MainMenu[] teams=new MainMenu[1];
}
