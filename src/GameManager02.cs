/*
 * Runs the hula-hoop mini game, in which a ring slides sideways and the player must tap shortly
 * before it reaches a turn point to reverse it; if the ring reaches a limit instead, the run ends.
 * Awake and Start pick the background, the character sprites for the saved second-game weight, and
 * the ring's scale and limits. UpdatePlay forwards to UpdateHula, which moves the ring by frame
 * time. A tap sets _turning through Turn, UpdateHula flips direction when the ring crosses the
 * turn point while _turning holds, and ReturnToIdle clears it 0.3 s later. Every tenth flip lowers
 * the saved weight, which in turn selects the character state and the ring scale.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GameManager02 : GameManager
{
    public AudioClip _audioHulaTurn;
    public AudioClip _audioHulaHitClip;
    public AudioClip[] _audioScreamClipList;
    public AudioClip _audioLoseLbsClip;
    public AudioClip _audioReach150Clip;
    public AudioClip _audioPurchaseClip;
    public Image _character;
    public RectTransform _frontHula;
    public RectTransform _backHula;
    public Image _background;

    /// <summary>
    /// Character state number, 1 to 32, of the sprites on screen; it is 0 before Start, so the
    /// first ChangeState always takes the new-state branch.
    /// </summary>
    private int _state;
    /// <summary>
    /// True from an accepted tap until ReturnToIdle runs 0.3 s later; UpdateHula only flips the
    /// ring while this is set.
    /// </summary>
    private bool _turning;
    private Sprite _idleSprite;
    private Sprite _leftSprite;
    private Sprite _rightSprite;
    /// <summary>
    /// The _next sprites hold state _state+1, loaded ahead so a one-step state change can swap them
    /// in without waiting for a load.
    /// </summary>
    private Sprite _nextIdleSprite;
    private Sprite _nextLeftSprite;
    private Sprite _nextRightSprite;

    /// <summary>
    /// Only ever +310 or -310 units per second; UpdateHula compares it with exactly those two
    /// values.
    /// </summary>
    private int _hulaSpeed;
    private Vector3 _hulaPosition;

    private int _turns;

    private float _candyPower;
    private int _spinachPower;
    /// <summary>
    /// _changeDistance is the x the ring must reach while _turning to flip, and _limitDistance is
    /// where it ends the run; SetLimits gives both the sign of the current direction.
    /// </summary>
    private float _changeDistance;
    private float _limitDistance;

    protected override void Awake ()
    {
        base.Awake ();
        // Screens at least 1.7 times taller than wide, such as 1920 by 1080 (about 1.78), get the
        // alternate background.
        if ((float)Screen.height/(float)Screen.width>=1.7f)
        {
            _background.sprite=Resources.Load<Sprite>("Images/Background/Game02Background16-9");
        }
    }
    private void Start () {
        _candyPower=1f;
        _spinachPower=1;

        _turning=false;
        _state=0;
        _turns=0;
        _taps=0;

        // Weight maps to state as 33 minus the rounded number of 8.75-pound steps above 120:
        // weight 400 gives 280/8.75 = 32, state 1; weight 200 gives 9.14, rounded 9, state 24;
        // weight 120 gives 33, clamped to 32. Lighter means a higher state.
        int newState=Mathf.Clamp(33-Mathf.RoundToInt((Game._saveManager._game02Weight-120)/8.75f),1,32);
        // These are loaded into the _next fields first because ChangeState promotes them to the
        // current set; suffix b is used as idle, a as left and c as right.
        _nextIdleSprite=Resources.Load<Sprite>("Images/Game02Character/"+newState.ToString("00")+"b");
        _nextLeftSprite=Resources.Load<Sprite>("Images/Game02Character/"+newState.ToString("00")+"a");
        _nextRightSprite=Resources.Load<Sprite>("Images/Game02Character/"+newState.ToString("00")+"c");
        ChangeState(newState);

        // The ring's placed y and z are kept from here on; only x is changed afterwards.
        _hulaPosition=_frontHula.localPosition;

        // The ring starts moving towards negative x, so the limits use multiplier -1.
        _hulaSpeed=-310;
        SetLimits(-1);
        
        _gameMenu.UpdateWeight(Game._saveManager._game02Weight);
        _gameMenu.UpdateTaps(_taps);
        _gameMenu.UpdateItem1(Game._saveManager._candyAmount);
        _gameMenu.UpdateItem2(Game._saveManager._spinachAmount);
        _gameMenu.UpdateItem3(Game._saveManager._livesAmount);
        _gameMenu.UpdateItem4(Game._saveManager._barAmount);
    }
    /// <summary>
    /// Scales both rings by weight band, from 1.0 above 372 down to 0.61 at 148 or less, so a
    /// heavier saved weight gives a larger ring. The turn point and limit are 95 and 175 times the
    /// multiplier, which is the sign of the direction the ring moves next.
    /// </summary>
    private void SetLimits(int multiplier)
    {
        if (Game._saveManager._game02Weight>372f)
        {
            _frontHula.localScale=new Vector3(1f,1f,1f);
            _backHula.localScale=_frontHula.localScale;
            _changeDistance=multiplier*95;
            _limitDistance=multiplier*175;
        }
        else if (Game._saveManager._game02Weight>344f)
        {
            _frontHula.localScale=new Vector3(0.93f,0.93f,0.93f);
            _backHula.localScale=_frontHula.localScale;
            _changeDistance=multiplier*95;
            _limitDistance=multiplier*175;
        }
        else if (Game._saveManager._game02Weight>316f)
        {
            _frontHula.localScale=new Vector3(0.93f,0.93f,0.93f);
            _backHula.localScale=_frontHula.localScale;
            _changeDistance=multiplier*95;
            _limitDistance=multiplier*175;	
        }
        else if (Game._saveManager._game02Weight>288f)
        {
            _frontHula.localScale=new Vector3(0.89f,0.89f,0.89f);
            _backHula.localScale=_frontHula.localScale;
            _changeDistance=multiplier*95;
            _limitDistance=multiplier*175;
        }
        else if (Game._saveManager._game02Weight>260f)
        {
            _frontHula.localScale=new Vector3(0.85f,0.85f,0.85f);
            _backHula.localScale=_frontHula.localScale;
            _changeDistance=multiplier*95;
            _limitDistance=multiplier*175;
        }
        else if (Game._saveManager._game02Weight>232f)
        {
            _frontHula.localScale=new Vector3(0.80f,0.80f,0.80f);
            _backHula.localScale=_frontHula.localScale;
            _changeDistance=multiplier*95;
            _limitDistance=multiplier*175;
        }
        else if (Game._saveManager._game02Weight>204f)
        {
            _frontHula.localScale=new Vector3(0.77f,0.77f,0.77f);
            _backHula.localScale=_frontHula.localScale;
            _changeDistance=multiplier*95;
            _limitDistance=multiplier*175;
        }
        else if (Game._saveManager._game02Weight>176f)
        {
            _frontHula.localScale=new Vector3(0.72f,0.72f,0.72f);
            _backHula.localScale=_frontHula.localScale;
            _changeDistance=multiplier*95;
            _limitDistance=multiplier*175;
        }
        else if (Game._saveManager._game02Weight>148f)
        {
            _frontHula.localScale=new Vector3(0.67f,0.67f,0.67f);
            _backHula.localScale=_frontHula.localScale;
            _changeDistance=multiplier*95;
            _limitDistance=multiplier*175;
        }
        else
        {
            _frontHula.localScale=new Vector3(0.61f,0.61f,0.61f);
            _backHula.localScale=_frontHula.localScale;
            _changeDistance=multiplier*95;
            _limitDistance=multiplier*175;
        }
    }
    /// <summary>
    /// Sets the state with blocking loads: on a new state the preloaded _next sprites become
    /// current and the sprites for state+1 are loaded at once. With the same state it only restores
    /// the idle sprite. Start uses it.
    /// </summary>
    private void ChangeState(int newState)
    {
        newState=Mathf.Clamp(newState,1,32);
        if (newState!=_state)
        {
            _state=newState;

            _idleSprite=_nextIdleSprite;
            _leftSprite=_nextLeftSprite;
            _rightSprite=_nextRightSprite;
            _character.sprite=_idleSprite;

            // At state 32 the clamp makes the preload the same state again.
            newState=Mathf.Clamp(newState+1,1,32);
            _nextIdleSprite=Resources.Load<Sprite>("Images/Game02Character/"+newState.ToString("00")+"b");
            _nextLeftSprite=Resources.Load<Sprite>("Images/Game02Character/"+newState.ToString("00")+"a");
            _nextRightSprite=Resources.Load<Sprite>("Images/Game02Character/"+newState.ToString("00")+"c");
        }
        else
        {
            _character.sprite=_idleSprite;
        }
    }
    /// <summary>
    /// Works like ChangeState, but the following sprites load in a coroutine so a turn does not
    /// block on loading; until LoadNextSprite finishes, the _next fields still hold the previous
    /// set.
    /// </summary>
    private void ChangeStateAsync(int newState)
    {
        newState=Mathf.Clamp(newState,1,32);
        if (newState!=_state)
        {
            _state=newState;
    
            _idleSprite=_nextIdleSprite;
            _leftSprite=_nextLeftSprite;
            _rightSprite=_nextRightSprite;
            _character.sprite=_idleSprite;

            StartCoroutine(LoadNextSprite(Mathf.Clamp(newState+1,1,32)));
        }
        else
        {
            _character.sprite=_idleSprite;
        }
    }
    /// <summary>
    /// Loads the three sprites one after another, assigning each as soon as its request completes.
    /// </summary>
    private IEnumerator LoadNextSprite(int newState)
    {
        ResourceRequest request=Resources.LoadAsync<Sprite>("Images/Game02Character/"+newState.ToString("00")+"b");
        yield return request;
        _nextIdleSprite=request.asset as Sprite;
        request=Resources.LoadAsync<Sprite>("Images/Game02Character/"+newState.ToString("00")+"a");
        yield return request;
        _nextLeftSprite=request.asset as Sprite;
        request=Resources.LoadAsync<Sprite>("Images/Game02Character/"+newState.ToString("00")+"c");
        yield return request;
        _nextRightSprite=request.asset as Sprite;
    }

    protected override void UpdatePlay ()
    {
        UpdateHula();
    }
    /// <summary>
    /// Taps are ignored outside play and while an earlier tap's 0.3 s window is still open, so
    /// repeated taps cannot extend the window.
    /// </summary>
    public void OnHulaButtonPressed()
    {
        if (_gameState!=GameState.PLAY || _turning) return;
        _turning=true;
        Turn();
    }
    /// <summary>
    /// Shows the lean pose and checks for a late tap: if the ring has already reached the turn
    /// point on its current side, it is pinned there and the run ends. Otherwise UpdateHula makes
    /// the flip on a later frame, when the ring gets there while _turning is still set.
    /// </summary>
    private void Turn()
    {
        Game._soundManager.PlaySound(_audioHulaTurn);
        if (_hulaSpeed>0)
        {
            _character.sprite=_leftSprite;
            if (_hulaPosition.x>=_changeDistance)
            {
                _hulaPosition.x=_changeDistance;
                _frontHula.localPosition=_hulaPosition;
                _backHula.localPosition=_hulaPosition;
                GoToGameOver();
            }
            // This delay is the tap window. At 310 units per second the ring covers about 93 units
            // in 0.3 s, so on the positive side a tap only flips if made at about x 2 or beyond,
            // and before 95. With candy the speed is divided by 1.15 and the window shrinks to
            // about 81 units.
            Invoke("ReturnToIdle",0.3f);
        }
        else
        {
            _character.sprite=_rightSprite;
            if (_hulaPosition.x<=_changeDistance)
            {
                _hulaPosition.x=_changeDistance;
                _frontHula.localPosition=_hulaPosition;
                _backHula.localPosition=_hulaPosition;
                GoToGameOver();
            }
            Invoke("ReturnToIdle",0.3f);
        }
    }
    /// <summary>
    /// Recomputes the state from the current weight, which UpdateWeight may have lowered, then
    /// clears _turning so the next tap is accepted.
    /// </summary>
    private void ReturnToIdle()
    {
        int newState=33-Mathf.RoundToInt((Game._saveManager._game02Weight-120)/8.75f);
        ChangeStateAsync(newState);
        _turning=false;
    }
    private void UpdateHula()
    {
        // Dividing by _candyPower is how candy slows the ring.
        _hulaPosition.x+=_hulaSpeed*Time.deltaTime/_candyPower;
        if (_hulaSpeed==310)
        {
            if (_turning && _hulaPosition.x>=_changeDistance)
            {
                // Reverses direction: the limits for the new side are set before the next frame
                // moves the ring, then the successful turn is counted.
                SetLimits(-1);
                _hulaSpeed=-310;
                UpdateWeight();
            }
            else if (_hulaPosition.x>=_limitDistance)
            {
                // Without a tap in time the ring runs out to 175 and the run ends.
                GoToGameOver();
            }
        }
        else if (_hulaSpeed==-310)
        {
            if (_turning && _hulaPosition.x<=_changeDistance)
            {
                SetLimits(1);
                _hulaSpeed=310;
                UpdateWeight();
            }
            else if (_hulaPosition.x<=_limitDistance)
            {
                GoToGameOver();
            }
        }
        // Both rings share one position so they move as one.
        _frontHula.localPosition=_hulaPosition;
        _backHula.localPosition=_hulaPosition;
    }
    /// <summary>
    /// Counts a successful flip; every tenth one lowers the saved weight by _spinachPower, never
    /// below 120.
    /// </summary>
    private void UpdateWeight()
    {
        _taps++;
        _gameMenu.UpdateTaps(_taps);
        _turns++;
        if (_turns==10)
        {
            int prevWeight=Game._saveManager._game02Weight;
            int newWeight=Game._saveManager._game02Weight-_spinachPower;
            // The milestone sound plays only on the step that first reaches 120: weight 121 with
            // spinach power 2 gives 119, so the reach sound plays and 120 is stored.
            if (prevWeight>120 && newWeight<=120)
            {
                Game._soundManager.PlaySound(_audioReach150Clip);
            }
            else
            {
                Game._soundManager.PlaySound(_audioLoseLbsClip);
            }
            Game._saveManager._game02Weight=Mathf.Max(newWeight,120);
            _turns=0;
            _gameMenu.UpdateWeight(Game._saveManager._game02Weight);
        }
    }
    /// <summary>
    /// Plays the hit sound and one random scream, then hands over to the menu and GameOver.
    /// </summary>
    private void GoToGameOver()
    {
        Game._soundManager.PlaySound(_audioHulaHitClip);
        Game._soundManager.PlaySound(_audioScreamClipList[Random.Range(0,_audioScreamClipList.Length)]);
        _gameMenu.UpdateTapsOnLost();
        GameOver();
    }
    protected override void GameOver ()
    {
        // The hula game's own pair of boards: its weight is sent as the score, and the turn count
        // goes to its taps board.
        Game._socialManager.UpdateScoreLeaderboard2(Game._saveManager._game02Weight);
        Game._socialManager.UpdateTapsLeaderboard2(_taps);
        base.GameOver ();
    }
    /// <summary>
    /// Continues the same run after a loss: the ring restarts at x 0 moving left, but taps, turns
    /// and item effects are kept, unlike in Retry.
    /// </summary>
    public override void Resume ()
    {
        _hulaPosition.x=0;
        _hulaSpeed=-310;

        _frontHula.localPosition=_hulaPosition;
        _backHula.localPosition=_hulaPosition;

        SetLimits(-1);
        
        StartCount();
    }
    /// <summary>
    /// Starts a fresh run, clearing item effects and counters as well as the ring, before deferring
    /// to the base.
    /// </summary>
    public override void Retry ()
    {
        _candyPower=1f;
        _spinachPower=1;

        _taps=0;
        _gameMenu.UpdateTaps(_taps);
        _turns=0;

        _hulaPosition.x=0;
        _hulaSpeed=-310;

        _frontHula.localPosition=_hulaPosition;
        _backHula.localPosition=_hulaPosition;

        SetLimits(-1);

        base.Retry ();
    }

    /// <summary>
    /// Candy divides the ring speed by 1.15, so 310 becomes about 270 units per second. It costs
    /// one from the saved count and can't be used again until Retry resets the power.
    /// </summary>
    public override void UseItem1()
    {
        if (Game._saveManager._candyAmount == 0) return;
        if (_candyPower==1.15f) return;

        Game._saveManager._candyAmount--;

        _candyPower=1.15f;
        
        _gameMenu.UpdateItem1(Game._saveManager._candyAmount);

        Game._soundManager.PlaySound(_audioPurchaseClip);
    }
    /// <summary>
    /// Spinach raises the weight lost per ten turns from 1 to 2, with the same reset rule and
    /// saved-count cost as candy.
    /// </summary>
    public override void UseItem2()
    {
        if (Game._saveManager._spinachAmount == 0) return;
        if (_spinachPower==2) return;

        Game._saveManager._spinachAmount--;
        
        _spinachPower=2;

        _gameMenu.UpdateItem2(Game._saveManager._spinachAmount);

        Game._soundManager.PlaySound(_audioPurchaseClip);
    }
}
