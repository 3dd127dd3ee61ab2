/*
 * Shows a white image that fades at 4 alpha per second and is clear after 0.25 s. After 0.8 s it
 * tells GameManager to open the game-over menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameFlash : MonoBehaviour {

	public GameManager _gameManager;

	private Image _image;
	private float _time;
	private Color _color;

	private void Update()
	{
		_time -= Time.deltaTime;

		_color.a = Mathf.Max(_color.a - 4.0f * Time.deltaTime, 0.0f);
		_image.color = _color;

		if(_time <= 0)
		{
			_gameManager.OnFlashFinished();
			gameObject.SetActive(false);
		}
	}

	public void ShowFlash()
	{
		_image = GetComponent<Image>();
		_color = Color.white;
		_image.color = _color;

		_time = 0.8f;
		gameObject.SetActive(true);
	}
}
