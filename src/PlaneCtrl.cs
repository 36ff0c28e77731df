/*
 * Ground tile spawned by PlaneManager. On Start it takes the material and building list matching
 * GameManager's style, places one random building at its center and, during a run, may add mines.
 * Each frame it destroys itself once the player is more than 1.5 tile sizes away on x or z.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlaneCtrl : MonoBehaviour {
	float size;
	public MeshRenderer meshRenderer;

	public Material materialDesert;
	public Material materialGrass;
	public Material materialDark;
	public Material materialHallow;
	public Material materialTree;

	List<GameObject> mBuildingItem;
	public List<GameObject> mBuildingItemDesert;
	public List<GameObject> mBuildingItemGrass;
	public List<GameObject> mBuildingItemDark;
	public List<GameObject> mBuildingItemHallow;
	public List<GameObject> mBuildingItemTree;


	public List<GameObject> mMineItem;

	void Start () {
		// Read from PlaneManager, whose Awake runs before this Start.
		size = PlaneManager.pm.size;

		switch (GameManager.Instance.mGameStyle) {
		case GameStyle.StyleDesert:{
			meshRenderer.material = materialDesert;
			mBuildingItem = mBuildingItemDesert;
			break;
		}
		case GameStyle.StyleGrass:{
			meshRenderer.material = materialGrass;
			mBuildingItem = mBuildingItemGrass;
			break;
		}
		case GameStyle.StyleDark:{
			meshRenderer.material = materialDark;
			mBuildingItem = mBuildingItemDark;
			break;
		}
		case GameStyle.StyleHallow:{
			meshRenderer.material = materialHallow;
			mBuildingItem = mBuildingItemHallow;
			break;
		}
		case GameStyle.StyleTree:{
			meshRenderer.material = materialTree;
			mBuildingItem = mBuildingItemTree;
			break;
		}

		}

		if (mBuildingItem.Count > 0) {
			GameObject plane = Instantiate (mBuildingItem [UnityEngine.Random.Range (0, mBuildingItem.Count)]);
			plane.transform.parent = this.transform;
			plane.transform.localPosition = Vector3.zero;
		}
		
		// Range(0,10) < 8 is an 8 in 10 chance. The second mine is rolled only if the first was
		// placed, so both appear in 64% of running tiles. Mines sit at local x of ±1 and z of +15
		// or −15, turned 180 degrees.
		if (GameManager.Instance.mGameState == GameState.GameRun && Random.Range (0, 10) < 8 && mMineItem.Count > 0) {
			GameObject mine = Instantiate (mMineItem [Random.Range (0, mMineItem.Count)]);
			mine.transform.parent = this.transform;
			mine.transform.localPosition = new Vector3(Random.Range (0, 2) > 0 ? 1 : -1, 0, 15);
			mine.transform.localRotation = Quaternion.Euler(new Vector3(0,180,0));
			if (Random.Range (0, 10) < 8)
			{
				mine = Instantiate (mMineItem [Random.Range (0, mMineItem.Count)]);
				mine.transform.parent = this.transform;
				mine.transform.localPosition = new Vector3(Random.Range (0, 2) > 0 ? 1 : -1, 0, -15);
				mine.transform.localRotation = Quaternion.Euler(new Vector3(0,180,0));
			}
		}
	}
	


	void Update () {

		if (GameManager.Instance.mPlayer == null)
			return;

		// With size 30 the limit is 45 units, so tiles one cell away (30 units) stay and tiles two
		// cells away (60 units) are removed.
		if (Mathf.Abs (transform.position.x - GameManager.Instance.mPlayer.transform.position.x) > size * 1.5f || Mathf.Abs (transform.position.z - GameManager.Instance.mPlayer.transform.position.z) > size * 1.5f) {
			Destroy(this.gameObject);
		}
	}
}
