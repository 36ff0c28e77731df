/*
 * Streams ground tiles around the player on a square grid. Each frame it converts the player's
 * position to a cell index. When the column or row changes, it spawns a line of three tiles one
 * cell ahead in the direction of travel. It does not keep the tiles; PlaneCtrl removes the far
 * ones itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlaneManager : MonoBehaviour {
	public static PlaneManager pm;
	public List<GameObject> mPlanes;
	GameObject plane;
	/// <summary>
	/// Last cell indices seen; the first frame compares against these starting values.
	/// </summary>
	public int lastPx;
	public int lastPz;

	public int size = 30;
	void Awake () {
		pm = this;
	}
	

	void Update () {
		if (GameManager.Instance.mPlayer == null)
						return;
		// Cell n covers (n·size − size/2, n·size + size/2]. With size 30, x = 14 gives ceil(−1/30)
		// = 0, while x = 16 gives ceil(1/30) = 1, the cell centered at 30.
		int x = Mathf.CeilToInt((GameManager.Instance.mPlayer.transform.position.x - (size * 0.5f)) / size);
		int z = Mathf.CeilToInt((GameManager.Instance.mPlayer.transform.position.z - (size * 0.5f)) / size);
		if (x > lastPx) 
		{
			// Index 0 is chosen at 50% for the tile in line with the player, 60% for the +1
			// neighbour and 80% for the −1 neighbour. Otherwise an entry from index 1 up is
			// picked, so those branches need at least two entries.
			if(UnityEngine.Random.Range(0,10) < 5)
			{
				plane = mPlanes[0];
			}
			else
			{
				plane = mPlanes[UnityEngine.Random.Range(1,mPlanes.Count)];
			}
			Instantiate (plane,new Vector3((x+1) * size, 0, z * size),Quaternion.identity);

				if(UnityEngine.Random.Range(0,10) < 6)
				{
					plane = mPlanes[0];
				}
				else
				{
					plane = mPlanes[UnityEngine.Random.Range(1,mPlanes.Count)];
				}
			Instantiate (plane,new Vector3((x+1) * size, 0, (z + 1) * size),Quaternion.identity);
			if(UnityEngine.Random.Range(0,10) < 8)
			{
				plane = mPlanes[0];
			}
			else
			{
				plane = mPlanes[UnityEngine.Random.Range(1,mPlanes.Count)];
			}
			Instantiate (plane,new Vector3((x+1) * size, 0, (z - 1) * size),Quaternion.identity);
				
		} 
		else if (x < lastPx) 
		{
			if(UnityEngine.Random.Range(0,10) < 5)
			{
				plane = mPlanes[0];
			}
			else
			{
				plane = mPlanes[UnityEngine.Random.Range(1,mPlanes.Count)];
			}

			Instantiate (plane,new Vector3((x - 1) * size, 0, z * size),Quaternion.identity);
			if(UnityEngine.Random.Range(0,10) < 6)
			{
				plane = mPlanes[0];
			}
			else
			{
				plane = mPlanes[UnityEngine.Random.Range(1,mPlanes.Count)];
			}

			Instantiate (plane,new Vector3((x - 1) * size, 0, (z + 1) * size),Quaternion.identity);
			if(UnityEngine.Random.Range(0,10) < 8)
			{
				plane = mPlanes[0];
			}
			else
			{
				plane = mPlanes[UnityEngine.Random.Range(1,mPlanes.Count)];
			}

			Instantiate (plane,new Vector3((x - 1) * size, 0, (z - 1) * size),Quaternion.identity);
		}
		// Checked separately from x, so a diagonal step into a new cell spawns both a column and a
		// row in the same frame.
		if (z > lastPz) {
			if(UnityEngine.Random.Range(0,10) < 5)
			{
					plane = mPlanes[0];
			}
			else
			{
					plane = mPlanes[UnityEngine.Random.Range(1,mPlanes.Count)];
			}
			Instantiate (plane,new Vector3(x*size, 0, (z + 1) * size),Quaternion.identity);

			if(UnityEngine.Random.Range(0,10) < 6)
			{
					plane = mPlanes[0];
			}
			else
			{
					plane = mPlanes[UnityEngine.Random.Range(1,mPlanes.Count)];
			}
			Instantiate (plane,new Vector3((x+1) * size, 0, (z + 1) * size),Quaternion.identity);
			if(UnityEngine.Random.Range(0,10) < 8)
			{
					plane = mPlanes[0];
			}
			else
			{
					plane = mPlanes[UnityEngine.Random.Range(1,mPlanes.Count)];
			}
			Instantiate (plane,new Vector3((x-1) * size, 0, (z + 1) * size),Quaternion.identity);
		} else if (z < lastPz) {
			if(UnityEngine.Random.Range(0,10) < 5)
			{
					plane = mPlanes[0];
			}
			else
			{
					plane = mPlanes[UnityEngine.Random.Range(1,mPlanes.Count)];
			}

			Instantiate (plane,new Vector3(x*size, 0, (z - 1) * size),Quaternion.identity);
			if(UnityEngine.Random.Range(0,10) < 6)
			{
					plane = mPlanes[0];
			}
			else
			{
					plane = mPlanes[UnityEngine.Random.Range(1,mPlanes.Count)];
			}

			Instantiate (plane,new Vector3((x+1) * size, 0, (z -1) * size),Quaternion.identity);
			if(UnityEngine.Random.Range(0,10) < 8)
			{
					plane = mPlanes[0];
			}
			else
			{
					plane = mPlanes[UnityEngine.Random.Range(1,mPlanes.Count)];
			}

			Instantiate (plane,new Vector3((x-1) * size, 0, (z - 1) * size),Quaternion.identity);
		}

		// Stored after spawning, so each cell change spawns its line of tiles once.
		lastPx = x;
		lastPz = z;
	}
}
