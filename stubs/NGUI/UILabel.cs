// Stand-in for NGUI's UILabel: a text widget; only the text is kept (no rendering here).
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text;
}
