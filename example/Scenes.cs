// The scenes that the Unity editor would hold, built in code: each object that the scripts'
// public fields need, set before Awake runs. No scene files are written.
using System;
using System.Reflection;
using Host;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>The FPS counter's showFPS, switched on by the start's --fps option.</summary>
	public static bool ShowFPS;

	public static void Register()
	{
		Engine.RegisterScene("Menu", Menu);
	}

	static void Menu()
	{
		GameObject canvas = new GameObject("Canvas");
		new GameObject("FPSCounter").AddComponent<FPSCounter>().showFPS = ShowFPS;
		MenuManager manager = new GameObject("MenuManager").AddComponent<MenuManager>();
		manager._canvas = (RectTransform)canvas.transform;
		manager._mainMenu = Engine.Prefab("MainMenu", () =>
		{
			MainMenu menu = Fill<MainMenu>("MainMenu", "_energyMenu", "_popupMessage");
			Inside(menu._energyMenu, menu._energyWatch2Text);
			return menu.gameObject;
		});
		manager._selectionMenu = Engine.Prefab("SelectionMenu", () =>
		{
			SelectionMenu menu = Fill<SelectionMenu>("SelectionMenu", "_popupMessage", "_tutorial", "_loadingScreen");
			Inside(menu._tutorial, menu._tutorialImage);
			menu._selectionImage.sprite = Resources.Load<Sprite>("Images/SelectionMenu/Game01");
			return menu.gameObject;
		});
		manager._shopMenu = Engine.Prefab("ShopMenu", () =>
		{
			ShopMenu menu = Fill<ShopMenu>("ShopMenu", "_popupMessage");
			// The prefab's texts show the first item, which the shop starts on.
			menu.OnItem1ButtonPressed();
			return menu.gameObject;
		});
		manager._debugPanel = Engine.Prefab("DebugPanel", () => Fill<DebugPanel>("DebugPanel").gameObject);
	}

	/// <summary>An object with component T and, for each of its public fields, an object (or clip) named after it; the named fields start hidden.</summary>
	static T Fill<T>(string name, params string[] hidden) where T : MonoBehaviour, new()
	{
		T component = new GameObject(name).AddComponent<T>();
		foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			string child = char.ToUpper(field.Name[1]) + field.Name.Substring(2);
			object value = null;
			if (field.FieldType == typeof(AudioClip)) value = new AudioClip { name = child };
			else if (field.FieldType == typeof(GameObject)) value = Child(component, child);
			else if (field.FieldType == typeof(Text)) value = Child(component, child).AddComponent<Text>();
			else if (field.FieldType == typeof(Image)) value = Child(component, child).AddComponent<Image>();
			else if (field.FieldType == typeof(RectTransform)) value = Child(component, child).transform;
			if (value == null) continue;
			field.SetValue(component, value);
			if (Array.IndexOf(hidden, field.Name) >= 0) ((GameObject)value).SetActive(false);
		}
		return component;
	}

	static GameObject Child(Component parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		return go;
	}

	static void Inside(GameObject panel, params Component[] items)
	{
		foreach (Component item in items) item.transform.SetParent(panel.transform, false);
	}
}
