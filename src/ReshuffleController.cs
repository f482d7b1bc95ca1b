/*
 * Runs the reshuffle animation: a bag opens, draws the reshufflable jewels in, shakes, and sends
 * them out to new random cells. Update drives a state machine that only runs once enableReshuffle
 * has been called. The path is PlayReshuffle from wait, then scaleUp and open, which steps the bag
 * frames up. At the top frame closeBag assigns targets and the jewels start moving. The close
 * state waits until every jewel is in the bag and steps the frames down, then shake plays, the bag
 * opens again with _bEnd set, and scaleDown waits for the jewels to leave before it returns to
 * wait. _iMap records which target cells are taken, and init must run before any of this.
 */
using System;
using System.Collections;
using UnityEngine;

public class ReshuffleController : MonoBehaviour
{
    public GameObject _goBag;
    public GameObject _goTarget;
    public GameObject _goMessage;

    private bool _bEnable;
    private bool _bEnd;
    private bool _bAllisInBag;
    private bool _bAllisOutBag;
    private Color _cDefaultColor;
    /// <summary>
    /// Index into _confGame._iGameObjBagSequence; the value found there becomes the frame number in
    /// the sprite name.
    /// </summary>
    private int _iActualBagFrame;
    /// <summary>
    /// Indexed [col, row]. 1 marks a cell that already has a jewel assigned or holds a special
    /// object that stays put.
    /// </summary>
    private int[,] _iMap;
    private State _eActualState;
    private Game _game;
    private GameConfig _confGame;
    private LevelConfig _conflevel;
    private tk2dSprite _tk2dSpriteBag;
    private tk2dSprite _tk2dSpriteMessage;
    private Animation _animation;

    private void Start()
    {
    }

    private void Update()
    {
        if (!_bEnable)
        {
            return;
        }
        switch (_eActualState)
        {
            case State.scaleUp:
                if (_animation.isPlaying)
                {
                    return;
                }
                // Once the scale-up clip ends, the bag frames start stepping open one per frame.
                _eActualState = State.open;
                return;
            case State.scaleDown:
                // _bAllisOutBag latches, so the full board scan stops after the first time it
                // passes.
                if (!_bAllisOutBag)
                {
                    if (!isAllJewelOutBag())
                    {
                        return;
                    }
                    _bAllisOutBag = true;
                }
                if (!_animation.isPlaying)
                {
                    // Back in wait, PlayReshuffle will accept the next call. The game's autohint
                    // is reset and it is told to check for combos on the new layout.
                    _animation.Play("bagScaleDown");
                    _eActualState = State.wait;
                    _game.resetAutohint();
                    _game._bCheckForCombo = true;
                }
                return;
            case State.shake:
                if (_animation.isPlaying)
                {
                    return;
                }
                // The bag reopens from its first frame. _bEnd tells updateOpenBag that this is the
                // second opening, so it ends the reshuffle rather than closing again.
                _iActualBagFrame = _confGame._iStartValue;
                _eActualState = State.open;
                _bEnd = true;
                return;
            case State.open:
                updateOpenBag();
                return;
            case State.close:
                updateCloseBag();
                return;
            default:
                return;
        }
    }

    public void init(Game game)
    {
        _eActualState = State.wait;
        _game = game;
        _confGame = _game.getGameProp();
        _conflevel = _game.getLevelProp();
        _tk2dSpriteBag = _goBag.GetComponent<tk2dSprite>();
        _animation = GetComponentInChildren<Animation>();
        // Sized from the level's column and row totals; PlayReshuffle allocates a new one each run
        // so old claims are gone.
        _iMap = new int[_conflevel._iTOTAL_COLS, _conflevel._iTOTAL_ROWS];
    }

    public void enableReshuffle()
    {
        if (_bEnable)
        {
            return;
        }
        _bEnable = true;
    }

