// Stands in for the GUI-quad widget toolkit's text widget (GUITextObj): a line of text at Location
// (854x480 layout, y down). State only, no drawing.
using UnityEngine;

public class GUITextObj : MonoBehaviour
{
	public Vector2 Location;
	public bool Enabled = true;

	Ani ani;

	public void AnimateTo(float duration, GameObject target, string callback, object arg, params object[] args)
	{
		if (ani != null)
			ani.Stop();
		ani = new Ani(duration, target, callback, arg, args);
	}

	public void StartAnimation(Ani.Animate mode, params object[] args)
	{
		if (ani != null)
			ani.Start(key => key == "Location" ? (object)Location : null);
	}

	void Update()
	{
		if (ani != null)
			ani.Step(Time.deltaTime, (key, v) => { if (key == "Location") Location = (Vector2)v; });
	}
}
