// Stands in for the packed-sprite toolkit's PackedSprite: an animated sprite drawn by a
// SpriteManager. State only, no drawing: the animation and frame it shows, its colour and whether
// it is hidden can be read back (CurAnim, CurFrame, Playing, Color, Hidden).
using UnityEngine;

public class PackedSprite : MonoBehaviour
{
	public bool managed;
	public SpriteManager manager;
	public Camera renderCamera;
	public Vector3 offset;
	public int defaultAnim;
	public bool playAnimOnStart;
	public bool hideAtStart;

	public int CurAnim { get; private set; } = -1;
	public int CurFrame { get; private set; }
	public bool Playing { get; private set; }
	public Color Color { get; private set; } = Color.white;
	public bool Hidden { get; private set; }

	void Start()
	{
		if (hideAtStart)
			Hide(true);
		if (playAnimOnStart)
			PlayAnim(defaultAnim);
	}

	public void PlayAnim(int anim)
	{
		PlayAnim(anim, 0);
	}

	public void PlayAnim(int anim, int frame)
	{
		CurAnim = anim;
		CurFrame = frame;
		Playing = true;
	}

	public void StopAnim()
	{
		Playing = false;
	}

	public void Hide(bool tf)
	{
		Hidden = tf;
	}

	public void SetColor(Color c)
	{
		Color = c;
	}

	// Takes the sprite out of its manager: it is no longer drawn.
	public void Delete()
	{
		if (manager != null)
			manager.RemoveSprite(this);
		Playing = false;
		Hidden = true;
	}
}
