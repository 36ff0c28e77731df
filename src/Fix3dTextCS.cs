/*
 * Replaces the sibling TextMesh's text at start with the Arabic-fixed form of the text field.
 */
using UnityEngine;

using ArabicSupport;


public class Fix3dTextCS : MonoBehaviour {
	
	public string text;
	public bool tashkeel = true;
	public bool hinduNumbers = true;
	
	
		// Use this for initialisation
	void Start ()
	{
		gameObject.GetComponent<TextMesh> ().text = ArabicFixer.Fix (text, tashkeel, hinduNumbers);
	}
	
	
	
}
