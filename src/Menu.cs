/*
 * Base screen holding the MenuManager reference that Initialize sets after instantiation.
 */
using UnityEngine;

public class Menu : MonoBehaviour 
{
	protected MenuManager _menuManager;
	
	#region Public accessible methods
	
	public void Initialize(MenuManager menuManager)
	{
		_menuManager = menuManager;
	}
	
	#endregion
}
