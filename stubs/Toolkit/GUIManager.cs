// Stands in for the GUI-quad widget toolkit's input manager (GUIManager): each frame it turns the
// touches into onGUIDown / onGUIMoved / onGUIUp(Touch) messages for the front-most (lowest Depth)
// visible, Enabled, drawn GUIQuadObj under the finger whose object is active and has an enabled
// collider. Each phase goes to whatever widget is under the finger then. No drawing.
using UnityEngine;

public class GUIManager : MonoBehaviour
{
	void Update()
	{
		for (int i = 0; i < Input.touchCount; i++)
		{
			Touch t = Input.GetTouch(i);
			string msg = null;
			if (t.phase == TouchPhase.Began)
				msg = "onGUIDown";
			else if (t.phase == TouchPhase.Moved)
				msg = "onGUIMoved";
			else if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
				msg = "onGUIUp";
			if (msg == null)
				continue;
			GUIQuadObj w = WidgetAt(t.position);
			if (w != null)
				w.gameObject.SendMessage(msg, t, SendMessageOptions.DontRequireReceiver);
		}
	}

	// The widget a touch at screen position pos (pixels, y up) lands on, or null. On equal Depth the
	// later-made widget (drawn last) is in front.
	static GUIQuadObj WidgetAt(Vector2 pos)
	{
		Vector2 p = new Vector2(pos.x * 854f / Screen.width, 480f - pos.y * 480f / Screen.height);
		GUIQuadObj best = null;
		foreach (GameObject go in Engine.Objects)
		{
			if (!go.active)
				continue;
			Collider c = go.collider;
			if (c == null || !c.enabled)
				continue;
			GUIQuadObj q = go.GetComponent(typeof(GUIQuadObj)) as GUIQuadObj;
			if (q == null || !q.Visible || !q.Enabled || !q.Listed || !q.Contains(p))
				continue;
			if (best == null || q.Depth <= best.Depth)
				best = q;
		}
		return best;
	}
}
