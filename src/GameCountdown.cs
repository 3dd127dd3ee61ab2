/*
 * Shows a 3, 2, 1, "Start!" countdown on a UI text. Each step fades in and shrinks from triple
 * size. After the last step it tells GameManager it is done and hides itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameCountdown : MonoBehaviour {

	public GameManager _gameManager;

	private RectTransform _rectTransform;
	private Text _text;
	private int _counter;
	private float _time;
	private Color _color;
	private Vector3 _scale;

	private void Update()
	{
		_time += Time.deltaTime;

		// Alpha rises 2.5 per second and scale drops 5 per second, so each step settles in 0.4 s
		// of its 0.6 s.
		_color.a = Mathf.Min(_color.a + 2.5f * Time.deltaTime, 1.0f);
		_text.color = _color;

		_scale.x = _scale.y = _scale.z = Mathf.Max(_scale.x - 5.0f * Time.deltaTime, 1.0f);
		_rectTransform.localScale = _scale;

		if(_time >= 0.6f)
		{
			_time = 0.0f;
			_counter--;

			// Counter 0 shows "Start!"; play begins only at -1, after four steps or 2.4 s.
			if(_counter > -1)
			{
				_color = new Color(255/255f, 255/255f, 255/255f, 0/255f);
				_text.text = (_counter > 0) ? _counter.ToString() : "Start!";
				_text.color = _color;

				_scale = new Vector3(3.0f, 3.0f, 3.0f);
				_rectTransform.localScale = _scale;
			}
			else
			{
				_gameManager.OnCountdownFinished();
				gameObject.SetActive(false);
			}
		}
	}

	public void StartCountdown()
	{
		// Update reads the references cached here, so this must run before the object is active.
		_rectTransform = GetComponent<RectTransform>();
		_text = GetComponent<Text>();

		_counter = 3;
		_time = 0.0f;

		_color = new Color(255/255f, 255/255f, 255/255f, 0/255f);
		_text.text = _counter.ToString();
		_text.color = _color;

		_scale = new Vector3(3.0f, 3.0f, 3.0f);
		_rectTransform.localScale = _scale;

		gameObject.SetActive(true);
	}

	public void StopCountdown()
	{
		gameObject.SetActive(false);
	}
}
