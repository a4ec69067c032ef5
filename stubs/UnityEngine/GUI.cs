// Stand-in for the Unity engine (headless, no drawing): immediate-mode GUI — buttons answer the mouse, nothing is drawn.
namespace UnityEngine
{
    public static class GUI
    {
        // True when the mouse went down inside position this frame (GUI y runs down from the top of the screen).
        public static bool Button(Rect position, string text)
        {
            if (!Input.GetMouseButtonDown(0)) return false;
            Vector3 m = Input.mousePosition;
            return position.Contains(new Vector2(m.x, Screen.height - m.y));
        }
    }
}
