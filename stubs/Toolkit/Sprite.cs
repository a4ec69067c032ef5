// Stands in for the packed-sprite toolkit's Sprite: a single-image sprite component; its object and
// renderer are what the scripts use. No drawing.
using UnityEngine;

public class Sprite : MonoBehaviour
{
}
