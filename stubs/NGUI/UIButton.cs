// Stand-in for NGUI's UIButton: marks a clickable widget; the host sends the button messages.
using UnityEngine;

public class UIButton : MonoBehaviour
{
}
