// Stand-in for NGUI's UIAtlas: the sprite sheet a UISprite names its sprite in.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}
