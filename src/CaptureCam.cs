using System.IO;
using UnityEngine;

/// <summary>
/// On the main camera: reads the screen into a texture and writes it as a PNG for sharing.
/// </summary>
public class CaptureCam : MonoBehaviour {

	public static CaptureCam Instance;

	Texture2D capture;

	void Awake () {
		Instance = this;
	}

	public void Capture () {
		capture = new Texture2D(Screen.width, Screen.height);
		capture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		capture.Apply();
	}

	/// <summary>
	/// Written to persistentDataPath, where EndPanel.BtnGameShare looks for it, and shown in photo.
	/// </summary>
	public void WriteCapture (string fileName, UITexture photo) {
		File.WriteAllBytes(Path.Combine(Application.persistentDataPath, fileName), capture.EncodeToPNG());
		photo.mainTexture = capture;
	}
}
