// Stand-in for NGUI's UITexture: a widget showing a texture; only the texture is kept.
using UnityEngine;

public class UITexture : MonoBehaviour
{
	public Texture mainTexture;
}
