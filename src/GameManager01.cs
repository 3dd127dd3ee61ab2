/*
 * Runs a jump-rope minigame in which the character's weight, kept in the save, drops as the player
 * clears the rope. UpdateRope steps the rope through its sprites and judges the jump when the rope
 * passes from the front images to the back one. A jump counts only if it began while the rope was
 * at index 15 to 19; otherwise the game ends. Weight selects one of 32 sprite states, and each
 * state preloads the next pair. Candy slows the rope, and spinach doubles the weight lost per ten
 * jumps.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class GameManager01 : GameManager {

	public AudioClip[] _audioJumpClipList;
	public AudioClip _audioRopeHitClip;
	public AudioClip[] _audioScreamClipList;
	public AudioClip _audioLoseLbsClip;
	public AudioClip _audioReach150Clip;
	public AudioClip _audioPurchaseClip;

	public Game01Character _character;
	public Image _characterImage;

	public Image _frontRope;
	public Image _backRope;
	public Sprite[] _ropeSpriteList;

	/// <summary>
	/// Current sprite state, 1 to 32 once set; it starts at 0 so the first CheckWeight always loads
	/// a state.
	/// </summary>
	private int _state;

	private bool _jumping;
	/// <summary>
	/// Rope index at take-off; it stays 0 while not jumping, which fails the crossing check.
	/// </summary>
	private int _jumpRopeIndex;

	private Sprite _idleSprite, _jumpSprite; // Character sprites
	private Sprite _nextIdleSprite, _nextJumpSprite; // Async loaded character sprites

	private int _ropeIndex;
	private Vector2[] _ropeSizeDeltaList;
	private float _ropeChangeTime;
	private GameObject _frontRopeObject;
	private RectTransform _frontRopeRectTransform;
	private GameObject _backRopeObject;
	private RectTransform _backRopeRectTransform;

	private int _jumps;

	/// <summary>
	/// Multiplies the rope frame time of 0.0265 s; with candy at 1.15 each frame lasts about 0.0305
	/// s.
	/// </summary>
	private float _candyPower;

	private int _spinachPower;

	public Image _background;

	protected override void Awake()
	{
		base.Awake();

		float aspect = (float)Screen.height / (float)Screen.width;
		if(aspect >= 1.7f) _background.sprite = Resources.Load<Sprite>("Images/Background/Game01Background16-9");

		_ropeSizeDeltaList = new Vector2[_ropeSpriteList.Length];
		// On a 1080 by 1920 screen this is 1609200 / 1080 = 1490, and relatively wider screens
		// give a wider rope; the rounding applies only to the numerator.
		float width = Mathf.Round(1490f * Screen.width) / (0.5625f * Screen.height);

		for(int i = 0; i < _ropeSpriteList.Length; i++)
		{
			_ropeSizeDeltaList[i] = new Vector2(width, _ropeSpriteList[i].texture.height * 614f / 318f);
		}
	}

	private void Start()
	{
		_candyPower = 1.0f;
		_spinachPower = 1;

		_jumping = false;

		_state = 0;

		_jumps = 0;
		_taps = 0;

		CheckWeight();

		_ropeIndex = 0;
		_ropeChangeTime = 0.0265f;
		_frontRopeObject = _frontRope.gameObject;
		_frontRopeRectTransform = _frontRopeObject.GetComponent<RectTransform>();
		_backRopeObject = _backRope.gameObject;
		_backRopeRectTransform = _backRopeObject.GetComponent<RectTransform>();

		_frontRope.sprite = _ropeSpriteList[_ropeIndex];
		_frontRopeRectTransform.pivot = new Vector2(0.5f, 0f);
		_frontRopeRectTransform.sizeDelta = _ropeSizeDeltaList[_ropeIndex];

		_gameMenu.UpdateWeight(Game._saveManager._game01Weight);
		_gameMenu.UpdateTaps(_taps);

		_gameMenu.UpdateItem1(Game._saveManager._candyAmount);
		_gameMenu.UpdateItem2(Game._saveManager._spinachAmount);
		_gameMenu.UpdateItem3(Game._saveManager._livesAmount);
		_gameMenu.UpdateItem4(Game._saveManager._barAmount);
	}

	private void ChangeState(int newState)
	{
		// The weight formula can give 33, so states are clamped to 1 to 32.
		newState = Mathf.Clamp(newState, 1, 32);

		if(newState != _state)
		{
			_state = newState;
			// Promotes the pair that the previous change preloaded for the state one above it.
			_idleSprite = _nextIdleSprite; // Copy async loaded sprites current sprites
			_jumpSprite = _nextJumpSprite;
			_characterImage.sprite = _idleSprite; // Force show current idle sprite

			newState = Mathf.Clamp(newState + 1, 1, 32);

			_nextIdleSprite = Resources.Load<Sprite>("Images/Game01Character/" + newState.ToString("00") + "a"); // Preload next idle sprite
			_nextJumpSprite = Resources.Load<Sprite>("Images/Game01Character/" + newState.ToString("00") + "b"); // Preload next jump sprite
		}
		else
		{
			_characterImage.sprite = _idleSprite;
		}
	}

	private void ChangeStateAsync(int newState)
	{
		newState = Mathf.Clamp(newState, 1, 32);
		
		if(newState != _state)
		{
			_state = newState;
			_idleSprite = _nextIdleSprite; // Copy async loaded sprites current sprites
			_jumpSprite = _nextJumpSprite;
			_characterImage.sprite = _idleSprite; // Force show current idle sprite
			
			// Same as ChangeState, but the next pair loads in a coroutine, so the frame is not
			// held up by the load.
			StartCoroutine(LoadNextSprite(Mathf.Clamp(newState + 1, 1, 32))); // Async preload next sprite

		}
		else
		{
			_characterImage.sprite = _idleSprite;
		}
	}
	
	private IEnumerator LoadNextSprite(int newState)
	{
		ResourceRequest request =  Resources.LoadAsync<Sprite>("Images/Game01Character/" + newState.ToString("00") + "a");
		yield return request;
		_nextIdleSprite = request.asset as Sprite;
		
		request = Resources.LoadAsync<Sprite>("Images/Game01Character/" + newState.ToString("00") + "b");
		yield return request;
		_nextJumpSprite = request.asset as Sprite;
	}

	protected override void UpdateCount()
	{

	}

	protected override void UpdatePlay()
	{
		UpdateRope();
	}

	public void OnJumpButtonPressed()
	{
		if(_jumping)
		{
			return;
		}

		// Jump returns false unless the character is idle, so presses during a jump do nothing.
		if(_character.Jump())
		{
			_jumping = true;
			_jumpRopeIndex = _ropeIndex;

			Game._soundManager.PlaySound(_audioJumpClipList[Random.Range(0,_audioJumpClipList.Length)]);

			_characterImage.sprite = _jumpSprite;
		}
	}

	public void OnJumpFinished()
	{
		// 150 lbs gives 33, clamped to 32, and 400 gives 1; each 7.8125 lbs is one state, so 300
		// gives 33 - 19 = 14.
		int newState = 33-(Mathf.RoundToInt((Game._saveManager._game01Weight - 150f) / 7.8125f));

		ChangeStateAsync(newState); // Copy async loaded sprites from next to current
		// Clearing the take-off index means a jump that has already landed fails the next
		// crossing.
		_jumpRopeIndex = 0;
		_jumping = false;
	}

	private void UpdateRope()
	{
		int oldIndex = _ropeIndex;

		_ropeChangeTime -= Time.deltaTime;

		if(_ropeChangeTime > 0)
		{
			return;
		}

		// A long frame can advance several rope frames, and the negative remainder carries over so
		// the timing does not drift.
		while(_ropeChangeTime < 0)
		{
			_ropeChangeTime = 0.0265f * _candyPower + _ropeChangeTime;
			_ropeIndex = (_ropeIndex + 1) % _ropeSpriteList.Length;
		}

		// Frames 0 to 19 use the front image and 20 onward the back one. The pivot is at the
		// bottom for 0 to 9 and for 30 onward, and at the top in between.
		if(_ropeIndex >= 0 && _ropeIndex <= 9)
		{
			_frontRope.sprite = _ropeSpriteList[_ropeIndex];
			_frontRopeRectTransform.pivot = new Vector2(0.5f, 0.0f);
			_frontRopeRectTransform.sizeDelta = _ropeSizeDeltaList[_ropeIndex];
			_frontRopeObject.SetActive(true);
			_backRopeObject.SetActive(false);
		}
		else if(_ropeIndex >= 10 && _ropeIndex <= 19)
		{
			_frontRope.sprite = _ropeSpriteList[_ropeIndex];
			_frontRopeRectTransform.pivot = new Vector2(0.5f, 1.0f);
			_frontRopeRectTransform.sizeDelta = _ropeSizeDeltaList[_ropeIndex];
			_frontRopeObject.SetActive(true);
			_backRopeObject.SetActive(false);
		}
		else if(_ropeIndex >= 20 && _ropeIndex <= 29)
		{
			_backRope.sprite = _ropeSpriteList[_ropeIndex];
			_backRopeRectTransform.pivot = new Vector2(0.5f, 1.0f);
			_backRopeRectTransform.sizeDelta = _ropeSizeDeltaList[_ropeIndex];
			_frontRopeObject.SetActive(false);
			_backRopeObject.SetActive(true);
		}
		else
		{
			_backRope.sprite = _ropeSpriteList[_ropeIndex];
			_backRopeRectTransform.pivot = new Vector2(0.5f, 0.0f);
			_backRopeRectTransform.sizeDelta = _ropeSizeDeltaList[_ropeIndex];
			_frontRopeObject.SetActive(false);
			_backRopeObject.SetActive(true);
		}

		// Crossing from the front band into the back band is where the jump is judged, once per
		// rope turn.
		if(oldIndex < 20 && _ropeIndex >= 20)
		{
			// At 0.0265 s per frame, take-off has to come roughly 0.03 to 0.13 s before the
			// crossing.
			if(_jumpRopeIndex >= 15 && _jumpRopeIndex <= 19)
			{
				_taps++;
				_gameMenu.UpdateTaps(_taps);

				_jumps++;

				if(_jumps == 10)
				{
					int oldWeight = Game._saveManager._game01Weight;
					int newWeight = Game._saveManager._game01Weight - _spinachPower;

					// At 151 lbs with spinach, 151 - 2 = 149 plays the 150 sound and saves 150; at
					// 150 already, the loss sound plays and the weight stays 150.
					if(oldWeight > 150 && newWeight <= 150)
					{
						Game._soundManager.PlaySound(_audioReach150Clip);
					}
					else
					{
						Game._soundManager.PlaySound(_audioLoseLbsClip);
					}

					Game._saveManager._game01Weight = Mathf.Max(newWeight, 150);

					_jumps = 0;

					_gameMenu.UpdateWeight(Game._saveManager._game01Weight);
				}
			}
			else
			{
				// Shows front frame 19 in place of the back frame chosen above.
				_frontRope.sprite = _ropeSpriteList[19];
				_frontRopeObject.SetActive(true);
				_backRopeObject.SetActive(false);

				_character.ReturnDown();

				Game._soundManager.PlaySound(_audioRopeHitClip);
				Game._soundManager.PlaySound(_audioScreamClipList[Random.Range(0,_audioScreamClipList.Length)]);

				_gameMenu.UpdateTapsOnLost();
				GameOver();
			}
		}
	}

	private void CheckWeight()
	{
		// Elapsed time over 86400, floored, counts whole days, and each day uses up a bar. The
		// stamp resets only once a day has passed, so partial days keep adding up.
		int barDays = Mathf.FloorToInt(System.Convert.ToSingle((Utils.GetTime() - Game._saveManager._lastBarTime) / (60.0f * 60.0f * 24.0f)));
		if(barDays >= 1)
		{
			Game._saveManager._barAmount = Mathf.Max(Game._saveManager._barAmount - barDays, 0);
			Game._saveManager._lastBarTime = Utils.GetTime();
		}

		// Bars are taken first, so if they run out in this period the gain applies to all of it;
		// 30 hours with no bars gives halfDays 2, which adds 2 lbs up to 400.
		int halfDays = Mathf.FloorToInt(System.Convert.ToSingle((Utils.GetTime() - Game._saveManager._lastGame01WeightTime) / (60.0f * 60.0f * 12.0f)));
		if(halfDays > 0)
		{
			if(Game._saveManager._barAmount == 0) // No bar used
			{
				Game._saveManager._game01Weight = Mathf.Min(Game._saveManager._game01Weight + halfDays, 400); // Gain 1 lbs per 12h, max 400lbs
			}
		}

		int initialState = Mathf.Clamp(33-(Mathf.RoundToInt((Game._saveManager._game01Weight - 150f) / 7.8125f)), 1, 32);
		
		// Loads the pair directly so ChangeState promotes the right sprites; an unchanged state
		// keeps its preloaded next pair.
		if(initialState != _state)
		{
			_nextIdleSprite = Resources.Load<Sprite>("Images/Game01Character/" + initialState.ToString("00") + "a");
			_nextJumpSprite = Resources.Load<Sprite>("Images/Game01Character/" + initialState.ToString("00") + "b");
		}
		ChangeState(initialState);
		
	}

	protected override void GameOver()
	{
		// Stamped before base.GameOver saves, so the time is written in the same save.
		Game._saveManager._lastGame01WeightTime = Utils.GetTime();
		Game._saveManager.CheckUnlock();

		Game._socialManager.UpdateScoreLeaderboard(Game._saveManager._game01Weight);
		Game._socialManager.UpdateTapsLeaderboard(_taps);

		base.GameOver();
	}

	public override void Resume()
	{
		// Restarts the rope in front at frame 0 before the countdown, as a new round does.
		_ropeIndex = 0;
		_ropeChangeTime = 0.0265f;

		_frontRope.sprite = _ropeSpriteList[_ropeIndex];
		_frontRopeRectTransform.pivot = new Vector2(0.5f, 0f);
		_frontRopeRectTransform.sizeDelta = _ropeSizeDeltaList[_ropeIndex];
		_frontRopeObject.SetActive(true);
		_backRopeObject.SetActive(false);

		StartCount();
	}

	public override void Retry()
	{
		// Applies the time since the stamp that GameOver set, then resets power-ups so items used
		// last round do not carry over.
		CheckWeight();

		_candyPower = 1.0f;
		_spinachPower = 1;

		_taps = 0;
		_gameMenu.UpdateTaps(_taps);

		_jumps = 0;

		_ropeIndex = 0;
		_ropeChangeTime = 0.0265f;
		_frontRope.sprite = _ropeSpriteList[_ropeIndex];
		_frontRopeRectTransform.pivot = new Vector2(0.5f, 0f);
		_frontRopeRectTransform.sizeDelta = _ropeSizeDeltaList[_ropeIndex];
		_frontRopeObject.SetActive(true);
		_backRopeObject.SetActive(false);

		base.Retry();
	}

	public override void UseItem1()
	{
		// The exact compare holds because the field is only set to 1.0f or this same 1.15f
		// literal, and one candy lasts until Retry resets it.
		if(Game._saveManager._candyAmount == 0 || _candyPower == 1.15f)
		{
			return;
		}

		Game._saveManager._candyAmount--;
		_candyPower = 1.15f;
		_gameMenu.UpdateItem1(Game._saveManager._candyAmount);
		Game._soundManager.PlaySound(_audioPurchaseClip);
	}

	public override void UseItem2()
	{
		if(Game._saveManager._spinachAmount == 0 || _spinachPower == 2)
		{
			return;
		}

		Game._saveManager._spinachAmount--;
		// Doubles the lbs lost per ten jumps until Retry resets it.
		_spinachPower = 2;
		_gameMenu.UpdateItem2(Game._saveManager._spinachAmount);
		Game._soundManager.PlaySound(_audioPurchaseClip);
	}
}
