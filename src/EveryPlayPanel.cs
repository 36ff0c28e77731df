/*
 * Controls gameplay video recording through SDKManager: starting or stopping a recording, sharing
 * the last clip, opening the feed and switching the face camera. The two static flags outlive the
 * panel, so Show restores the record icon and share button from them.
 */
using UnityEngine;

public class EveryPlayPanel : MonoBehaviour {


	public static bool isRecord = false;
	public static bool hasRecord;
	
	public GameObject buttonFaceCam;
	public GameObject buttonRecordShare;
	
	public UISprite record;
	
	void Start () {
	}
	

	public void Show ()
	{
		gameObject.SetActive (true);
		buttonFaceCam.SetActive(SDKManager.Instance.EP_FaceCamIsSupport());
		buttonRecordShare.SetActive(hasRecord);
		// Sprite 36 shows while recording, 35 otherwise.
		record.spriteName = isRecord ? "ButtonIcons_36" : "ButtonIcons_35";
	}
	
	public void Hide ()
	{
		gameObject.SetActive (false);
		// Closing always returns to the menu.
		GameManager.Instance.menuPanel.Show ();
	}
	
	//EVERYPLAY
	private void ButtonClose ()
	{
		Hide();
	}
	
	private void ButtonEPRecordStartStop () {
		// Asks the SDK, not isRecord, whether a recording runs; stopping marks a clip as
		// available, attaches metadata and opens sharing.
		if (!SDKManager.Instance.EP_IsRecording()) {
			isRecord = true;
			SDKManager.Instance.EP_StartRecord ();
		}
		else {
			isRecord = false;
			hasRecord = true;
			SDKManager.Instance.EP_StopRecord ();
			SDKManager.Instance.EP_SetMetadata("top", 100);
			SDKManager.Instance.EP_ShowSharingModal();
		}
		record.spriteName = isRecord ? "ButtonIcons_36" : "ButtonIcons_35";
		buttonRecordShare.SetActive(hasRecord);
	}
	
	private void ButtonEPEverplayFeed ()
	{
		SDKManager.Instance.EP_ShowMainPage ();
	}
	
	private void ButtonEPFace ()
	{
		// Without recording permission, a press only requests it; the camera toggles on a later
		// press.
		if (SDKManager.Instance.EP_FaceCamIsRecordingPermissionGranted()) {
			if (SDKManager.Instance.EP_FaceCamIsSessionRunning()) {
				SDKManager.Instance.EP_CloseFaceCamera ();
			}
			else {
				SDKManager.Instance.EP_OpenFaceCamera ();
			}
		}
		else {
			SDKManager.Instance.EP_FaceCamRequestRecordingPermission ();
		}
	}
	
	private void ButtonEPShare ()
	{
		SDKManager.Instance.EP_ShowSharingModal ();
	}
}
