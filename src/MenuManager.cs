/*
 * Builds the menu scene's screens. On load it initializes the shared Game state, starts the menu
 * music and shows the screen stored in Game._menuScreen, which other scenes set before loading
 * this one. One screen is tracked at a time: each switch destroys the current screen, instantiates
 * the matching prefab under the canvas and hands it this manager.
 */
using UnityEngine;

public class MenuManager : MonoBehaviour 
{
	public enum MenuScreen
	{
		MAINMENU,
		SELETIONMENU,
		SHOPMENU
	}

	public RectTransform _canvas;
	public GameObject _mainMenu;				// Main menu prefab
	public GameObject _selectionMenu;			// Selection menu prefab
	public GameObject _shopMenu;				// Shop menu prefab
	public GameObject _debugPanel;				// Debug panel prefab

	GameObject _currentMenu;					// Current active menu screen

	#region Default MonoBehaviour methods
	
	void Awake()
	{
		Game.Initialize();
		
		Game._soundManager.PlayMusic("MainMenuMusic");
		
		ShowMenu();
	}
	
	#endregion

	#region Public accessible methods

	/// <summary>
	/// Shows the menuScreen.
	/// </summary>
	/// <param name="menuScreen">Menu screen</param>
	public void ShowMenu(MenuScreen menuScreen)
	{
		Game._menuScreen = menuScreen;
		
		ShowMenu();
	}

	/// <summary>
	/// Shows the Game._menuScreen.
	/// </summary>
	public void ShowMenu()
	{
		// Destroy is deferred to the end of the frame, so the old and new screens coexist briefly.
		if (_currentMenu != null)
		{
			Destroy(_currentMenu);
		}
		
		switch (Game._menuScreen)
		{
		case MenuScreen.MAINMENU:
			
			_currentMenu = Instantiate(_mainMenu) as GameObject;
			// Passing false keeps the prefab's own layout values under the canvas; each prefab
			// must carry a Menu component.
			_currentMenu.GetComponent<RectTransform>().SetParent(_canvas, false);
			_currentMenu.GetComponent<Menu>().Initialize(this);
			
			break;

		case MenuScreen.SELETIONMENU:
			
			_currentMenu = Instantiate(_selectionMenu) as GameObject;
			_currentMenu.GetComponent<RectTransform>().SetParent(_canvas, false);
			_currentMenu.GetComponent<Menu>().Initialize(this);
			
			break;

		case MenuScreen.SHOPMENU:
			
			_currentMenu = Instantiate(_shopMenu) as GameObject;
			_currentMenu.GetComponent<RectTransform>().SetParent(_canvas, false);
			_currentMenu.GetComponent<Menu>().Initialize(this);
			
			break;
		}
	}
	
	#endregion

	/// <summary>
	/// The debug panel is not stored in _currentMenu, so screen switches leave it in place.
	/// </summary>
	public void ShowDebugPanel()
	{
		GameObject debugPanel = Instantiate(_debugPanel) as GameObject;
		debugPanel.GetComponent<RectTransform>().SetParent(_canvas, false);
	}
}
