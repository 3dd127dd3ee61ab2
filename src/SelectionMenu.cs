/*
 * Lets the player pick game 1 or 2, shown as sprites loaded by name, such as Game02 or
 * Game02Locked. Selecting a game loads scene Game01 or Game02 directly once that game's tutorial
 * flag is set; otherwise the tutorial image is shown first, and its button sets the flag and loads
 * the scene. Game 2 also needs its unlocked flag, or a popup appears instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectionMenu : Menu
{
	public AudioClip _click;

	public Image _background;
	public Image _selectionImage;
	public GameObject _popupMessage;
	public GameObject _tutorial;
	public Image _tutorialImage;
	public GameObject _loadingScreen;
	
	int _selected;

	#region Default MonoBehaviour methods

	void Awake() 
	{
		if ((float)Screen.height / (float)Screen.width >= 1.7f)
		{
			_background.sprite = Resources.Load<Sprite>("Images/Background/MainBackground16-9");
		}

		// Starts on game 1, matching OnPanelLeftButtonPressed.
		_selected = 1;
	}

	void Update()
	{
		if (Input.GetKeyUp(KeyCode.Escape) == true)
		{
			if (_popupMessage.activeSelf == true)
			{
				_popupMessage.SetActive(false);
			}
			else if (_tutorial.activeSelf == true)
			{
				_tutorial.SetActive(false);
			}
			else
			{
				// Back returns to the main menu only when no popup or tutorial is open.
				_menuManager.ShowMenu(MenuManager.MenuScreen.MAINMENU);
			}
		}
	}

	#endregion

	#region Buttons methods

	public void OnPanelLeftButtonPressed()
	{
		_selected = 1;
		// ToString("00") pads to two digits, giving the path ending Game01.
		_selectionImage.sprite = Resources.Load<Sprite>("Images/SelectionMenu/Game" + _selected.ToString("00"));
	}
	
	public void OnPanelRightButtonPressed()
	{
		_selected = 2;
		if (Game._saveManager._unlockedGame02 == true)
		{
			_selectionImage.sprite = Resources.Load<Sprite>("Images/SelectionMenu/Game" + _selected.ToString("00"));
		}
		else
		{
			_selectionImage.sprite = Resources.Load<Sprite>("Images/SelectionMenu/Game" + _selected.ToString("00") + "Locked");
		}
	}

	public void OnSelectButtonPressed()
	{
		if (_selected == 1)
		{
			if (Game._saveManager._tutorialGame01 == true)
			{
				Application.LoadLevel("Game0" + _selected);
				_loadingScreen.SetActive(true);
			}
			else
			{
				// Sets both the tutorial and selection images to the tutorial sprite, for example
				// Game01Tutorial.
				_tutorialImage.sprite = _selectionImage.sprite = Resources.Load<Sprite>("Images/SelectionMenu/Game" + _selected.ToString("00") + "Tutorial");

				_tutorial.SetActive(true);
			}
		}
		else
		{
			if (Game._saveManager._unlockedGame02 == true)
			{
				if (Game._saveManager._tutorialGame02 == true)
				{
					Application.LoadLevel("Game0" + _selected);
					_loadingScreen.SetActive(true);
				}
				else
				{
					_tutorialImage.sprite = _selectionImage.sprite = Resources.Load<Sprite>("Images/SelectionMenu/Game" + _selected.ToString("00") + "Tutorial");
					
					_tutorial.SetActive(true);
				}
			}
			else
			{
				_popupMessage.SetActive(true);
			}
		}
	}

	public void OnTutorialButtonPressed()
	{
		if (_selected == 1)
		{
			// Marks the tutorial as seen so later selections of this game skip it.
			Game._saveManager._tutorialGame01 = true;
		}
		else
		{
			Game._saveManager._tutorialGame02 = true;
		}
		
		_tutorial.SetActive(false);
		Application.LoadLevel("Game0" + _selected);
		_loadingScreen.SetActive(true);
	}

	public void OnPopupCloseButtonPressed()
	{
		_popupMessage.SetActive(false);
	}

	public void OnBackButtonPressed()
	{
		_menuManager.ShowMenu(MenuManager.MenuScreen.MAINMENU);
	}
	
	#endregion

	#region Buttons

	public void OnButtonDown()
	{
		Game._soundManager.PlaySound(_click);
	}
	
	#endregion
}
