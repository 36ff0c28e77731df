/*
 * Sets the sibling GUIText's text once at start to the Arabic-fixed form of the text field.
 */
using UnityEngine;

using ArabicSupport;


public class FixGUITextCS : MonoBehaviour {
	
	public string text;
	public bool tashkeel = true;
	public bool hinduNumbers = true;
	
	
		// Use this for initialisation
	void Start ()
	{

		gameObject.GetComponent<GUIText> ().text = ArabicFixer.Fix (text, tashkeel, hinduNumbers);
	}
	
	
	
}