    public void PlayReshuffle()
    {
        // Calls made while a reshuffle is running are ignored.
        if (_eActualState != State.wait)
        {
            return;
        }
        // Shows bag frame "mestek/0" before the open animation runs.
        setSprite(0);
        _game._bReshuffleIsEnd = false;
        _bEnd = false;
        _bAllisInBag = false;
        _bAllisOutBag = false;
        _iMap = new int[_conflevel._iTOTAL_COLS, _conflevel._iTOTAL_ROWS];
        openBag();
    }

    private void playMessage()
    {
        Hashtable args = new Hashtable();
        args.Add("from", -180f);
        args.Add("to", 0f);
        args.Add("time", 0.9f);
        args.Add("easetype", iTween.EaseType.spring);
        args.Add("looptype", iTween.LoopType.none);
        args.Add("onupdate", "OnUpdateRotation");
        iTween.ValueTo(_goMessage, args);

        args = new Hashtable();
        args.Add("amount", new Vector3(0f, 7f, 0f));
        args.Add("delay", 0.6f);
        args.Add("time", 1f);
        args.Add("easetype", iTween.EaseType.easeOutSine);
        args.Add("looptype", iTween.LoopType.none);
        iTween.MoveBy(_goMessage, args);

        args = new Hashtable();
        args.Add("from", new Color(1f, 1f, 1f, 1f));
        args.Add("to", new Color(1f, 1f, 1f, 0f));
        args.Add("delay", 0.6f);
        args.Add("time", 0.4f);
        args.Add("easetype", iTween.EaseType.easeOutSine);
        args.Add("looptype", iTween.LoopType.none);
        args.Add("onupdate", "OnUpdateAlpha");
        iTween.ValueTo(_goMessage, args);
    }

    private void OnUpdateRotation(float updatedValue)
    {
        _goMessage.transform.eulerAngles = new Vector3(0f, 0f, updatedValue);
    }

    private void OnUpdateAlpha(Color updatedColor)
    {
        _tk2dSpriteMessage.color = updatedColor;
    }

    private void openBag()
    {
        _iActualBagFrame = _confGame._iStartValue;
        _animation.Play("bagScaleUp");
        _eActualState = State.scaleUp;
    }

    private void closeBag()
    {
        _eActualState = State.close;
        // Starts the closing sequence from the top index, the same bound updateOpenBag stops at.
        _iActualBagFrame = _confGame._iGameObjBagSequence.Length - _confGame._iDefIntVal;
        prepareNewPositions();
    }

    private void updateOpenBag()
    {
        // Steps up one frame per Update until the top index, Length - _iDefIntVal, is reached. On
        // the first opening it then closes; after the shake it ends the reshuffle.
        if (_iActualBagFrame < _confGame._iGameObjBagSequence.Length - _confGame._iDefIntVal)
        {
            _iActualBagFrame++;
        }
        else
        {
            if (_bEnd)
            {
                // Returns before setSprite, so the bag keeps its top frame during scale-down.
                _game._bReshuffleIsEnd = true;
                _eActualState = State.scaleDown;
                return;
            }
            closeBag();
        }
        setSprite(_confGame._iGameObjBagSequence[_iActualBagFrame]);
    }

    private void updateCloseBag()
    {
        // Frames do not count down until every reshufflable jewel reports that it is in the bag;
        // the flag latches after that.
        if (!_bAllisInBag)
        {
            if (!isAllJewelOnBag())
            {
                return;
            }
            _bAllisInBag = true;
        }
        if (_iActualBagFrame > 0)
        {
            _iActualBagFrame--;
        }
        else
        {
            // Reached when the index is 0; frame 0 is still drawn below in this same call.
            _animation.Play("bagShake");
            _eActualState = State.shake;
        }
        setSprite(_confGame._iGameObjBagSequence[_iActualBagFrame]);
    }

    private void setSprite(int _iFrame)
    {
        _tk2dSpriteBag.SetSprite("mestek/" + _iFrame);
    }

