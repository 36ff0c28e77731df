// Stand-in for NGUI's UICamera: only the widget under the pointer (null when none; the host may set it).
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public static GameObject hoveredObject;
}
