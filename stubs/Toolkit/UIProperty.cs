// Stands in for the GUI-quad widget toolkit's atlas frame (UIProperty): a frame's uv rectangle and
// size in layout units. A new one is a blank frame.
using UnityEngine;

public class UIProperty
{
	public Rect uv;
	public int width;
	public int height;
}
