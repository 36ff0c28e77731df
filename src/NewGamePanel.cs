/*
 * Promo panel that shows one of three store-link cards, picked at random by weight; each play
 * button opens its link and closes the panel.
 */
using System;
using UnityEngine;

public class NewGamePanel : MonoBehaviour
{
	private string googleStoreUrl1 = "https://play.google.com/store/apps/details?id=com.meltavik.rollingninja";
	private string googleStoreUrl2 = "https://play.google.com/store/apps/details?id=com.meltavik.squashybug";
	private string googleStoreUrl3 = "https://play.google.com/store/apps/details?id=com.meltavik.loopcar";
	public GameObject obj1;
	public GameObject obj2;
	public GameObject obj3;
	
	void Start(){
		// Default weights are 65, 35 and 0; a remote config value of comma-separated integers
		// overrides them in order.
		int[] priority = new int[]{65, 35, 0};
		string priorityStr = SDKCombo.Instance.UM_GetConfigParamForKey("NewGame_Priority");
		if(priorityStr != string.Empty){
			string[] parts = priorityStr.Split(',');
			for(int i=0; i<parts.Length;i++){
				priority[i] = int.Parse(parts[i]);
			}
		}
			
		// The roll falls in [0, sum): with the defaults, 0–64 picks the first card and 65–99 the
		// second, and the third, with weight 0, is never picked.
		int roll = UnityEngine.Random.Range(0,priority[0]+priority[1]+priority[2]);
		if(roll < priority[0]){
			obj1.SetActive(true);
			obj2.SetActive(false);
			obj3.SetActive(false);
		} else if(roll < priority[0]+priority[1]){
			obj1.SetActive(false);
			obj2.SetActive(true);
			obj3.SetActive(false);
		} else {
			obj1.SetActive(false);
			obj2.SetActive(false);
			obj3.SetActive(true);
		}
	}
	
	public void ButtonClose ()
	{
		gameObject.SetActive (false);
	}
	
	public void ButtonPlay1 ()
	{
		Application.OpenURL (googleStoreUrl1);
		gameObject.SetActive (false);
	}
	public void ButtonPlay2 ()
	{
		Application.OpenURL (googleStoreUrl2);
		gameObject.SetActive (false);
	}
	
	public void ButtonPlay3 ()
	{
		Application.OpenURL (googleStoreUrl3);
		gameObject.SetActive (false);
	}
}
