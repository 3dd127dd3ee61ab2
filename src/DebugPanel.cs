using UnityEngine;
using UnityEngine.UI;
using System.IO;

/// <summary>
/// Lists the app's private data directory and the save data on screen; it also registers itself as
/// the shared debug panel.
/// </summary>
public class DebugPanel : MonoBehaviour {

	public Text _text;

	private void Start()
	{
		Game._debugPanel = this;

		DirectoryInfo dirInfo;

		//Get the persistent data path for the current app
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		// The data directory comes from the Android application info, so this only runs on
		// Android.
		AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject appInfo = currentActivity.Call<AndroidJavaObject>("getApplicationInfo");
		dirInfo = new DirectoryInfo(appInfo.Get<string>("dataDir"));

		//Get a reference to the files in the directory
		FileInfo[] fileInfo = dirInfo.GetFiles();
		DirectoryInfo[] directoryInfo = dirInfo.GetDirectories();

		//Display the names of the files
		_text.text = "DIRECTORIES:\n";
		foreach(DirectoryInfo f in directoryInfo)
		{
			_text.text += f.Name + " - " + f.GetFiles().Length + "\n";
		}
		_text.text += "FILES:\n";
		foreach(FileInfo f in fileInfo)
		{
			_text.text += f.Name + "\n";
		}
		// Needs Game._saveManager set by Game.Initialize before this Start runs.
		_text.text += "\nSave file:\n\n" + Game._saveManager._savePath + "\n\n" + Game._saveManager._gameDataJson;
	}

	public void OnButtonPressed()
	{
		gameObject.SetActive(false);
	}
}
