// Stands in for the GUI-quad widget toolkit's widget (GUIQuadObj): one quad of a GUIQuadMgr's atlas,
// laid out in an 854x480 space with y down. State only, no drawing: Location is the centre,
// Width x Height x Scale the area, lower Depth is in front; GUIManager hit-tests it.
using System;
using UnityEngine;

public class GUIQuadObj : MonoBehaviour
{
	public Vector2 Location;
	public Vector2 InitLocation;
	public int Width;
	public int Height;
	public int InitWidth;
	public Rect UV;
	public Color Tint = Color.white;
	public float Depth;
	public Vector2 Scale = Vector2.one;
	public Vector3 Rotation;
	public bool Visible = true;
	public bool Enabled = true;
	public string xmlName;
	public string[] animNames = new string[0];
	public Vector2[] animSize = new Vector2[0];
	public GUIQuadMgr QuadManager;

	bool listed = true;
	Ani ani;

	// False once RemoveFromActiveList took the quad out of its manager's drawn list (until ReInitMgr).
	public bool Listed { get { return listed; } internal set { listed = value; } }

	// The toolkit's sprite handle for RemoveFromActiveList; here the widget itself.
	public GUIQuadObj mpGUISprite { get { return this; } }

	void Awake()
	{
		InitLocation = Location;
		InitWidth = Width;
		if (QuadManager != null)
			QuadManager.Add(this);
	}

	public void InitQuad(GUIQuadMgr mgr)
	{
		QuadManager = mgr;
		if (mgr != null)
			mgr.Add(this);
		listed = true;
	}

	public void AnimateTo(float duration, GameObject target, string callback, object arg, params object[] args)
	{
		if (ani != null)
			ani.Stop();
		ani = new Ani(duration, target, callback, arg, args);
	}

	public void StartAnimation(Ani.Animate mode, params object[] args)
	{
		if (ani != null)
			ani.Start(Get);
	}

	public void StopAnimation()
	{
		if (ani != null)
			ani.Stop();
	}

	void Update()
	{
		if (ani != null)
			ani.Step(Time.deltaTime, Set);
	}

	object Get(string key)
	{
		switch (key)
		{
			case "Location": return Location;
			case "Tint": return Tint;
			case "Scale": return Scale;
			case "Rotation": return Rotation;
			case "Depth": return Depth;
		}
		return null;
	}

	void Set(string key, object v)
	{
		switch (key)
		{
			case "Location": Location = (Vector2)v; break;
			case "Tint": Tint = (Color)v; break;
			case "Scale": Scale = (Vector2)v; break;
			case "Rotation": Rotation = (Vector3)v; break;
			case "Depth": Depth = Convert.ToSingle(v); break;
		}
	}

	// True when the layout point p (854x480, y down) is inside Width*Scale.x by Height*Scale.y around Location.
	internal bool Contains(Vector2 p)
	{
		return Math.Abs(p.x - Location.x) <= Math.Abs(Width * Scale.x) / 2
			&& Math.Abs(p.y - Location.y) <= Math.Abs(Height * Scale.y) / 2;
	}
}
