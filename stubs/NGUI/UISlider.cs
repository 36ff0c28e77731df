// Stand-in for NGUI's UISlider: a bar widget; only its value (0..1) is kept.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public float sliderValue;
}