    private void prepareNewPositions()
    {
        // Looks only at playable, reshufflable cells. A special object keeps its own cell and
        // claims it; every other cell gets a random target.
        for (int col = _confGame._iStartValue; col < _conflevel._iTOTAL_COLS; col++)
        {
            for (int row = _confGame._iStartValue; row < _conflevel._iTOTAL_ROWS; row++)
            {
                if (!_game.isPossibleGamePosition(col, row))
                {
                    continue;
                }
                if (!_game.isPossibleToReshuffle(col, row))
                {
                    continue;
                }
                if (_game.isSpecialObjectToReshuffle(col, row))
                {
                    _iMap[col, row] = 1;
                }
                else
                {
                    setNewPosition(col, row);
                }
            }
        }
    }

    private void setNewPosition(int _iIdx, int _iIdy)
    {
        // Random.Range with ints excludes the upper bound, so the indices stay inside _iMap.
        int col = UnityEngine.Random.Range(_confGame._iStartValue, _conflevel._iTOTAL_COLS);
        int row = UnityEngine.Random.Range(_confGame._iStartValue, _conflevel._iTOTAL_ROWS);
        // Draws again until the cell is unclaimed, reshufflable and not special. It finishes only
        // while such a cell is left, and each jewel claims one more.
        while (_iMap[col, row] == 1 || !_game.isPossibleToReshuffle(col, row) || _game.isSpecialObjectToReshuffle(col, row))
        {
            col = UnityEngine.Random.Range(_confGame._iStartValue, _conflevel._iTOTAL_COLS);
            row = UnityEngine.Random.Range(_confGame._iStartValue, _conflevel._iTOTAL_ROWS);
        }
        _iMap[col, row] = 1;
        // The target is claimed even if no jewel moves. The jewel moves only when both the source
        // cell and the target cell hold a jewel.
        if (_game.getAllJewels()[_iIdx, _iIdy] != null && _game.getAllJewels()[col, row] != null)
        {
            // Each jewel travels from the bag's _goTarget position to the target cell's position.
            _game.getAllJewels()[_iIdx, _iIdy].reshuffleProperty(_goTarget.transform.position, _game.getTargetPosition(col, row));
            _game.getAllJewels()[_iIdx, _iIdy].startReshuffle(col, row);
        }
    }

    private bool isAllJewelOnBag()
    {
        for (int col = _confGame._iStartValue; col < _conflevel._iTOTAL_COLS; col++)
        {
            for (int row = _confGame._iStartValue; row < _conflevel._iTOTAL_ROWS; row++)
            {
                if (!_game.isPossibleGamePosition(col, row))
                {
                    continue;
                }
                if (!_game.isPossibleToReshuffle(col, row))
                {
                    continue;
                }
                if (_game.isSpecialObjectToReshuffle(col, row))
                {
                    continue;
                }
                // Uses the same filter as prepareNewPositions and indexes the jewel with no null
                // check. If no cell passes the filter, it returns true.
                if (!_game.getAllJewels()[col, row].isJewelOnBag())
                {
                    return false;
                }
            }
        }
        return true;
    }

    private bool isAllJewelOutBag()
    {
        for (int col = _confGame._iStartValue; col < _conflevel._iTOTAL_COLS; col++)
        {
            for (int row = _confGame._iStartValue; row < _conflevel._iTOTAL_ROWS; row++)
            {
                if (!_game.isPossibleGamePosition(col, row))
                {
                    continue;
                }
                if (!_game.isPossibleToReshuffle(col, row))
                {
                    continue;
                }
                if (_game.isSpecialObjectToReshuffle(col, row))
                {
                    continue;
                }
                // Mirrors isAllJewelOnBag: true only when no filtered jewel is still in the bag.
                if (_game.getAllJewels()[col, row].isJewelOnBag())
                {
                    return false;
                }
            }
        }
        return true;
    }

    public bool isProgress()
    {
        // Any state except wait counts as running.
        return _eActualState != State.wait;
    }

    private enum State
    {
        wait = 0,
        open = 1,
        close = 2,
        shake = 3,
        scaleUp = 4,
        scaleDown = 5
    }
}
