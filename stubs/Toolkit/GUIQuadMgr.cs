// Stands in for the GUI-quad widget toolkit's quad manager (GUIQuadMgr): the mesh that draws its
// quads from one atlas. State only, no drawing: it keeps which quads it draws.
using System.Collections.Generic;
using UnityEngine;

public class GUIQuadMgr : MonoBehaviour
{
	List<GUIQuadObj> quads = new List<GUIQuadObj>();

	internal void Add(GUIQuadObj q)
	{
		if (!quads.Contains(q))
			quads.Add(q);
	}

	// Stops drawing the quad (a digit template, say); GUIManager no longer hits it.
	public void RemoveFromActiveList(GUIQuadObj sprite)
	{
		if (sprite != null)
			sprite.Listed = false;
	}

	// Rebuilds the mesh from every live quad still using this manager.
	public void ReInitMgr()
	{
		quads.RemoveAll(q => q == null || q.QuadManager != this);
		foreach (GUIQuadObj q in quads)
			q.Listed = true;
	}
}
