// The scenes that the Unity editor would hold, built in code: each object that the scripts'
// public fields need, set before Awake runs. No scene files are written.
using System;
using System.Reflection;
using Host;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each builder is registered by name and run by Engine.LoadScene inside Engine.Build, so every
/// component made here is woken only after the builder returns, with its public fields already set.
/// </summary>
public static class Scenes
{
	/// <summary>The one FPS counter, made by the start before it first opens Menu; it lives on across scenes.</summary>
	public static void MakeFPSCounter(bool showFPS)
	{
		// Made outside any Build, so AddComponent runs the counter's Awake and OnEnable at once,
		// before showFPS is assigned; its Start waits for the first Frame.
		new GameObject("FPSCounter").AddComponent<FPSCounter>().showFPS = showFPS;
	}

	public static void Register()
	{
		// Register must run before the first LoadScene; registering a name again replaces its
		// builder.
		Engine.RegisterScene("Menu", Menu);
		Engine.RegisterScene("Game01", Game01);
		Engine.RegisterScene("Game02", Game02);
	}

	static void Menu()
	{
		GameObject canvas = new GameObject("Canvas");
		MenuManager manager = new GameObject("MenuManager").AddComponent<MenuManager>();
		// The cast holds because every GameObject here is given a RectTransform.
		manager._canvas = (RectTransform)canvas.transform;
		// The lambda runs on each Instantiate of the prefab, inside Build, so each copy's fields
		// are filled before its Awake.
		manager._mainMenu = Engine.Prefab("MainMenu", () =>
		{
			// Inside then moves the text under the energy panel, so hiding that panel hides the
			// text too.
			MainMenu menu = Fill(New<MainMenu>("MainMenu"), "_energyMenu", "_popupMessage");
			Inside(menu._energyMenu, menu._energyWatch2Text);
			return menu.gameObject;
		});
		manager._selectionMenu = Engine.Prefab("SelectionMenu", () =>
		{
			SelectionMenu menu = Fill(New<SelectionMenu>("SelectionMenu"), "_popupMessage", "_tutorial", "_loadingScreen");
			Inside(menu._tutorial, menu._tutorialImage);
			// Resources.Load gives null when no file of that name is under
			// Resources/Images/SelectionMenu.
			menu._selectionImage.sprite = Resources.Load<Sprite>("Images/SelectionMenu/Game01");
			return menu.gameObject;
		});
		manager._shopMenu = Engine.Prefab("ShopMenu", () =>
		{
			ShopMenu menu = Fill(New<ShopMenu>("ShopMenu"), "_popupMessage");
			// The prefab's texts show the first item, which the shop starts on.
			menu.OnItem1ButtonPressed();
			return menu.gameObject;
		});
		manager._debugPanel = Engine.Prefab("DebugPanel", () => Fill(New<DebugPanel>("DebugPanel")).gameObject);
	}

	static void Game01()
	{
		GameManager01 manager = Fill(New<GameManager01>("GameManager01"));
		// The 40 sprites are named Rope0 to Rope39, each with its own texture.
		manager._ropeSpriteList = new Sprite[40];
		for (int i = 0; i < 40; i++) manager._ropeSpriteList[i] = new Sprite { name = "Rope" + i, texture = new Texture2D() };
		manager._backRope.gameObject.SetActive(false);
		// The character is added after Fill has filled the manager, so Fill never sees it; its
		// _gameManager is set before Build wakes it.
		manager._character = manager._characterImage.gameObject.AddComponent<Game01Character>();
		manager._character._gameManager = manager;
		manager._characterImage.transform.localPosition = new Vector3(0, -260, 0);
		// Child makes a new object named Shadow under the manager, not under the character image.
		manager._character._shadow = (RectTransform)Child(manager, "Shadow").transform;
		manager._character._shadow.localScale = new Vector3(1.7f, 1.7f, 1.7f);
		GameParts(manager, manager._characterImage);
	}

	static void Game02()
	{
		GameManager02 manager = Fill(New<GameManager02>("GameManager02"));
		// Here the character is the Image that Fill made for the manager's _character field.
		GameParts(manager, manager._character);
	}

