/*
 * Sets up the help UI in the help scene when the scene starts.
 */
using UnityEngine;

public class HelpControl : MonoBehaviour {
	
	public UIHelp help;
	
	void Start () {
		help.InitHelpInHelpScene ();
	}
	
	
}
