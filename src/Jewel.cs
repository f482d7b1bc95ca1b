/*
 * Drives one tile on a match board: its sprite, bonus type, sounds and every movement it makes
 * (swap, fall, respawn, reshuffle arc, rise, downfall collection). createJewel must run before
 * anything else, because it stores the Game controller and config that almost every other method
 * reads, and runs init once. Each frame, Update runs the bonus animation, tries to fall into an
 * empty slot below, and then advances the current JewelState's interpolation. Every movement start
 * increments the controller's _iTotalMovingJewels and every arrival decrements it, so the
 * controller can tell when the board is at rest. A destroyed jewel stays disabled with _bRespawn
 * set until respawnJewel finds it a new slot and flies it in from above the board.
 */
using UnityEngine;

public class Jewel : MonoBehaviour
{
    /// <summary>
    /// Set again after each move so the touchdown animation plays only once on the first frame the
    /// jewel rests in the wait state.
    /// </summary>
    private bool _bPlay = true;
    public bool _bFall;
    public bool _bEnable;
    private bool _bWasIncrement;
    private bool _bGlowAnim;
    public bool _bIsProtected;
    public bool _bRespawn;
    /// <summary>
    /// True while this jewel's own fall is being interpolated; the fall state moves the jewel only
    /// while this is set.
    /// </summary>
    public bool _bLocalFallChecker;
    /// <summary>
    /// Ensures a jewel adds itself to the controller's side-check count at most once until reset.
    /// </summary>
    private bool _bLocalSideChecker;
    private bool _bIsInited { set; get; }
    private bool _bFallDown;
    private bool _bMoreSpeed;
    /// <summary>
    /// Set by startSwap when a swap is being undone, so only the return leg plays the touchdown
    /// clip.
    /// </summary>
    private bool _bPlayAnimationAfterSwipe;
    /// <summary>
    /// Picks which side the reshuffle and downfall arcs bend toward; chosen at random per movement.
    /// </summary>
    private bool _bLeft;
    public bool _bReadyToDownfallGain;

    public int _iX;
    public int _iNewX;
    public int _iY;
    public int _iNewY;
    public int _iType;
    public int _iBonus;
    /// <summary>
    /// Score multiplier managed by the controller; cleared on create and destroy.
    /// </summary>
    private int _iScoreMultiplicator;
    /// <summary>
    /// Index into the active bomb sequence array, not a sprite frame number itself.
    /// </summary>
    public int _iActualAnimationFrame;
    public int _iExtra { set; get; }

    private float _fStartTime { set; get; }
    private float _fJourneyLength { set; get; }
    /// <summary>
    /// Seconds for the arc movements (reshuffle and downfall); startReshuffle and
    /// startDownfallRecevive replace this default.
    /// </summary>
    private float _fJourneyTime = 0.6f;
    public float _fSpeed;

    public Jewel.JewelState _eActualState;
    public Vector3 _v3LocalPosition { get; set; }
    public Vector3 _v3Position { get; set; }
    public Vector3 _v3LocalScale { get; set; }
    public Vector3 _v3RiseUpVector { get; set; }

    public AnimInfo _animations;
    public JewelSounds _sounds;
    public GameObject _goJewel;
    public GameObject _goGlow;
    private tk2dSprite _sprJewel;
    private tk2dSprite _sprGlowJewel;
    public Animation _animation;
    private AudioSource _audioSource;
    private MeshRenderer _renderer;
    private MeshRenderer _rendererGlow;
    private BoxCollider _collider;
    private TrailRenderer _trailRenderer;
    private Game _gameController;
    private GameConfig _confGame;

    private Vector3 _v3PositionActivate { set; get; }
    private Vector3 _v3PositionStart { set; get; }
    private Vector3 _v3PositionEnd { set; get; }
    private Vector3 _v3PosCenter { set; get; }
    /// <summary>
    /// Offset applied to the arc center in updateReshuffleJewel and updateReceiveDownfallJewel,
    /// added or subtracted according to _bLeft.
    /// </summary>
    private Vector3 _v3Increase { set; get; }
    private Vector3 _v3RiseCenter { set; get; }
    private Vector3 _v3SelCenter { set; get; }
    /// <summary>
    /// Final board position for a reshuffle, held while the jewel waits in the bag and used only
    /// when it flies back.
    /// </summary>
    private Vector3 _v3ReshuffleTarget { set; get; }

    private Color _spectrumAlpha;

    //####################################################################

    void Start()
    {
    }

    /// <summary>
    /// One-time component setup; it adds its own AudioSource before looking it up, so calling it
    /// twice would add a second source. setEnable needs _collider and _renderer, so it must come
    /// after those lookups.
    /// </summary>
    private void init()
    {
        gameObject.AddComponent<AudioSource>();
        _animation = GetComponent<Animation>();
        _audioSource = GetComponent<AudioSource>();
        _audioSource.playOnAwake = false;
        _audioSource.volume = 0.19f;
        _collider = GetComponent<BoxCollider>();
        _sprJewel = _goJewel.GetComponent<tk2dSprite>();
        _sprGlowJewel = _goGlow.GetComponent<tk2dSprite>();
        _renderer = _goJewel.GetComponent<MeshRenderer>();
        _rendererGlow = _goGlow.GetComponent<MeshRenderer>();
        _rendererGlow.enabled = false;
        setEnable(false);
        _bIsInited = true;
    }

    /// <summary>
    /// Required before activateJewel or Update, since both read _confGame and _gameController. The
    /// _bIsInited guard lets a pooled jewel be created again without repeating component setup.
    /// </summary>
    public void createJewel(Game _controller, GameConfig _configGame)
    {
        _confGame = _configGame;
        _fSpeed = _configGame._fSpeed;

        if (!_bIsInited)
        {
            init();
        }

        _gameController = _controller;
        setEnable(false);
        _iScoreMultiplicator = 0;
    }

