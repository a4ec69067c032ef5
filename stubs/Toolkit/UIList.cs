// Stands in for the GUI-quad widget toolkit's atlas list (UIList): each UIList names an atlas
// (fileName) whose frames fill the shared table uiList. The atlas art is not here, so nothing fills
// it; a frame no atlas supplies reads as a blank frame (zero-size UIProperty), never null.
using System.Collections.Generic;
using UnityEngine;

public class UIList : MonoBehaviour
{
	public static Frames uiList = new Frames();

	public string fileName;

	public class Frames : Dictionary<string, UIProperty>
	{
		public new UIProperty this[string name]
		{
			get
			{
				UIProperty p;
				return name != null && TryGetValue(name, out p) && p != null ? p : new UIProperty();
			}
			set { base[name] = value; }
		}
	}
}
