// Stand-in for the SDK layer (ads, store, leaderboard, share, analytics, rating, help mail, clip
// recording): no services here, so each call prints what it would do or keeps its own state.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class SDKManager
{
	public static SDKManager Instance = new SDKManager();

	/// <summary>The store refuses unless a test sets this; then purchases go through.</summary>
	public static bool PurchaseSucceeds;

	readonly List<string> boughtIds = new List<string>();
	bool recording;
	public string metadataKey;
	public object metadataValue;

	public void InitSDK() { Debug.Log("[SDK] init"); }

	public void ShowInterstitial() { Debug.Log("[SDK] interstitial shown"); }

	public bool CanPlayVideoAd() { return true; }

	/// <summary>The video "finishes" at once and pays the reward.</summary>
	public void PlayVideoAd()
	{
		Debug.Log("[SDK] video ad played to the end");
		GameManager.Instance.endPanel.PlayAdsSuccess();
	}

	public void Purchase(string productId, bool consumable)
	{
		if (!PurchaseSucceeds) {
			Debug.Log("[SDK] purchase " + productId + " refused: no store here");
			return;
		}
		Debug.Log("[SDK] purchase " + productId + " paid");
		if (!boughtIds.Contains(productId)) boughtIds.Add(productId);
		GameManager.Instance.characterPanel.PurchaseOK(productId);
	}

	/// <summary>No store: no prices.</summary>
	public Hashtable GetAllProductPrice() { return new Hashtable(); }

	public void ResortProduct()
	{
		Debug.Log("[SDK] restore purchases: " + boughtIds.Count + " found");
		foreach (string id in boughtIds.ToArray())
			GameManager.Instance.characterPanel.RestoreOK(id);
	}

	public void SendLeaderboard(string leaderboardId, int score) { Debug.Log("[SDK] leaderboard " + leaderboardId + " <- " + score); }

	public void ShowLeaderboards() { Debug.Log("[SDK] leaderboards shown"); }

	public void UmengGameEvent(string eventName) { Debug.Log("[SDK] event " + eventName); }

	public void RateGame() { Debug.Log("[SDK] rate page opened"); }

	public void sendHelpToEmail() { Debug.Log("[SDK] help mail opened"); }

	public void DF_ShareWithPic(string text, string url, string picPath)
	{
		bool hasPic = !string.IsNullOrEmpty(picPath) && File.Exists(picPath);
		Debug.Log("[SDK] share \"" + text + "\" link " + url + " picture " + (hasPic ? picPath : "none"));
	}

	public void EP_StartRecord() { recording = true; Debug.Log("[SDK] recording started"); }

	public void EP_StopRecord() { recording = false; Debug.Log("[SDK] recording stopped"); }

	public bool EP_IsRecording() { return recording; }

	public void EP_SetMetadata(string key, object value)
	{
		metadataKey = key;
		metadataValue = value;
	}

	public void EP_ShowSharingModal() { Debug.Log("[SDK] clip sharing shown"); }

	public void EP_ShowMainPage() { Debug.Log("[SDK] clip feed shown"); }

	public bool EP_FaceCamIsSupport() { return false; }

	public bool EP_FaceCamIsRecordingPermissionGranted() { return false; }

	public bool EP_FaceCamIsSessionRunning() { return false; }

	public void EP_OpenFaceCamera() { Debug.Log("[SDK] face camera open (none here)"); }

	public void EP_CloseFaceCamera() { Debug.Log("[SDK] face camera closed"); }

	public void EP_FaceCamRequestRecordingPermission() { Debug.Log("[SDK] face camera permission asked (none here)"); }
}