    /// <summary>
    /// Places the jewel at board cell (_ix, _iy), shows the plain sprite for its type and makes it
    /// visible and clickable.
    /// </summary>
    public void activateJewel(int _ix, int _iy, int _itype, int _ibonus, int _iextras)
    {
        _iX = _ix;
        _iY = _iy;
        _iType = _itype;
        _iBonus = _ibonus;
        _iExtra = _iextras;
        setSprite(_confGame._sGameObjectName, _iType);
        setEnable(true);

        // Bonus 60 replaces the sprite through setDownfallObject with the local flag set, so the
        // bonus already stored here doesn't block it; the controller is then told to stop adding
        // more of them.
        if (_iBonus == 60)
        {
            setDownfallObject(60, true);
            _gameController.setEnableDownfall(false);
        }
    }

    /// <summary>
    /// Returns every per-move flag to its starting value and puts the state back to activate, which
    /// isPossibleStateToRise accepts.
    /// </summary>
    public void reset()
    {
        _eActualState = Jewel.JewelState.activate;
        _bWasIncrement = false;
        _bGlowAnim = false;
        _bIsProtected = false;
        _bRespawn = false;
        _bLocalFallChecker = false;
        _bLocalSideChecker = false;
        _bFallDown = false;
        _bMoreSpeed = false;
        _bPlayAnimationAfterSwipe = false;
        _bLeft = false;
        _bPlay = true;
        _bReadyToDownfallGain = false;
        _iActualAnimationFrame = 0;
    }

    /// <summary>
    /// Called each frame for a destroyed jewel; it tries to claim a slot only while the controller
    /// reports explosions in progress, and starts the fly-in only when one of the prepare methods
    /// found a slot.
    /// </summary>
    public void respawnJewel()
    {
        if (!_gameController.isExplosionsInProgress())
        {
            return;
        }

        if (_gameController.enableWrap())
        {
            if (prepareNewPositionWithWrap())
            {
                startRespawn();
            }
        }
        else
        {
            if (prepareNewPositionWithoutWrap())
            {
                startRespawn();
            }
        }
    }

    //####################################################################

    void Update()
    {
        // Disabled jewels sleep unless waiting to respawn, and nothing moves while the controller
        // runs its own animation.
        if (!isEnable() && !_bRespawn){return;}
        if (_gameController.isAnimated()){return;}

        updateBehaviour();
        // Protection is cleared after this frame's behaviour, so a jewel protected this frame
        // still survives that frame's checks.
        disableProtection();

        if (!isEnable() && _bRespawn)
        {
            respawnJewel();
        }
    }

