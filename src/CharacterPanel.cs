/*
 * Shows a row of character models that the player swipes through to pick, buy or play one. Awake
 * spawns one model per prefab under a shared anchor and records an anchor target for each.
 * OnEnable enlarges the current character, snaps the anchor to it and starts a loop of three
 * coroutines: WaitInput waits for a press, SelectDirection turns a horizontal drag into an index
 * step, and MoveToPoint glides the anchor there before handing back to WaitInput. ChangeUIState
 * redraws the name, unlock count and price or play icon for indexSelect, and the purchase
 * callbacks unlock characters and redraw it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class CharacterPanel : MonoBehaviour
{
	public List<Character> playerPrefabs;
	public Transform characterAnchor;
	private Vector3 getMousePos;
	public Light characterLight;
	public UILabel characterName;
	public GameObject playButton;
	public UILabel priceLabel;
	public GameObject playIcon;
	public UILabel countLabel;
	public GameObject unLockEffect;
	
	/// <summary>
	/// Holds the spawned instances in prefab order, so one index means the same character in
	/// players, points and playerPrefabs.
	/// </summary>
	List<Character> players;
	List<Vector3> points;
	/// <summary>
	/// indexSelect is the focused character; latestIndexSelect is the one focused before the
	/// current move, whose scale MoveToPoint shrinks back.
	/// </summary>
	int indexSelect;
	int latestIndexSelect;
	float charGap = 0.7f;
	
	void Awake() {
		players = new List<Character>();
		points = new List<Vector3>();
		characterAnchor.localPosition = new Vector3(0, -0.2f, -0.8f);
	
		for (int i = 0; i < playerPrefabs.Count; i++) {
			Character c = (Character)Instantiate(playerPrefabs[i]);
			c.transform.parent = characterAnchor;
			c.transform.localPosition = new Vector3(i * charGap, 0, 0);
			// The anchor target mirrors the child's offset: for i = 2 the child sits at local x
			// 1.4 and the target x is -1.4, so moving the anchor there cancels that character's
			// offset.
			points.Add(new Vector3(-i * charGap, -0.2f, -0.8f));
			players.Add(c);
			
			// If no id matches, indexSelect keeps its default of 0.
			if(GameManager.mCurrentCharId.Equals(c.id)) {
				indexSelect = i;
			}
		}
	}
	
	void OnEnable () {
		this.unLockEffect.SetActive(false);

		
		characterLight.gameObject.SetActive(true);
		characterAnchor.gameObject.SetActive(true);
		
		// The current character gets scale 1.2 and the rest 0.6, the same sizes MoveToPoint lerps
		// toward.
		for (int i = 0; i < players.Count; i++) {
			if(GameManager.mCurrentCharId.Equals(players[i].id)) {
				indexSelect = i;
				players[i].gameObject.transform.localScale = Vector3.one * 1.2f;
			}
			else {
				players[i].gameObject.transform.localScale = Vector3.one * 0.6f;
			}	
		}
		
		// Snaps without animation, so reopening the panel starts on the current character.
		characterAnchor.position = points[indexSelect];
		latestIndexSelect = indexSelect;
		
		UpdateCharacters();
		ChangeUIState();
		// Coroutines stop when the object is disabled, so each enable starts a fresh input loop.
		StartCoroutine(WaitInput());
	}
	
 
 	public void Show(){
 		this.gameObject.SetActive(true);
 	}
	
	public void Hide(){
		this.gameObject.SetActive(false);
	}
	
	public void UpdateCharacters(){
		for (int i = 0; i < players.Count; i++) {
			Character c = players[i];
			// A character counts as unlocked only when its stored value prints as "True"; any
			// other value locks it.
			if(GameManager.Instance.characterData[c.id].ToString().Equals("True"))
 			{
 				c.isLock = false;
			} else {
				c.isLock = true;
			}
			c.UpdateCharacter();
		}
	}
	
	void OnDisable() {
		if(characterLight)
			characterLight.gameObject.SetActive(false);

		if(unLockEffect)
			unLockEffect.SetActive(false);
		
		if(characterAnchor)
			characterAnchor.gameObject.SetActive(false);

		// Drops the pending SetDisableEffect call that PurchaseOK schedules.
		CancelInvoke("SetDisableEffect");
	}
	
	void Update () {
	}
	
	/// <summary>
	/// Polls once per frame until the left button is pressed, storing that position as the drag
	/// origin.
	/// </summary>
	IEnumerator WaitInput() {
		bool input = false;
		while(!input) {
			if(Input.GetMouseButtonDown(0)) {
				getMousePos = Input.mousePosition;
				input = true;
			}
			yield return 0;
		}
		StartCoroutine(SelectDirection());
	}
	
	IEnumerator SelectDirection() {
		bool input = false;
		while(!input) {
			// Dragging left more than 40 pixels from the press moves to the next character,
			// clamped to the last index; dragging right moves to the previous one, clamped at 0.
			// Releasing first ends the wait with the index unchanged.
			if(Input.mousePosition.x - getMousePos.x < -40) {

				indexSelect++;
				if(indexSelect >= players.Count -1) {
					indexSelect = players.Count -1;
				}
				input = true;
			}
			if(Input.mousePosition.x - getMousePos.x > 40) {
				indexSelect--;
				if(indexSelect <= 0)
					indexSelect = 0;
				input = true;
			}
			if(Input.GetMouseButtonUp(0)) {
				input = true;
			}
			yield return 0;
		}
		
		// Even with no change MoveToPoint runs, finishes at once or nearly so, plays the sound and
		// restarts WaitInput.
		StartCoroutine(MoveToPoint());
	}
	
	IEnumerator MoveToPoint() {
		while(Vector3.Distance(characterAnchor.position, points[indexSelect]) > 0.01f) {
			// Each frame covers 10 × deltaTime of the remaining distance, about a sixth at 60 fps,
			// so the motion slows near the end; the loop stops within 0.01 units and then snaps.
			characterAnchor.position = Vector3.Lerp(characterAnchor.position, points[indexSelect], 10f * Time.deltaTime);
			// When the index did not change, latestIndexSelect and indexSelect are the same
			// character and the second lerp wins.
			players[latestIndexSelect].gameObject.transform.localScale = Vector3.Lerp(players[latestIndexSelect].gameObject.transform.localScale, Vector3.one * 0.6f, 10f * Time.deltaTime);
			players[indexSelect].gameObject.transform.localScale = Vector3.Lerp(players[indexSelect].gameObject.transform.localScale, Vector3.one * 1.2f, 10f * Time.deltaTime);
			yield return 0;
		}
		
		characterAnchor.position = points[indexSelect];
		latestIndexSelect = indexSelect;
		ChangeUIState();
		SoundManager.Instance.PlaySoundByType(GameSoundType.UIScrollTap);
		StartCoroutine(WaitInput());
	}

	
	void ChangeUIState() {
		// Reads the name from the prefab, which relies on players keeping prefab order.
		characterName.text = playerPrefabs[indexSelect].name;
		// Shows unlocked count over total, for example "3/8".
		countLabel.text = GameManager.Instance.GetUnlockCharacterNum() + "/" + playerPrefabs.Count;
		playIcon.SetActive(false);
		priceLabel.gameObject.SetActive(false);
		if(players[indexSelect].isLock) {
			// Refreshes prices before reading priceFormat, so the label shows the store price when
			// one is available.
			setCharactersPrice();
			priceLabel.gameObject.SetActive(true);
			priceLabel.text = players[indexSelect].priceFormat;
		} else {
			playIcon.SetActive(true);
		}
	}
	
	//Play Button
	public void CharacterSel()
	{
		// A locked character is bought only once a price is known. For an unlocked one, picking
		// the current character returns to the menu and picking another makes it current and
		// resets the game. Data is saved in every branch.
		if(players[indexSelect].isLock) {
			if(!players[indexSelect].priceFormat.Equals(string.Empty)){
				SDKManager.Instance.Purchase("com.meltavik.smashytown.car" + players[indexSelect].id, true);
			}
			
		} else {
			if(GameManager.mCurrentCharId.Equals(players[indexSelect].id)) {
				this.gameObject.SetActive(false);
				GameManager.Instance.menuPanel.Show();
			} else {
				GameManager.mCurrentCharId = players[indexSelect].id;
				GameManager.Instance.GameReset();
			}
		}
		GameManager.Instance.SaveData();
	}
	
	public void RestoreOK(string iapId){
		// Takes the last three characters of the product id as the character id, so it matches the
		// id built in CharacterSel only when character ids are three characters long.
		string idStr = iapId.Substring(iapId.Length - 3, 3);
		GameManager.Instance.UnLockCharacterById(idStr); 
		ChangeUIState();
	}
	
	public void setCharactersPrice(){
		Hashtable prices = SDKManager.Instance.GetAllProductPrice();
		
		// With no price table, each character keeps its previous priceFormat.
		if(prices == null || prices.Count <= 0){
			return;
		}
		
		for (int i = 0; i < players.Count; i++) {
			Character c = players[i];
			string carId = "com.meltavik.smashytown.car" + c.id;
			// Characters missing from the table keep their old price text.
			if(prices[carId] != null) {
				c.priceFormat = prices[carId].ToString();
			}
		}
	}
	
	public void PurchaseOK(string iapId){
		// Sets a persistent flag on any successful purchase before unlocking.
		PlayerPrefs.SetInt("meltavik_vip", 1);
    	PlayerPrefs.Save();
		
		string idStr = iapId.Substring(iapId.Length - 3, 3);
		GameManager.Instance.UnLockCharacterById(idStr);
		SoundManager.Instance.PlaySoundByType(GameSoundType.UIGachaResult);
		
		if(unLockEffect) {
			unLockEffect.SetActive(true);
			// SetDisableEffect hides the effect after 3 seconds.
			Invoke("SetDisableEffect", 3f);
		}
		
		// Acts on the focused character, not on the one parsed from iapId.
		players[indexSelect].SpeedUp();
		
		// Rereads lock states so the new character is unlocked before ChangeUIState shows its play
		// icon.
		UpdateCharacters();
		ChangeUIState();
	}
	
	void SetDisableEffect() {
		if(unLockEffect)
			unLockEffect.SetActive(false);
	}
	
	private void ButtonClose(){
		
		this.gameObject.SetActive(false);
		GameManager.Instance.menuPanel.Show();
	}
}
