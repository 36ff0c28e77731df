// Stand-in for NGUI's UITweener: the base of the tweens; runs a factor 0..1 over duration while
// enabled, then disables itself and sends callWhenFinished to eventReceiver.
using System;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public GameObject eventReceiver;
	public string callWhenFinished;

	float mFactor = 0f;

	/// <summary>Back to the start: factor 0, start value applied at once.</summary>
	public void Reset()
	{
		mFactor = 0f;
		OnUpdate(0f);
	}

	protected void Update()
	{
		mFactor = duration > 0f ? Math.Min(1f, mFactor + Time.deltaTime / duration) : 1f;
		OnUpdate(mFactor);
		if (mFactor < 1f) return;
		enabled = false;
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			eventReceiver.SendMessage(callWhenFinished);
	}

	protected abstract void OnUpdate(float factor);
}
