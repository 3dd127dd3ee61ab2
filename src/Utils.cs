/*
 * Static helpers: a Unix-time clock and two Android share actions. ShareImage and ShareText build
 * an ACTION_SEND intent through Unity's Java bridge, wrap it in a chooser and start it from the
 * current Unity activity. These helpers depend on Android classes and therefore run only on
 * Android.
 */
using UnityEngine;
using System;
using System.IO;

public static class Utils
{
	/// <summary>
	/// Returns seconds since the Unix epoch in UTC as a double that keeps fractional seconds; for
	/// example, 1.5 seconds past the epoch returns 1.5.
	/// </summary>
	public static double GetTime()
	{

		DateTime epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
		return (System.DateTime.UtcNow - epochStart).TotalSeconds;
	}

    public static void ShareImage(string path, string message)
    {
        // If the file is missing, the method only logs and returns without opening a chooser.
        if (!File.Exists(path))
        {
            Debug.Log("ShareImage: Image not found");
            return;
        }

        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("setType", "image/*");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TITLE"), "Fit the Fat");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), message);

        //Set URI path
        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
        AndroidJavaObject imgFile = new AndroidJavaObject("java.io.File", path);
        // Uri.fromFile builds a file URI for the image path, which is attached below as the stream
        // extra.
        AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("fromFile", imgFile);
        // The Java-side existence check guards only the stream extra; if it returns false, the
        // chooser still opens with the title and text.
        bool fileExist = imgFile.Call<bool>("exists");
        Debug.Log("File exist : " + fileExist);

        //Set image URI file
        if (fileExist == true)
        {
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
        }

        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        // The chooser lets the user pick the receiving app and is titled "Share Via".
        AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Share Via");
        currentActivity.Call("startActivity", chooser);
    }

    /// <summary>
    /// Builds the same intent as ShareImage, but typed text/plain and without a stream extra or a
    /// file check.
    /// </summary>
    public static void ShareText(string message)
    {
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("setType", "text/plain");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TITLE"), "Fit the Fat");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), message);

        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Share Via");
        currentActivity.Call("startActivity", chooser);
    }
}
