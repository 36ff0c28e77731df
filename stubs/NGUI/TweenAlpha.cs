// Stand-in for NGUI's TweenAlpha: tweens an alpha from -> to; with no rendering the value is kept in alpha.
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;
	public float alpha = 1f;

	protected override void OnUpdate(float factor)
	{
		alpha = from + (to - from) * factor;
	}
}
