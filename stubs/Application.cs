// Stand-in for the Unity engine's application, assets, audio and UI (a host program that is not
// rebuilt here): assets come from the placeholder files under Resources/; nothing is drawn or heard.
using System;
using System.IO;
using Host;

namespace UnityEngine
{
	public static class Application
	{
		public static int targetFrameRate = -1;

		public static string persistentDataPath
		{
			get { return Directory.CreateDirectory(Path.Combine(Engine.DataFolder, "files")).FullName; }
		}

		/// <summary>The scene loads at the end of the frame.</summary>
		public static void LoadLevel(string name) { Engine.RequestScene(name); }

		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }

		public static void Quit()
		{
			Debug.Log("Application.Quit");
			Engine.QuitRequested = true;
		}

		/// <summary>A renderer is not rebuilt: the screenshot is a blank PNG, written once the frame is drawn.</summary>
		public static void CaptureScreenshot(string filename)
		{
			Engine.Later(() => File.WriteAllBytes(Path.Combine(persistentDataPath, filename), Convert.FromBase64String(
				"iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==")));
		}
	}

	public class Texture2D : Object
	{
		public int width = 1, height = 1;
	}

	public class Sprite : Object
	{
		public Texture2D texture;
	}

	public class AudioClip : Object { }

	public class ResourceRequest
	{
		public Object asset;
	}

	/// <summary>Loads the file at that path under Resources/, whatever its extension: a .png as a Sprite, else an AudioClip.</summary>
	public static class Resources
	{
		static string root;

		public static Object Load(string path)
		{
			if (root == null)
			{
				DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory);
				while (!Directory.Exists(Path.Combine(dir.FullName, "Resources"))) dir = dir.Parent;
				root = Path.Combine(dir.FullName, "Resources");
			}
			string folder = Path.Combine(root, Path.GetDirectoryName(path));
			string name = Path.GetFileName(path);
			string[] files = Directory.Exists(folder) ? Directory.GetFiles(folder, name + ".*") : new string[0];
			if (files.Length == 0) return null;
			if (files[0].EndsWith(".png")) return new Sprite { name = name, texture = new Texture2D { name = name } };
			return new AudioClip { name = name };
		}

		public static T Load<T>(string path) where T : Object { return Load(path) as T; }

		public static ResourceRequest LoadAsync<T>(string path) where T : Object { return new ResourceRequest { asset = Load<T>(path) }; }

		public static void UnloadAsset(Object assetToUnload) { }
	}

	public class AudioListener : Behaviour { }

	/// <summary>Plays nothing: it keeps its clip and logs what it plays.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
			Debug.Log((loop ? "Music: " : "Sound: ") + (clip == null ? "none" : clip.name));
		}

		public void Stop() { isPlaying = false; }
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
		public Color color = Color.white;

		public void SetNativeSize()
		{
			if (sprite != null) ((RectTransform)transform).sizeDelta = new Vector2(sprite.texture.width, sprite.texture.height);
		}
	}

	public class Button : Behaviour
	{
		public bool interactable = true;
	}
}
