// Stand-in for NGUI's UISprite: an atlas sprite widget; only the sprite name is kept.
using UnityEngine;

public class UISprite : MonoBehaviour
{
	public string spriteName;
}
