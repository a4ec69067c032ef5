/*
 * Holds three shared static Hashtables, replaced with new empty tables whenever any BackJson
 * instance runs Awake.
 */
using UnityEngine;
using System.Collections;

public class BackJson : MonoBehaviour {
	
	public static Hashtable backCmd;
	public static Hashtable jsonUrl;
	public static Hashtable specialCmd;
	
	public string dataSource = string.Empty;
	
	public void Awake() {
		backCmd = new Hashtable();
		jsonUrl = new Hashtable();
		specialCmd = new Hashtable();
	}
}
