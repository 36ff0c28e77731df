/*
 * Gift box model for the gift screen: each enable resets it closed and picks a random look,
 * OpenBox plays its scale tween, and Update spins it faster once open.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PrizeBox : MonoBehaviour
{
	public TweenScale meshScale;
	public ParticleSystem prizeEffect;
	public GameObject meshGift;
	public List<Mesh> giftMeshs;
	public List<GameObject> giftObjMeshs;
	
	[HideInInspector]
	public bool open;
	private void Start ()
	{
	}

	
	private void OnEnable()
	{
		open = false;	
		this.meshScale.enabled = false;
		this.meshScale.gameObject.transform.localScale = Vector3.one;
		// The mesh is swapped only when there is more than one to choose from.
		if(meshGift!= null && giftMeshs.Count > 1) {
			meshGift.GetComponent<MeshFilter>().mesh = giftMeshs[UnityEngine.Random.Range(0, giftMeshs.Count)];
		}
		
		// Turns every decoration off, then one random one on.
		for(int i=0;i<giftObjMeshs.Count;i++){
			giftObjMeshs[i].SetActive(false);
		}
		if(giftObjMeshs.Count > 0){
			giftObjMeshs[UnityEngine.Random.Range(0, giftObjMeshs.Count)].SetActive(true);
		}
		
	}
	
	public void OpenBox ()
	{
		open = true;
		this.meshScale.gameObject.SetActive (true);
		this.meshScale.Reset ();
		this.meshScale.enabled = true;
	}
	
	private void DestoryBox ()
	{
		// Shows the particle effect, then hides the box itself.
		this.prizeEffect.gameObject.SetActive (true);
		gameObject.SetActive (false);
	}
	
	private void Update ()
	{
		if (open) {
			// Rotation is in degrees per frame, 12 when open and 1 when closed, so spin speed
			// follows the frame rate.
			transform.Rotate (Vector3.up, 12f);
		} else {
			transform.Rotate (Vector3.up, 1f);
		}
	}
}