	/// <summary>The parts that both games share: the game menu, the countdown and the flash.</summary>
	static void GameParts(GameManager manager, Image character)
	{
		GameMenu menu = New<GameMenu>("GameMenu");
		// _gameManager and _character are set before Fill, which skips fields that are not null,
		// so these keep the shared objects.
		menu._gameManager = manager;
		menu._character = character;
		Fill(menu, "_pauseMenu", "_gameOverMenu", "_shareMenu", "_energyMenu", "_popupMessage", "_lockScreen");
		Text[] amounts = { menu._item1AmountText, menu._item2AmountText, menu._item3AmountText, menu._item4AmountText };
		for (int i = 0; i < amounts.Length; i++)
		{
			// The buttons are Item1Button to Item4Button; each amount text made by Fill is moved
			// inside its button.
			GameObject button = Child(menu, "Item" + (i + 1) + "Button");
			button.AddComponent<Button>();
			Inside(button, amounts[i]);
		}
		Inside(menu._gameOverMenu, menu._gameOverLbsText, menu._gameOverTapsText, menu._gameOverPowerJuicesLeftText, menu._gameOverWatch2Text, menu._characterImage);
		Inside(menu._energyMenu, menu._energyWatch2Text);
		manager._gameMenu = menu;
		manager._gameCountdown = New<GameCountdown>("GameCountdown");
		manager._gameCountdown._gameManager = manager;
		manager._gameCountdown.gameObject.AddComponent<Text>();
		// Hiding inside Build wakes nothing; the countdown is woken when it is first shown after
		// the build.
		manager._gameCountdown.gameObject.SetActive(false);
		manager._gameFlash = New<GameFlash>("GameFlash");
		manager._gameFlash._gameManager = manager;
		manager._gameFlash.gameObject.AddComponent<Image>();
		manager._gameFlash.gameObject.SetActive(false);
	}

	static T New<T>(string name) where T : Component, new()
	{
		return new GameObject(name).AddComponent<T>();
	}

	/// <summary>For each public field of the component not yet set, an object (or clip) named after it; the named fields start hidden.</summary>
	static T Fill<T>(T component, params string[] hidden) where T : MonoBehaviour
	{
		foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			// The name drops the first character and capitalises the second, so
			// "_energyWatch2Text" gives the child "EnergyWatch2Text"; field names shorter than two
			// characters would throw.
			string child = char.ToUpper(field.Name[1]) + field.Name.Substring(2);
			object value = null;
			// Fields set by the caller before Fill are left as they are.
			if (field.GetValue(component) != null) continue;
			if (field.FieldType == typeof(AudioClip)) value = new AudioClip { name = child };
			else if (field.FieldType == typeof(AudioClip[])) value = new[] { new AudioClip { name = child } };
			else if (field.FieldType == typeof(GameObject)) value = Child(component, child);
			else if (field.FieldType == typeof(Text)) value = Child(component, child).AddComponent<Text>();
			else if (field.FieldType == typeof(Image)) value = Child(component, child).AddComponent<Image>();
			else if (field.FieldType == typeof(RectTransform)) value = Child(component, child).transform;
			// Fields of other types, such as arrays of sprites or numbers, stay unset.
			if (value == null) continue;
			field.SetValue(component, value);
			// Only names of GameObject fields may be passed as hidden; a Text or Image field named
			// here would fail the cast.
			if (Array.IndexOf(hidden, field.Name) >= 0) ((GameObject)value).SetActive(false);
		}
		return component;
	}

	static GameObject Child(Component parent, string name)
	{
		GameObject go = new GameObject(name);
		// false keeps the child's local position, so a new child sits at (0, 0) in its parent.
		go.transform.SetParent(parent.transform, false);
		return go;
	}

	static void Inside(GameObject panel, params Component[] items)
	{
		// Items keep their local positions when moved into the panel.
		foreach (Component item in items) item.transform.SetParent(panel.transform, false);
	}
}