    private void updateBehaviour()
    {
        updateJewelBonusAnimation();
        updateJewelBehaviour();
        // Each movement state advances one step per frame; wait and activate do nothing here.
        switch (_eActualState)
        {
            case Jewel.JewelState.reshuffle_wait_in_bag:

                // Jewels parked in the bag stay put until the controller flags the reshuffle as
                // finished, then all fly back to their new cells.
                if (!_gameController._bReshuffleIsEnd)
                {
                    return;
                }

                _eActualState = Jewel.JewelState.reshuffle_go_to_board;
                startReshuffleShowJewel();
                break;
            case Jewel.JewelState.downfallTravel:
                updateReceiveDownfallJewel();
                break;
            case Jewel.JewelState.reshuffle_go_to_bag:
                updateReshuffleJewel();
                break;
            case Jewel.JewelState.escaperRise:
                updateRiseJewel();
                break;
            case Jewel.JewelState.reshuffle_go_to_board:
                updateReshuffleJewel();
                break;
            case Jewel.JewelState.swap:
                updateSwapJewel();
                break;
            case Jewel.JewelState.respawn:
                updateRespawnJewel();
                break;
            case Jewel.JewelState.fall:
                // A jewel can be in the fall state without moving; updateJewelBehaviour settles it
                // to wait when no further fall is possible.
                if (_bLocalFallChecker)
                {
                    updateFallJewel();
                }
                break;
            case Jewel.JewelState.wait:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Moves at constant speed: fraction = elapsed × _fSpeed / journey length. For example, _fSpeed
    /// 10 and a length of 2 give fraction 0.5 after 0.1 s. Vector3.Lerp clamps the fraction, so the
    /// jewel lands exactly on the end position once it passes the config threshold.
    /// </summary>
    private void updateSwapJewel()
    {
        float fDistCovered = (Time.time - _fStartTime) * _fSpeed;
        float fFracJourney = fDistCovered / _fJourneyLength;
        transform.position = Vector3.Lerp(_v3PositionStart, _v3PositionEnd, fFracJourney);

        if (fFracJourney > _confGame._iDefIntVal)
        {
            _gameController._iTotalMovingJewels--;
            _eActualState = Jewel.JewelState.wait;
            if (_bPlayAnimationAfterSwipe)
            {
                // Flipping clears the flag so the touchdown clip isn't replayed by a later swap.
                _bPlayAnimationAfterSwipe = !_bPlayAnimationAfterSwipe;
                playAnimation(_animations._Touchdown);
            }
        }
    }

    /// <summary>
    /// Same constant-speed interpolation as a swap, used for an escaper trading places upward; the
    /// touchdown clip always plays on arrival.
    /// </summary>
    private void updateRiseJewel()
    {
        float fDistCovered = (Time.time - _fStartTime) * _fSpeed;
        float fFracJourney = fDistCovered / _fJourneyLength;
        transform.position = Vector3.Lerp(_v3PositionStart, _v3PositionEnd, fFracJourney);

        if (fFracJourney > _confGame._iDefIntVal)
        {
            _gameController._iTotalMovingJewels--;
            _eActualState = Jewel.JewelState.wait;
            playAnimation(_animations._Touchdown);
        }
    }

    /// <summary>
    /// A straight fall runs at 1.25 × _fSpeed, while a diagonal side fall (_bMoreSpeed) runs at 0.8
    /// × _fSpeed. With _fSpeed 8 that is 10 against 6.4 units per second.
    /// </summary>
    private void updateFallJewel()
    {
        float fDistCovered;

        if (!_bMoreSpeed)
        {
            fDistCovered = (Time.time - _fStartTime) * (_fSpeed + (_fSpeed / 4));
        }
        else
        {
            fDistCovered = (Time.time - _fStartTime) * (_fSpeed - (_fSpeed / 5));
        }
        
        float fFracJourney = fDistCovered / _fJourneyLength;
        transform.position = Vector3.Lerp(_v3PositionStart, _v3PositionEnd, fFracJourney);

        if (fFracJourney > _confGame._iDefIntVal)
        {
            _gameController._iTotalMovingJewels--;
            _bLocalFallChecker = false;
            if (_bMoreSpeed) { _bMoreSpeed = false; }
            // Called straight away on landing so a jewel that can keep falling starts its next leg
            // this frame instead of stopping in wait.
            fallDownIsEnable();
        }
    }

    private void updateRespawnJewel()
    {
        // Speed is _fSpeed plus half its integer part: _fSpeed 9.7 gives 9.7 + (9 >> 1) = 13.7.
        float fDistCovered = (Time.time - _fStartTime) * (_fSpeed + ((int)_fSpeed >> 1));
        float fFracJourney = fDistCovered / _fJourneyLength;
        transform.position = Vector3.Lerp(_v3PositionStart, _v3PositionEnd, fFracJourney);
        if (fFracJourney > _confGame._iDefIntVal)
        {
            // Clearing _bRespawn lets updateJewelBehaviour treat the jewel as a normal resting
            // tile again.
            _bRespawn = false;
            _gameController._iTotalMovingJewels--;
            _eActualState = Jewel.JewelState.wait;
        }
    }

    /// <summary>
    /// Moves along a curve instead of a line: start and end are made relative to a center point
    /// (their sum, shifted by _v3Increase), slerped, then shifted back. Progress is elapsed time
    /// over _fJourneyTime, so every arc takes the same time whatever its length. Slerp clamps
    /// progress, so the jewel settles at the end once progress passes 1.
    /// </summary>
    private void updateReshuffleJewel()
    {
        float fDistCovered = (Time.time - _fStartTime) / _fJourneyTime;
        _v3PosCenter = _v3PositionStart + _v3PositionEnd;
        if (_bLeft)
        {
            _v3PosCenter += _v3Increase;
        }
        else
        {
            _v3PosCenter -= _v3Increase;
        }

        _v3RiseCenter = _v3PositionStart - _v3PosCenter;
        _v3SelCenter = _v3PositionEnd - _v3PosCenter;
        transform.position = Vector3.Slerp(_v3RiseCenter, _v3SelCenter, fDistCovered);
        transform.position += _v3PosCenter;

        if (fDistCovered > 1f)
        {
            if (_eActualState == Jewel.JewelState.reshuffle_go_to_bag)
            {
                _eActualState = Jewel.JewelState.reshuffle_wait_in_bag;
                playAnimation(_animations._Hide);
            }
            else
            {
                // Two decrements balance the two increments made by startReshuffle and
                // startReshuffleShowJewel for the bag and board legs.
                _gameController._iTotalMovingJewels--;
                _gameController._iTotalMovingJewels--;
                _eActualState = Jewel.JewelState.wait;
                playAnimation(_animations._Touchdown);
            }
        }
    }

    /// <summary>
    /// Uses the same arc as a reshuffle; on arrival the jewel is collected rather than placed.
    /// </summary>
    private void updateReceiveDownfallJewel()
    {
        float fDistCovered = (Time.time - _fStartTime) / _fJourneyTime;
        _v3PosCenter = _v3PositionStart + _v3PositionEnd;
        if (_bLeft)
        {
            _v3PosCenter += _v3Increase;
        }
        else
        {
            _v3PosCenter -= _v3Increase;
        }

        _v3RiseCenter = _v3PositionStart - _v3PosCenter;
        _v3SelCenter = _v3PositionEnd - _v3PosCenter;
        transform.position = Vector3.Slerp(_v3RiseCenter, _v3SelCenter, fDistCovered);
        transform.position += _v3PosCenter;

        if (fDistCovered > 1f)
        {
            playAnimation(_animations._Hide);
            _gameController.intDownfalls();
            _eActualState = Jewel.JewelState.wait;
            _gameController._iTotalMovingJewels--;
            // Bonus and protection are cleared before destroyJewel, which does nothing while the
            // jewel is protected.
            _iBonus = 0;
            _bIsProtected = false;
            destroyJewel();
        }
    }

    /// <summary>
    /// Per-frame sprite cycling for bomb bonuses 10, 20 and 40: the frame index advances until it
    /// reaches the sequence length minus _iDefIntVal, then wraps to _iStartValue. The sequence
    /// entry, not the index, selects the sprite.
    /// </summary>
    private void updateJewelBonusAnimation()
    {
        if (!isEnable()){return;}

        if (_bGlowAnim) { updateGlow(); }
        updateEcaperCreateAnim();

        if (_iBonus == 10)
        {
            if (_iActualAnimationFrame < _confGame._iGameObjClassicSequence.Length - _confGame._iDefIntVal) { _iActualAnimationFrame++; }
            else { _iActualAnimationFrame = _confGame._iStartValue; }
            setBombSprite(_confGame._sGameObjectClassicBomb, _iType, _confGame._iGameObjClassicSequence[_iActualAnimationFrame]);
        }
        else if (_iBonus == 20)
        {
            if (_iActualAnimationFrame < _confGame._iGameObjCrossSequence.Length - _confGame._iDefIntVal) { _iActualAnimationFrame++; }
            else { _iActualAnimationFrame = _confGame._iStartValue; }
            setBombSprite(_confGame._sGameObjectCrossBomb, _iType, _confGame._iGameObjCrossSequence[_iActualAnimationFrame]);
        }
        else if (_iBonus == 40)
        {
            if (_iActualAnimationFrame < _confGame._iGameObjSpectrumSequence.Length - _confGame._iDefIntVal) { _iActualAnimationFrame++; }
            else { _iActualAnimationFrame = _confGame._iStartValue; }
            setSpectrumSprite(_confGame._sGameObjectSpectrumcBomb, _confGame._iGameObjSpectrumSequence[_iActualAnimationFrame]);
        }
    }

    /// <summary>
    /// Runs only when the controller allows falling, and not while this jewel is already falling or
    /// respawning. A jewel that can fall starts falling and returns; one that can't and was in fall
    /// is settled to wait with a touchdown.
    /// </summary>
    private void updateJewelBehaviour()
    {
        if (!_gameController.enableFall()) { return; }
        if (_bLocalFallChecker) { return; }
        if (_bRespawn) { return; }

        if (_eActualState == Jewel.JewelState.wait && _bPlay)
        {
            _bPlay = false;
            playAnimation(_animations._Touchdown);
        }

        // fallDownIsEnable starts a fall when it returns true, so it is an action as well as a
        // test.
        if (fallDownIsEnable()){return;}
        
        if (_eActualState == Jewel.JewelState.fall)
        {
            _eActualState = JewelState.wait;
            playAnimation(_animations._Touchdown);
        }
        
        if (_eActualState == Jewel.JewelState.respawn)
        {
            playAnimation(_animations._Touchdown);
        }
    }

    /// <summary>
    /// Scans downward from the cell below, toward _iStartValue, for a disabled jewel slot to fall
    /// into. With wrap on, the scan stops at the first hole, null cell or enabled jewel. With wrap
    /// off, it skips holes and null cells and gives up only at an enabled jewel. For example, at
    /// row 5 with row 4 a non-game cell and row 3 disabled, a jewel without wrap falls to row 3.
    /// When nothing is found and wrap is on, it tries a diagonal fall to the left and then to the
    /// right.
    /// </summary>
    private bool fallDownIsEnable()
    {
        int iX = _iX;
        int iY = _iY - _confGame._iDefIntVal;

        for (int i = iY; i >= _confGame._iStartValue; i--)
        {
            if (!_gameController.isPossiblePosX(iX))
            {
                continue;
            }

            if (!_gameController.isPossiblePosY(i))
            {
                continue;
            }

            if (!_gameController.isPossibleGamePosition(iX,i))
            {
                if (_gameController.enableWrap())
                {
                    break;
                }
            }else
            if (_gameController.getAllJewels()[iX,i] == null)
            {
                if (_gameController.enableWrap())
                {
                    break;
                }
            }
            else
            if (_gameController.getAllJewels()[iX,i].isEnable())
            {
                
                if (_gameController.enableWrap())
                {
                    break;
                }
                return false;
            }
            else
            {
                // The board matrix is updated before the move so other jewels already see the
                // target cell as taken while this one travels there.
                _gameController.changeSwapMatrix(_iX, _iY, iX, i);
                fallProperty(_gameController.getTargetPosition(iX, i));
                startFall();
                _bPlay = true;
                _bFallDown = true;
                return true;
            }
        }

        _bFallDown = false;

        if (!_bLocalSideChecker)
        {
            if (_gameController.enableSideFall())
            {
                // Each jewel that fails a straight fall counts itself once toward the controller's
                // side-check total while side falls are allowed.
                _gameController._iTotalJewelSideCheck++;
                _bLocalSideChecker = true;
            }
        }

        if (_gameController.enableWrap())
        {
            iX = _iX;
            iY = _iY - _confGame._iDefIntVal;
            // Left is tried first, so when both diagonals are free the jewel always slides left.
            if (fallDownSideIsEnable(iX - _confGame._iDefIntVal,iY))
            {
                iX -= _confGame._iDefIntVal;
                _bMoreSpeed = true;
            }else
            if (fallDownSideIsEnable(iX + _confGame._iDefIntVal, iY))
            {
                iX += _confGame._iDefIntVal;
                _bMoreSpeed = true;
            }
            else
            {
                return false;
            }
            
            _gameController.changeSwapMatrix(_iX, _iY, iX, iY);
            fallProperty(_gameController.getTargetPosition(iX, iY));
            startFall();
            return true;
        }

        return false;
    }

    /// <summary>
    /// A diagonal target qualifies only if it is a valid, non-null, disabled game cell with nothing
    /// stored directly above it, and the same column at this jewel's own row (_iY) holds no enabled
    /// jewel.
    /// </summary>
    bool fallDownSideIsEnable(int _ix, int _iy)
    {
        if (!_gameController.isPossiblePosX(_ix))
        {
            return false;
        }

        if (!_gameController.isPossiblePosY(_iy))
        {
            return false;
        }

        if (!_gameController.isPossibleGamePosition(_ix, _iy))
        {
            return false;
        }

        if (_gameController.getAllJewels()[_ix, _iy] == null)
        {
            return false;
        }

        if (_gameController.getAllJewels()[_ix, _iy].isEnable())
        {
            return false;
        }

        if (_gameController.isPossiblePosY(_iy + 1) && _gameController.getAllJewels()[_ix, _iy + 1] != null)
        {
            return false;
        }

        if (_gameController.isPossiblePosX(_ix) && _gameController.getAllJewels()[_ix, _iY] != null &&
            _gameController.getAllJewels()[_ix, _iY].isEnable())
        {
            return false;
        }
        
        return true;
    }

    /// <summary>
    /// Only escapers (bonus 50) rise; they try the cell above, then above-right, then above-left,
    /// and take the first that succeeds.
    /// </summary>
    public bool swapEscaperUp()
    {
        if (_iBonus != 50)
        {
            return false;
        }

        int iX = _iX;
        int iY = _iY + 1;

        if (checkEscaperUp(iX, iY))
        {
            return true;
        }

        if (checkEscaperUp(iX + 1, iY))
        {
            return true;
        }

        if (checkEscaperUp(iX - 1, iY))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Swaps the escaper with an enabled, non-escaper jewel at the target when no happy moment is
    /// running. Both end positions are taken from the coordinates as they are before
    /// changeSwapMatrix runs.
    /// </summary>
    bool checkEscaperUp(int _iTmpX, int _iTmpY)
    {
        if (!_gameController.isEnableHappyMoment() && _gameController.isPossiblePosX(_iTmpX) && _gameController.isPossiblePosY(_iTmpY) && _gameController.isPossibleGamePosition(_iTmpX, _iTmpY) && 
            _gameController.getAllJewels()[_iTmpX, _iTmpY] != null && _gameController.getAllJewels()[_iTmpX, _iTmpY].isEnable() &&
            _gameController.getAllJewels()[_iTmpX, _iTmpY]._iBonus != 50)
        {
            riseProperty(_gameController.getTargetPosition(_iTmpX, _iTmpY));
            _gameController.getAllJewels()[_iTmpX, _iTmpY].riseProperty(_gameController.getTargetPosition(_iX, _iY));

            startRise();
            _gameController.getAllJewels()[_iTmpX, _iTmpY].startRise();

            _gameController.changeSwapMatrix(_iX, _iY, _iTmpX, _iTmpY);
            return true;
        }

        // A target column on the board whose row is at or beyond the row count means the escaper
        // has reached the top, which ends the game outside a happy moment.
        if (!_gameController.isEnableHappyMoment() && _gameController.isPossiblePosX(_iTmpX) && !_gameController.isPossiblePosY(_iTmpY)   && _iTmpY >= _gameController.getLevelProp()._iTOTAL_ROWS)
        {
            _gameController.callGameOver();
        }

        return false;
    }

    public bool isPossibleStateToRise()
    {
        if (_eActualState == JewelState.wait){return true;}
        if (_eActualState == JewelState.activate){return true;}

        return false;
    }

    /// <summary>
    /// The guard stops a second call from counting the jewel twice. The prepare methods store the
    /// board cell in _v3PositionStart, so it becomes the end point and the jewel flies in from the
    /// activate position above. It also removes the jewel from the waiting-to-respawn count that
    /// destroyJewel added it to.
    /// </summary>
    void startRespawn()
    {
        if (_eActualState == JewelState.respawn)
        {
            return;
        }

        playAnimation(_animations._Create);
        _gameController._iTotalMovingJewels++;
        _v3PositionEnd = _v3PositionStart;
        _v3PositionStart = _v3PositionActivate;
        _fJourneyLength = Vector3.Distance(_v3PositionStart, _v3PositionEnd);
        _fStartTime = Time.time;
        _gameController._iTotalJewelWaitingToRespawn--;
        _eActualState = Jewel.JewelState.respawn;
        // A new jewel may complete a match, so the controller is asked to check combos again.
        _gameController.setCheckCombo(true);
        _bPlay = true;
    }

    /// <summary>
    /// Protected jewels ignore destruction. Otherwise the jewel is hidden and its bonus cleared,
    /// and it joins the respawn queue; Update keeps calling respawnJewel until a slot is found.
    /// </summary>
    public void destroyJewel()
    {
        if (_bIsProtected)
        {
            return;
        }

        // Random.Range with ints excludes the upper bound, so any clip in the array can be chosen.
        playAudio(_sounds._destroyJewel[Random.Range(0,_sounds._destroyJewel.Length)]);
        transform.eulerAngles = Vector3.zero;
        stopGlowAnim();
        setEnable(false);
        _iScoreMultiplicator = 0;
        _iBonus = 0;
        _bMoreSpeed = false;
        _bRespawn = true;
        _gameController._iTotalJewelWaitingToRespawn++;
    }

    /// <summary>
    /// First pass: the top row, left to right, for a disabled slot; the new jewel enters from one
    /// row above the board. Second pass: walking each column downward, the scan stops at the first
    /// cell whose upper neighbour is a game position; otherwise it takes a disabled slot under a
    /// non-game cell and enters from two rows above it.
    /// </summary>
    public bool prepareNewPositionWithoutWrap()
    {
        int iY = _gameController.getLevelProp()._iTOTAL_ROWS - 1;

        for (int iX = _confGame._iStartValue; iX < _gameController.getLevelProp()._iTOTAL_COLS; iX++)
        {
            if (_gameController.getAllJewels()[iX, iY] == null) { continue; }
            if (_gameController.getAllJewels()[iX, iY].isEnable()) { continue; }

            if (_gameController.isEnableHappyMoment())
            {
                // During a happy moment with fewer than seven colors, the range's exclusive top is
                // raised by one to allow one extra type: with 5 colors and a start of 0, types 0–4
                // become 0–5.
                if (_gameController.getLevelProp()._iColors < 7)
                {
                    _iType = Random.Range(_confGame._iStartValue, _gameController.getLevelProp()._iColors + 1);
                }
                else
                {
                    _iType = Random.Range(_confGame._iStartValue, _gameController.getLevelProp()._iColors);
                }
            }
            else
            {
                _iType = Random.Range(_confGame._iStartValue, _gameController.getLevelProp()._iColors);
            }

            // The controller decides whether this respawn becomes a downfall object; activateJewel
            // then applies its sprite.
            if (_gameController.isEnableAddDownfall())
            {
                _iBonus = 60;
            }
            else
            {
                _iBonus = 0;
            }

            if (_gameController.getAllJewels()[iX, iY].isEnable()) { continue; }
            // The swap must come before activateJewel, which stores the new coordinates in _iX and
            // _iY.
            _gameController.changeSwapMatrix(_iX, _iY, iX, iY);
            _v3PositionActivate = _gameController.getActivatePosition(iX, _gameController.getLevelProp()._iTOTAL_ROWS);
            _v3PositionStart = _gameController.getTargetPosition(iX, iY);
            activateJewel(iX, iY, _iType, _iBonus, _iExtra);

            return true;
        }

        for (int iX = _confGame._iStartValue; iX < _gameController.getLevelProp()._iTOTAL_COLS; iX++)
        {
            for (int i = _gameController.getLevelProp()._iTOTAL_ROWS - 2; i >= 0; i--)
            {
                if (!_gameController.isPossiblePosY(i + 1))
                {
                    continue;
                }

                if (_gameController.isPossibleGamePosition(iX, i + 1))
                {
                    break;
                }

                if (_gameController.isPossibleGamePosition(iX, i + 1))
                {
                    if (_gameController.getAllJewels()[iX, i + 1] != null &&
                        _gameController.getAllJewels()[iX, i + 1].isEnable())
                    {
                        break;
                    }
                }
                else
                {

                    if (_gameController.getAllJewels()[iX, i] == null)
                    {
                        continue;
                    }

                    if (_gameController.getAllJewels()[iX, i].isEnable())
                    {
                        break;
                    }

                    if (_gameController.isEnableHappyMoment())
                    {
                        if (_gameController.getLevelProp()._iColors < 7)
                        {
                            _iType = Random.Range(_confGame._iStartValue, _gameController.getLevelProp()._iColors + 1);
                        }
                        else
                        {
                            _iType = Random.Range(_confGame._iStartValue, _gameController.getLevelProp()._iColors);
                        }
                    }
                    else
                    {
                        _iType = Random.Range(_confGame._iStartValue, _gameController.getLevelProp()._iColors);
                    }

                    if (_gameController.isEnableAddDownfall())
                    {
                        _iBonus = 60;
                    }
                    else
                    {
                        _iBonus = 0;
                    }

                    if (_gameController.getAllJewels()[iX, i].isEnable()) { continue; }
                    _gameController.changeSwapMatrix(_iX, _iY, iX, i);
                    _v3PositionActivate = _gameController.getActivatePosition(iX, i + 2);
                    _v3PositionStart = _gameController.getTargetPosition(iX, i);
                    activateJewel(iX, i, _iType, _iBonus, _iExtra);

                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// With wrap on, new jewels enter only through the top row; a jewel that finds no free slot
    /// there keeps waiting.
    /// </summary>
    public bool prepareNewPositionWithWrap()
    {
        int iY = _gameController.getLevelProp()._iTOTAL_ROWS - 1;

        for (int iX = _confGame._iStartValue; iX < _gameController.getLevelProp()._iTOTAL_COLS; iX++)
        {
            if (_gameController.getAllJewels()[iX, iY] == null){continue;}
            if (_gameController.getAllJewels()[iX, iY].isEnable()){continue;}

            if (_gameController.isEnableHappyMoment())
            {
                if (_gameController.getLevelProp()._iColors < 7)
                {
                    _iType = Random.Range(_confGame._iStartValue, _gameController.getLevelProp()._iColors + 1);
                }
                else
                {
                    _iType = Random.Range(_confGame._iStartValue, _gameController.getLevelProp()._iColors);
                }
            }
            else
            {
                _iType = Random.Range(_confGame._iStartValue, _gameController.getLevelProp()._iColors);
            }

            if (_gameController.isEnableAddDownfall())
            {
                _iBonus = 60;
            }
            else
            {
                _iBonus = 0;
            }

            if (_gameController.getAllJewels()[iX, iY].isEnable()) {continue;}
            _gameController.changeSwapMatrix(_iX, _iY, iX, iY);
            _v3PositionActivate = _gameController.getActivatePosition(iX, _gameController.getLevelProp()._iTOTAL_ROWS);
            _v3PositionStart = _gameController.getTargetPosition(iX, iY);
            activateJewel(iX, iY, _iType, _iBonus, _iExtra);

            return true;
        }

        return false;
    }

    //####################################################################

    public void setBombByBonus(int _ibonus, bool _bHappy = false)
    {
        if (_ibonus == 10)
        {
            setClassicBomb(10, _bHappy);
            return;
        }

        if (_ibonus == 20)
        {
            setCrossBomb(20, _bHappy);
            return;
        }

        if (_ibonus == 40)
        {
            setSpectrumBomb(40);
        }
    }

    public void setCrossBomb(int _ibonus, bool _bHappy = false)
    {
        // A jewel that already has a bonus keeps it unless this is a happy-moment conversion.
        if (!_bHappy && _iBonus != 0){return;}
        _iBonus = _ibonus;
        _iActualAnimationFrame = 0;
        playAudio(_sounds._createBomb[Random.Range(0, _sounds._createBomb.Length)]);
        setBombSprite(_confGame._sGameObjectCrossBomb, _iType, _iActualAnimationFrame);
        playGlowAnimation();
    }

    public void setClassicBomb(int _ibonus, bool _bHappy = false)
    {
        if (!_bHappy && _iBonus != 0) { return; }
        _iBonus = _ibonus;
        playAudio(_sounds._createBomb[Random.Range(0, _sounds._createBomb.Length)]);
        setBombSprite(_confGame._sGameObjectClassicBomb, _iType, _iActualAnimationFrame);
        playGlowAnimation();
    }

    public void setSpectrumBomb(int _ibonus)
    {
        if (_iBonus != 0) { return; }
        // The type becomes a random value from 100 to 999 and the sprite uses index 0, so the
        // spectrum bomb no longer shows any color type.
        _iType = Random.Range(100, 1000);
        _iBonus = _ibonus;
        playAudio(_sounds._createBomb[Random.Range(0, _sounds._createBomb.Length)]);
        setSprite(_confGame._sGameObjectSpectrumcBomb, 0);
        playGlowAnimation();
    }

    /// <summary>
    /// Starts a two-step escaper conversion. updateEcaperCreateAnim swaps the sprite when the first
    /// clip ends and returns to wait when the second ends.
    /// </summary>
    public void setEscapeObject(int _ibonus)
    {
        if (_iBonus != 0) { return; }
        _eActualState = JewelState.escaperScaleDown;
        playAnimation(_animations._EscapeStep1);
        _iBonus = _ibonus;
    }

    void updateEcaperCreateAnim()
    {
        if (_eActualState == JewelState.escaperScaleDown)
        {
            if (_animation.isPlaying) { return; }
            // Counted as moving during the second clip so the board waits for the conversion to
            // finish.
            _gameController._iTotalMovingJewels++;
            _eActualState = JewelState.escaperScaleUp;
            setSprite(_confGame._sGameObjectEscape, _iType);
            playAnimation(_animations._EscapeStep2);
        }else
        if (_eActualState == JewelState.escaperScaleUp)
        {
            if (_animation.isPlaying) { return; }
            _gameController._iTotalMovingJewels--;
            _eActualState = JewelState.wait;
        }
    }

    /// <summary>
    /// Gives the jewel a random type from 100 to 999 and the downfall sprite. Without the local
    /// flag, a jewel that already has a bonus is left unchanged.
    /// </summary>
    public void setDownfallObject(int _ibonus, bool _bLocalCall = false)
    {
        if (!_bLocalCall && _iBonus != 0) { return; }
        _iType = Random.Range(100,1000);
        _iBonus = _ibonus;
        setSprite(_confGame._sGameObjectDownfall, 7);
    }

    /// <summary>
    /// Call after swapProperty, which sets the path this starts timing.
    /// </summary>
    public void startSwap(bool _bSwapBack = false)
    {
        _bPlayAnimationAfterSwipe = _bSwapBack;
        _gameController._iTotalMovingJewels++;
        _fStartTime = Time.time;
        _eActualState = Jewel.JewelState.swap;
    }

    public void swapProperty(Vector3 _v3EndPos)
    {
        _v3PositionStart = transform.position;
        _v3PositionEnd = _v3EndPos;
        _fJourneyLength = Vector3.Distance(_v3PositionStart, _v3PositionEnd);
    }

    public void startRise()
    {
        // Counted only when not already rising, so restarting a rise mid-move doesn't raise the
        // moving total twice.
        if (_eActualState != JewelState.escaperRise) { _gameController._iTotalMovingJewels++; }
        _fStartTime = Time.time;
        _eActualState = Jewel.JewelState.escaperRise;
    }

    public void riseProperty(Vector3 _v3EndPos)
    {
        _v3PositionStart = transform.position;
        _v3PositionEnd = _v3EndPos;
        _v3RiseUpVector = _v3EndPos;
        _fJourneyLength = Vector3.Distance(_v3PositionStart, _v3PositionEnd);
    }

    void startFall()
    {
        _bLocalFallChecker = true;
        _gameController._iTotalMovingJewels++;
        _fStartTime = Time.time;
        _eActualState = Jewel.JewelState.fall;
        playAnimation(_animations._Fall);
    }

    void fallProperty(Vector3 _v3EndPos)
    {
        _v3PositionStart = transform.position;
        _v3PositionEnd = _v3EndPos;
        _fJourneyLength = Vector3.Distance(_v3PositionStart, _v3PositionEnd);
    }

    /// <summary>
    /// Sends an enabled jewel into the bag on an arc lasting 0.4 to 0.7 s; reshuffleProperty must
    /// already have set the bag and final positions. Its new cell is applied later, when it leaves
    /// the bag.
    /// </summary>
    public void startReshuffle(int _iX_, int _iY_)
    {
        if (!isEnable()) { return; }
        // An even draw from 0–99 bends the arc one way, an odd draw the other, about half and
        // half.
        _bLeft = Random.Range(0, 100) % 2 == 0;
        _fStartTime = Time.time;
        _iNewX = _iX_;
        _iNewY = _iY_;
        _fJourneyTime = Random.Range(0.4f, 0.7f);
        _eActualState = JewelState.reshuffle_go_to_bag;
        _gameController._iTotalMovingJewels++;
    }

    /// <summary>
    /// The return leg starts from wherever the bag leg ended and moves the jewel's matrix entry to
    /// the new cell stored by startReshuffle.
    /// </summary>
    void startReshuffleShowJewel()
    {
        _bLeft = Random.Range(0, 100) % 2 == 0;
        _fStartTime = Time.time;
        _gameController._iTotalMovingJewels++;
        _v3PositionStart = transform.position;
        _v3PositionEnd = _v3ReshuffleTarget;
        _gameController.changeSwapMatrix(_iX, _iY, _iNewX, _iNewY);
        playAnimation(_animations._Create);
    }

    public void reshuffleProperty(Vector3 _v3BagPos, Vector3 _v3EndPos)
    {
        _v3PositionStart = transform.position;
        _v3PositionEnd = _v3BagPos;
        _v3ReshuffleTarget = _v3EndPos;
    }

    /// <summary>
    /// Guarded so a repeated call doesn't add to the moving count again. The bonus is cleared here
    /// so the jewel stops cycling bomb frames during the trip.
    /// </summary>
    public void startDownfallRecevive()
    {
        if (_eActualState == JewelState.downfallTravel) { return; }
        _bLeft = Random.Range(0, 100) % 2 == 0;
        _iBonus = 0;
        _fStartTime = Time.time;
        _fJourneyTime = 0.4f;
        _gameController._iTotalMovingJewels++;
        _eActualState = Jewel.JewelState.downfallTravel;
    }

    public void downfallReceiveProperty(Vector3 _v3EndPos)
    {
        // Keeps the current x and y but starts the trip at a fixed z of -2.5.
        _v3PositionStart = new Vector3(transform.position.x, transform.position.y, -2.5f);
        _v3PositionEnd = _v3EndPos;
    }

    /// <summary>
    /// Visibility, collision and the logical enabled flag always change together; a disabled jewel
    /// is an empty slot in the board matrix.
    /// </summary>
    public void setEnable(bool _enable)
    {
        _collider.enabled = _enable;
        _renderer.enabled = _enable;
        _bEnable = _enable;
    }

    public bool isEnable()
    {
        return _bEnable;
    }

    public void setProtected(bool _bProtected)
    {
        _bIsProtected = _bProtected;
    }

    public bool isProtected()
    {
        return _bIsProtected;
    }

    public void incMultiplicator(int _iValue)
    {
        _iScoreMultiplicator += _iValue;
    }

    public void setMultiplicator(int _iValue)
    {
        _iScoreMultiplicator = _iValue;
    }

    public int getMultiplicator()
    {
        return _iScoreMultiplicator;
    }

    public void resetMultiplicator()
    {
        _iScoreMultiplicator = _confGame._iStartValue;
    }

    /// <summary>
    /// Setting _bDeduct ends one counted movement. Any rotate-scale clip is stopped and its
    /// rotation cleared, so a new clip doesn't start from a tilted pose.
    /// </summary>
    public void playAnimation(AnimationClip _clip, bool _bDeduct = false)
    {
        if (_bDeduct) { _gameController._iTotalMovingJewels--; }
        if (_animation.IsPlaying("jewelRotateScaleDown") || _animation.IsPlaying("jewelRotateScaleUp"))
        {
            _animation.Stop();
            transform.eulerAngles = Vector3.zero;
        }
        _animation.clip = _clip;
        _animation.Play();
    }
    
    /// <summary>
    /// Starts the glow at zero scale and no rotation; updateGlow grows and spins it every frame.
    /// </summary>
    private void playGlowAnimation()
    {
        _bGlowAnim = true;
        _sprGlowJewel.transform.eulerAngles = Vector3.zero;
        _sprGlowJewel.transform.localScale = new Vector3(0f, 0f, 1f);
        _rendererGlow.enabled = true;
    }

    /// <summary>
    /// Advances per frame, not per second: 5 degrees of spin and 0.13 of scale each frame. Scale
    /// stops growing after 12 steps at 1.56, and the glow ends on frame 37, when rotation reaches
    /// 185 degrees.
    /// </summary>
    private void updateGlow()
    {
        _sprGlowJewel.transform.eulerAngles += new Vector3(0f, 0f, 5f);

        if (_sprGlowJewel.transform.localScale.x < 1.5f)
        {
            _sprGlowJewel.transform.localScale += new Vector3(0.13f, 0.13f, 0f);
        }

        if (_sprGlowJewel.transform.eulerAngles.z > 180f)
        {
            stopGlowAnim();
        }
    }

    private void stopGlowAnim()
    {
        _bGlowAnim = false;
        _sprGlowJewel.transform.localScale = new Vector3(0f, 0f, 1f);
        _rendererGlow.enabled = false;
    }

    public void playAutohint()
    {
        playAnimation(_animations._Hint);
    }

    /// <summary>
    /// The hint clip is reported as not playing, so an idle hint doesn't make the jewel look busy.
    /// </summary>
    public bool isPlaying()
    {
        if (_animation.IsPlaying("jewelHint")){ return false; }
        return _animation.isPlaying;
    }

    public bool isPlaying(string _sName)
    {
        return _animation.IsPlaying(_sName);
    }

    /// <summary>
    /// The sprite name is the prefix followed by the number's digits, such as prefix plus 3.
    /// </summary>
    void setSprite(string _sName, int _iType)
    {
        _sprJewel.SetSprite(_sName + _iType);
    }

    void setBombSprite(string _sName, int _iType, int _iFrame)
    {
        // Bomb sprites are numbered type × 7 + frame; type 2 and frame 3 give the prefix plus 17.
        _sprJewel.SetSprite(_sName + (_iType * 7 + _iFrame));
    }

    void setSpectrumSprite(string _sName, int _iFrame)
    {
        _sprJewel.SetSprite(_sName + (_iFrame));
    }

    public bool fallDown()
    {
        return _bFallDown;
    }

    public bool isRespawned()
    {
        return _bRespawn;
    }

    public bool isJewelOnBag()
    {
        return (_eActualState == JewelState.reshuffle_wait_in_bag);
    }

    public bool isJewelOutBag()
    {
        return (_eActualState == JewelState.reshuffle_go_to_board || _eActualState == JewelState.reshuffle_wait_in_bag);
    }

    /// <summary>
    /// Per-jewel protection lasts only while the controller's global protection flag is on.
    /// </summary>
    void disableProtection()
    {
        if (!_gameController._bGlobalProtection && _bIsProtected)
        {
            _bIsProtected = false;
        }
    }

    /// <summary>
    /// A downfall object counts as collectable only when it reaches row _iStartValue, and saying so
    /// also marks it ready.
    /// </summary>
    public bool isReadyDownfall()
    {
        if (_iBonus != 60) { return false; }
        if (_iY != _confGame._iStartValue) { return false; }
        _bReadyToDownfallGain = true;
        return true;
    }

    void playAudio(AudioClip _clip)
    {
        // Plays only when the stored "music" setting is 0; PlayerPrefs.GetInt returns 0 for a
        // missing key, so sound is on by default.
        if (PlayerPrefs.GetInt("music") != 0){return;}
        _audioSource.clip = _clip;
        _audioSource.Play();
    }

    //####################################################################

    public void Activate()
    {
        transform.gameObject.SetActive(true);
    }

    public void Deactivate()
    {
        transform.gameObject.SetActive(false);
    }

    /// <summary>
    /// updateBehaviour handles most of these states; swap_back and hint are not handled there and
    /// do nothing when set.
    /// </summary>
    public enum JewelState
    {
        activate,
        wait,
        swap,
        swap_back,
        hint,
        fall,
        respawn,
        reshuffle_go_to_bag,
        reshuffle_wait_in_bag,
        reshuffle_go_to_board,
        downfallTravel,
        escaperScaleDown,
        escaperScaleUp,
        escaperRise
    }
}
