/*
 * Animates a UI character through a jump: a rise, a hang at the top and a fall, with the shadow
 * shrinking as the figure rises. Jump starts it only from idle. Update advances the current phase
 * by frame time, and each phase hands its leftover time to the next. GameManager01 hears through
 * OnJumpFinished when the figure lands, and ReturnDown cuts a jump short into the fall.
 */
using UnityEngine;

public class Game01Character : MonoBehaviour {

	private enum CharacterState
	{
		IDLE,
		JUMPUP,
		JUMPIDLE,
		JUMPDOWN
	}

	public GameManager01 _gameManager;
	public RectTransform _shadow;

	private RectTransform _character;
	private Vector3 _characterPosition;
	private Vector3 _shadowScale;

	private float _actionTime;
	private CharacterState _characterState;

	private void Awake()
	{
		_characterState = CharacterState.IDLE;

		_character = GetComponent<RectTransform>();
		_characterPosition = _character.localPosition;

		_shadowScale = _shadow.localScale;

		_actionTime = 0;
	}

	private void Update()
	{
		switch(_characterState)
		{
			case CharacterState.JUMPUP:
			UpdateJumpUp();
			break;
			case CharacterState.JUMPIDLE:
			UpdateJumpIdle();
			break;
			case CharacterState.JUMPDOWN:
			UpdateJumpDown();
			break;
		}
	}

	private void UpdateJumpUp()
	{
		_actionTime += Time.deltaTime;

		// Over the 0.04 s rise the shadow goes from 1.7 to 1.0 and y from -260 to -40; after 0.02
		// s, y is -150 and the shadow is 1.35.
		_shadowScale.x = _shadowScale.y = _shadowScale.z = System.Math.Max(1.70f - 17.50f * _actionTime, 1.0f);
		_shadow.localScale = _shadowScale;

		_characterPosition.y = Mathf.Min(-260 + 5500 * _actionTime, -40.0f);

		_character.localPosition = _characterPosition;

		if(_actionTime >= 0.04f)
		{
			_characterState = CharacterState.JUMPIDLE;

			// Overshoot carries into the next phase, and a long frame can skip the hang entirely.
			_actionTime = _actionTime - 0.04f;

			if(_actionTime >= 0.08f)
			{
				_characterState = CharacterState.JUMPDOWN;

				_actionTime = _actionTime - 0.08f;
			}
		}
	}

	private void UpdateJumpIdle()
	{
		_actionTime += Time.deltaTime;

		if(_actionTime >= 0.08f)
		{
			_characterState = CharacterState.JUMPDOWN;

			_actionTime = _actionTime - 0.08f;

			if(_actionTime >= 0.04f)
			{
				_characterState = CharacterState.IDLE;

				// A frame long enough to pass the fall as well lands the figure here directly,
				// with height and shadow set to their ground values.
				_shadowScale.x = _shadowScale.y = _shadowScale.z = 1.7f;
				_shadow.localScale = _shadowScale;

				_characterPosition.y = -260f;

				_character.localPosition = _characterPosition;

				_gameManager.OnJumpFinished();
			}
		}
	}

	private void UpdateJumpDown()
	{
		_actionTime += Time.deltaTime;

		_shadowScale.x = _shadowScale.y = _shadowScale.z = System.Math.Min(1.0f + 17.50f * _actionTime, 1.7f);
		_shadow.localScale = _shadowScale;

		_characterPosition.y = Mathf.Max(-40 - 5500 * _actionTime, -260.0f);

		_character.localPosition = _characterPosition;

		if(_actionTime >= 0.04f)
		{
			_characterState = CharacterState.IDLE;

			// _actionTime is not cleared here; Jump resets it before the next rise.
			_gameManager.OnJumpFinished();
		}
	}

	public bool Jump()
	{
		if(_characterState != CharacterState.IDLE)
		{
			return false;
		}

		_actionTime = 0.0f;

		_characterState = CharacterState.JUMPUP;

		return true;
	}

	public void ReturnDown()
	{
		if(_characterState == CharacterState.IDLE)
		{
			return;
		}

		if(_characterState == CharacterState.JUMPDOWN)
		{
			return;
		}

		// Starts the fall part way by height: at -40 this gives 0.04 - 0.04 = 0, the whole fall;
		// on the ground it gives 0.04, so the fall ends at once.
		_actionTime = 0.04f + Mathf.Clamp(0.04f * (-260 - _characterPosition.y) / 220, -0.04f, 0.0f);

		// At y = -150 the time becomes 0.02, which the fall curve maps back to -150, so the fall
		// starts from the current height without a jump.
		_characterState = CharacterState.JUMPDOWN;
	}
}
