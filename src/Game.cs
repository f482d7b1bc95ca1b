/*
 * Runs one match-three board as a Unity component. It builds jewels, blocks, explosion slots and
 * escape generators from the loaded level, turns mouse or touch drags into swaps, finds groups,
 * turns some jewels into bombs and queues jewels for destruction. Each frame Update first passes
 * updateApplication. In the play state it then runs updateGameplay, and input and the game-over
 * check run only once nothing moves, nothing is queued and no combo, rise, downfall or reshuffle
 * step is pending. The board lives in parallel [column,row] arrays, and _alJewelToDestroy is the
 * shared queue that every grouping and bomb method feeds and destroyJewels drains. startGame must
 * run first; restart reuses the built objects and free destroys them.
 */
using System;
using System.Collections;
using UnityEngine;

public class Game  : MonoBehaviour
{
    /// <summary>
    /// Values for _iActualGameState. Update switches on them, but only _STATE_PLAY and _STATE_HAPPY
    /// do any work per frame; the init and win states fall through idle.
    /// </summary>
    public const int _STATE_INIT 			= 0;
    public const int _STATE_PLAY 			= 1;
    public const int _STATE_PAUSE 		= 2;
    public const int _STATE_HAPPY 		= 3;
    public const int _STATE_WIN 			= 4;
    public AudioClip _acSwap;
    public AudioClip _acSwapBack;
    public GameObjects _gameObjects;
    public ScoreSystem _scoreSystem;
    /// <summary>
    /// updateApplication sets this each frame it passes, and free clears it. Update runs its state
    /// switch only while it holds.
    /// </summary>
    public bool _bEnable;
    /// <summary>
    /// Set by startGame once init has built the board. Until then updateApplication returns false,
    /// so Update touches none of the arrays.
    /// </summary>
    bool _bIsInited;
    /// <summary>
    /// Picks inputGameTouch over inputGameMouse in updateControls. initControls sets it from the
    /// runtime platform.
    /// </summary>
    private bool _bControlsTouch;
    public bool _bEnableEndLevel {get;set;}
    /// <summary>
    /// When true, updateGameplay runs a checkForCombo pass once no jewel waits to respawn. It is
    /// set after a reshuffle starts and after an escaper rise. eliminateDuplicates keeps it true
    /// while a pass still queues jewels, so cascades repeat.
    /// </summary>
    public bool _bCheckForCombo;
    /// <summary>
    /// comboBomb and eliminateDuplicates raise it while bombs or cascades are being built. A new
    /// press or an idle updateGameplay frame drops it. This class writes it but does not read it.
    /// </summary>
    public bool _bGlobalProtection;
    bool _bEnableDownfall;
    bool _bEnableDownfallWasAdded;
    /// <summary>
    /// In escape mode both rise flags are set together after each resolved move. updateGameplay
    /// spends _bEnableRise on checkRiseEscaper first, and _bEnableRiseAdd on checkAddEscaper on a
    /// later settled frame.
    /// </summary>
    bool _bEnableRise;
    bool _bEnableRiseAdd;
    public bool _bReshuffleIsEnd;
    /// <summary>
    /// Starts paused. show calls playGame to clear it. While it is set, updateApplication and isEnd
    /// both return false, so neither play nor game over can happen.
    /// </summary>
    private bool _bPauseGame = true;
    int _iActualLevel = 5;
    /// <summary>
    /// Holds -1 until init sets _STATE_INIT. show moves it to _STATE_PLAY and playHappyMoment to
    /// _STATE_HAPPY; restart returns it to _STATE_INIT.
    /// </summary>
    public int _iActualGameState = -1;
    int _iActualGameMode = -1;
    /// <summary>
    /// Multiplier given to the next group that scores. destroyGroupedGameObject resets it to 1 for
    /// each swap, and every scored group raises it by one, so later cascade groups are worth more
    /// per jewel.
    /// </summary>
    public int _iGlobalMultiplicator = 1;
    /// <summary>
    /// Drag threshold in screen pixels, since Input mouse and touch positions are pixels. A drag
    /// longer than this along an axis counts as a swipe.
    /// </summary>
    public int _iDistance = 17;
    int _iTotalEnabledGamePosition;
    /// <summary>
    /// Counters the board waits on before acting. In this class they are read as gates and zeroed
    /// by reserVar. Only _iTotalActiveJewels (on jewel creation) and _iTotalActiveBlocks (in
    /// incAllBlockDestroy) are incremented here.
    /// </summary>
    public int _iTotalMovingJewels;
    public int _iTotalRunningExplosion;
    public int _iTotalJewelWaitingToRespawn;
    public int _iTotalActiveJewels;
    public int _iTotalJewelSideCheck;
    public int _iTotalActiveBlocks ;
    int _iTotalGetDownfall ;
    int _iTotalGetEscaper ;
    /// <summary>
    /// Scratch list: createJewel clears it before each colour test, and checkForCombo clears it
    /// before each group test.
    /// </summary>
    ArrayList _alJewelTestGroup = new ArrayList();
    /// <summary>
    /// Per-direction hit lists that testGroupObject and finalGroupObject clear and refill on every
    /// call. Their contents are valid only until the next call of either method.
    /// </summary>
    ArrayList _alJewelVertical = new ArrayList();
    ArrayList _alJewelHorizontal = new ArrayList();
    /// <summary>
    /// Jewels forming the current move hint. isPossibleAutohint fills it, playAutohint animates it
    /// and resetAutohint empties it.
    /// </summary>
    ArrayList _alJewelHintArray = new ArrayList();
    /// <summary>
    /// The destruction queue. Grouping and bomb methods append jewels to it, and destroyJewels
    /// drains it from the front in updateGameplay. While it is non-empty, updateGameplay does
    /// nothing else that frame.
    /// </summary>
    ArrayList _alJewelToDestroy = new ArrayList();
    ArrayList _alJewelToProtect = new ArrayList();
    /// <summary>
    /// Holds the GameObjects of both escape generators and downfall arrows, so free can destroy
    /// both kinds in a single loop.
    /// </summary>
    ArrayList _alJewelEscapeGenerator = new ArrayList();
    /// <summary>
    /// EscapeGenerator scripts in creation order, appended at the same time as their GameObjects.
    /// checkAddEscaper reads their cell coordinates from here.
    /// </summary>
    ArrayList _alJewelEscapeGeneratorScript = new ArrayList();
    /// <summary>
    /// Generators whose cell can take a new escaper during the current checkAddEscaper call. It is
    /// rebuilt on every call.
    /// </summary>
    ArrayList _alJewelEscaperTested = new ArrayList();
    /// <summary>
    /// Bombs that happyMomemtOverBomb has marked. updateHappyMoment moves them one at a time into
    /// the destruction queue.
    /// </summary>
    ArrayList _alJewelHappyMoment = new ArrayList();
    /// <summary>
    /// Jewels already counted into a combo bomb's cluster in the current checkForCombo pass. It is
    /// checked so one cluster cannot produce a second bomb.
    /// </summary>
    ArrayList bombTest = new ArrayList();
    /// <summary>
    /// Cell codes copied from the level. The value 0 marks a cell that is not part of the board,
    /// and isPossibleGamePosition rejects it.
    /// </summary>
    private int[,] _iWorld;
    /// <summary>
    /// For swaps, down steps to row index +1 and up to row index -1. Screen y grows upward, so the
    /// input methods send down for an upward drag.
    /// </summary>
    enum Direction {
        left,
        right,
        up,
        down
    }
    enum GameState{
        _eInit,
        _ePlay,
        _ePause,
        _eHappyMoment,
        _eLevelWin,
        _eLevelLose
    }
    enum GameplayState{
        _eWait,
        _eSwap,
        _eSwapback,
        _eDestroy,
        _eGroup,
        _eGroupCombo
    }
    /// <summary>
    /// A press starts at free and moves to selected once it lands on an enabled jewel.
    /// inputGameTouch reacts only while the state is free or selected.
    /// </summary>
    enum InputState{
        free = 0,
        selected,
        swapped
    }
    string _sLevelPath;
    private InputState _eInputState;
    private Direction _eInputDirection;
    private GameState _eGameState;
    private GameplayState _ePlayState;
    private Vector2 _v2InputTouchFp;
    private Vector2 _v2InputTouchLp;
    private Vector3 _v3InputMouse;
    private Vector3 _v3Position;
    private Vector3 _v3Scale;
    public tk2dSpriteCollectionData _tk2dSpriteCollection;
    
    GameObject _goGameWorldStatic;
    GameObject _goGameWorldStaticShadow;
    GameObject[,] _goWorld;
    /// <summary>
    /// Parallel [column,row] arrays sized by initVar. A null entry means nothing of that kind sits
    /// at the cell.
    /// </summary>
    GameObject[,] _goGameObjs;
    GameObject[,] _goGameObjsExpl;
    GameObject[,] _goGameObjsBlock;
    GameObject[,] _goTileObjs;
    private AudioSource _audioSource;
    private Animation _animation;

    /// <summary>
    /// Seconds left before the hint shows. resetAutohint restores it to _fHintDelay. updateAutohint
    /// sets it to -100 once the hint has played, so the hint plays once per idle period.
    /// </summary>
    public float _fTimeToShowHint;
    public float _fTimeToLevelEnd;

    /// <summary>
    /// The pressed jewel and the neighbour it was swiped into. swipeJewel and isPossibleSwitch set
    /// them. destroyGroupedGameObject reads them on the next settled frame and clears both when it
    /// resolves the swap.
    /// </summary>
    private Jewel _scrTmpSelected;
    private Jewel _scrTmpSwapped;
    private Jewel [,] _scrGameObj;
    private Block [,] _scrGameTile;
    private JewelExplosion [,] _scrGameObjExplosion;
    /// <summary>
    /// Two particle systems, moved onto the two jewels of each swap and played by switchBalloons.
    /// </summary>
    private ParticleSystem[] _swapEffect;
    private ConfigManager _confManager;
    private GameConfig _confGame;
    public LevelConfig _confLevel;
    private SceneGameController _scrSceneController;
    private HintController _scrHintController;
    private ReshuffleController _scrReshuffleController;
    private FireballController _scrFireballController;
    private MessageController _scrMessageController;

    void Start(){

    }
    /// <summary>
    /// Per-frame driver. Nothing runs until updateApplication passes. In play, input and the end
    /// check wait until updateGameplay reports a settled board. In the happy state,
    /// updateHappyMoment takes over and player input is not read.
    /// </summary>
    void Update(){
        if(!updateApplication()){
            return;
        }
        // Key A forces a reshuffle, subject to the same guards playReshuffle applies to an
        // automatic one.
        if(Input.GetKeyDown(KeyCode.A)){
            playReshuffle();
        }
        if(_bEnable){
            switch(_iActualGameState){
                case _STATE_INIT:
                break;
                case _STATE_PLAY:
                    // updateGameplay returns true only when no destroy, combo, swap, rise or
                    // downfall step needed the frame. So swipes are taken only on a quiet board.
                    if(updateGameplay()){
                        updateControls();
                        isGameOver();
                    }
                break;
                case _STATE_HAPPY:
                    updateHappyMoment();
                break;
                case _STATE_WIN:
                break;
            }
        }
    }
    /// <summary>
    /// Gate for the whole frame. It fails before startGame, while paused, and while this object's
    /// Animation is playing, so no swap can start during the gameShow or gameHide clips. When it
    /// passes, it re-enables reshuffling and sets _bEnable on every frame.
    /// </summary>
    public bool updateApplication(){
        if(!_bIsInited){
            return false;
        }
        if(_bPauseGame){
            return false;
        }

        if (transform.GetComponent<Animation>().isPlaying) {
            return false;
        }
        _scrReshuffleController.enableReshuffle();
        _bEnable =true;
        return true;
    }
    /// <summary>
    /// Refuses input in move mode when the scene reports no moves left or jewels are still moving,
    /// in time mode when time is up, and in both modes while any jewel waits to respawn. In time
    /// mode, input is taken even while jewels move.
    /// </summary>
    private bool updateControls(){
        if(!_scrSceneController.isEnableControlls()){
            return false;
        }
        if (!_scrSceneController.isModeTime() && !_scrSceneController.isPossibleMoves()) {
            return false;
        }
        if (!_scrSceneController.isModeTime() && _iTotalMovingJewels != 0) {
            return false;
        }
        if (_scrSceneController.isModeTime() && _scrSceneController.isTimeUp()) {
            return false;
        }
        if(_iTotalJewelWaitingToRespawn != 0){
            return false;
        }
        // With _bLineControlls set, this method takes no mouse, touch or keyboard input at all,
        // yet still returns true.
        if(_confGame._bLineControlls){

        } else {
            // inputGameTouch reads the first finger, and resets the input when none is down.
            if (_bControlsTouch) {
                updateTouchControls();
            } else {
                updateMouseControls();
            }
            updateKeyboardControls();
        }
        return true;
    }
    private void updateMouseControls(){
            if(!_confGame._bLineControlls){
                inputGameMouse();
            }
    }
    private void updateTouchControls(){
        if(!_confGame._bLineControlls){
            inputGameTouch();
        }
    }

    private void updateKeyboardControls(){

    }
    /// <summary>
    /// Runs at most one board step per frame, in priority order: drain the destruction queue, run a
    /// pending combo pass, resolve the pending swap, advance escape-mode rise and add, collect one
    /// downfall object, and wait for a running reshuffle. Any step that does work returns false, so
    /// the caller skips input that frame. True means the board is settled.
    /// </summary>
    private bool updateGameplay(){
        // Nothing proceeds while fireballs fly or any jewel moves, so the arrays are read only
        // when every jewel sits in its cell.
        if (!isPossibleUpdateGamePlay()) {
            return false;
        }
        // One call drains the whole queue, including jewels that bombs append while it drains.
        if(_alJewelToDestroy.Count > 0){
            destroyJewels(_alJewelToDestroy);
            return false;
        }
        // isJewelRespawnInProgress is true when no jewel waits to respawn. So a combo pass only
        // runs on a fully refilled board, and runs before any pending swap is judged.
        if(_bCheckForCombo && isJewelRespawnInProgress()){
            checkForCombo();
            return false;
        }
        // With no pending swap both references are null and the call returns false at once, making
        // this the idle branch. Protection drops, and the hint timer runs while nothing waits to
        // respawn; otherwise it is restarted.
        if(!destroyGroupedGameObject(_scrTmpSelected, _scrTmpSwapped)){
            _bGlobalProtection = false;
            if(isJewelRespawnInProgress()){
                updateAutohint();
            } else {
                resetAutohint();
            }
        }
        // Escape mode advances escapers only on a fully settled board outside the happy moment:
        // nothing moving or queued, no combo pass pending, nothing waiting to respawn and no
        // reshuffle running.
        if(_scrSceneController.isModeEscape() && !isEnableHappyMoment()){
            if(_iTotalMovingJewels != 0){
                return false;
            }
            if(_alJewelToDestroy.Count > 0){
                return false;
            }
            if(_bCheckForCombo){
                return  false;
            }
            if(!isJewelRespawnInProgress()){
                return  false;
            }
            if(_scrReshuffleController.isProgress()){
                return false;
            }
            if(!isEnableHappyMoment()){
                // isEnableHappyMoment is read again after checkGameOver, so a state change made
                // inside that call stops the rise and add steps.
                _scrSceneController.checkGameOver();
            }
            if(!isEnableHappyMoment() ){
                // The rise comes first: escapers move up, a combo pass is armed for the new layout
                // and the frame ends. _bEnableRise is now false, so the add step runs on a later
                // settled frame and does not end that frame early.
                if(_bEnableRise){
                    checkRiseEscaper();
                    _bEnableRise = false;
                    _bCheckForCombo = true;
                    resetAutohint();
                    return false;
                } else if (_bEnableRiseAdd) {
                    checkAddEscaper();
                    _bEnableRiseAdd = false;
                }
            }
        }
        // checkGetDownfall starts collecting at most one downfall object per call. Returning false
        // keeps input off until no collectable object remains on the collection row.
        if(_scrSceneController.isModeDownfall() && checkGetDownfall()){
            return false;
        }
        if(_scrReshuffleController.isProgress()){
            return false;
        }
        return true;
    }
    /// <summary>
    /// Entry point for a level. It stores the path and controller, asks the config manager to load
    /// the level, then lets init build everything. The scale is zeroed last, so the board is
    /// invisible until its scale is set again, for instance by an animation.
    /// </summary>
    public void startGame(string _sLevelPath, SceneGameController _controller){
        this._sLevelPath = _sLevelPath;
        this._scrSceneController = _controller;
        this._confManager = _scrSceneController.getConfigManager();
        _confManager.loadLevelWithPath(_sLevelPath);
        init();
        _bIsInited = true;
        transform.localScale = Vector3.zero;
    }
    /// <summary>
    /// Returns the board to the level's starting layout without instantiating anything. reserVar
    /// clears queues and counters before restartActiveGameWorld reactivates the existing jewel and
    /// block objects, so none of the old counts carry over.
    /// </summary>
    public void restart(){
        _iActualGameState = _STATE_INIT;
        // What a pause left running ends before reserVar clears the totals: explosions count
        // themselves down now, not on the new board, and a reshuffle puts its bag away.
        foreach(JewelExplosion _explosion in _scrGameObjExplosion){
            if(_explosion != null && _explosion._bEnable) _explosion.resetExplosion();
        }
        // A reshuffle caught mid-run is reinitialised against this Game, and its bag plays
        // bagScaleDown.
        if(_scrReshuffleController.isProgress()){
            _scrReshuffleController.init(this);
            _scrReshuffleController._goBag.GetComponent<Animation>().Play("bagScaleDown");
        }
        reserVar();
        restartActiveGameWorld();
        transform.localScale = Vector3.zero;
    }
    /// <summary>
    /// Unpauses, enters the play state and plays the default clip of this Animation.
    /// updateApplication holds Update back until that clip stops playing.
    /// </summary>
    public void show(){

        playGame();
        _iActualGameState = _STATE_PLAY;
        transform.GetComponent<Animation>().Play();
    }
    public void PlayShowAnim() {
        transform.GetComponent<Animation>().Play("gameShow");
    }

    public void PlayHideAnim() {
        transform.GetComponent<Animation>().Play("gameHide");
    }
    /// <summary>
    /// Clears every queue and flag, zeroes the counters and sets the multiplier back to 1.
    /// resetAutohint runs first so hinted jewels get their Touchdown animation before their list is
    /// emptied.
    /// </summary>
    private void reserVar(){
        resetAutohint();
        _alJewelHintArray.Clear();
        _alJewelHorizontal.Clear();
        _alJewelTestGroup.Clear();
        _alJewelToProtect.Clear();
        _alJewelVertical.Clear();
        _alJewelToDestroy.Clear();
        _alJewelEscaperTested.Clear();
        _alJewelHappyMoment.Clear();
        _bCheckForCombo = false;
        _bGlobalProtection = false;
        _bEnableDownfall = false;
        _bEnableDownfallWasAdded = false;
        _bEnableRise = false;
        _bEnableRiseAdd = false;
        _bReshuffleIsEnd = false;

        _iTotalEnabledGamePosition = 0 ;
        _iTotalMovingJewels = 0;
        _iTotalRunningExplosion = 0;
        _iTotalJewelWaitingToRespawn = 0;
        _iTotalActiveJewels = 0;
        _iTotalJewelSideCheck = 0;
        _iTotalActiveBlocks = 0;
        _iTotalGetDownfall = 0;
        _iTotalGetEscaper = 0;
        _iTotalActiveJewels = 0;
        _iTotalJewelSideCheck = 0;
        _iTotalActiveBlocks = 0;
        _iTotalGetDownfall = 0;
        _iTotalGetEscaper = 0;
        _iGlobalMultiplicator = 1;
    }
    /// <summary>
    /// The order matters. Configs come first because later steps read _confGame and _confLevel.
    /// Then come the static containers that initLevel draws into, the controller scripts, the
    /// arrays sized from the level, the level art and the swap effects. The jewels come last
    /// because they need all of those arrays.
    /// </summary>
    private void init(){
        base.transform.gameObject.SetActive(true);
        _animation = base.GetComponent<Animation>();
        _audioSource = base.GetComponent<AudioSource>();
        _audioSource.volume = 0.35f;
        _iActualGameState = _STATE_INIT;
        initConfig();
        initGameObjects();
        initSctripts();
        initVar();
        initLevel();
        createSwapEffect();
        createActiveGameWorld();
    }
    /// <summary>
    /// The platform test is true on the listed Windows, OSX and Linux players and editors. The
    /// negation then selects touch input on every other platform.
    /// </summary>
    private void initControls(){
        _bControlsTouch = Application.platform == RuntimePlatform.WindowsPlayer ||
            Application.platform == RuntimePlatform.WindowsEditor ||
            Application.platform == RuntimePlatform.WindowsWebPlayer ||
            Application.platform == RuntimePlatform.OSXEditor ||
            Application.platform == RuntimePlatform.OSXPlayer ||
            Application.platform == RuntimePlatform.OSXWebPlayer ||
            Application.platform == RuntimePlatform.LinuxPlayer;
          _bControlsTouch = !_bControlsTouch;
    }
    /// <summary>
    /// Every board array is sized [columns, rows] from the level config, and all later [iX,iY]
    /// access relies on these bounds. _v3Scale and _v3Position record the transform as it is at
    /// this point, before startGame zeroes the scale.
    /// </summary>
    private void initVar(){
        _iWorld             = new int[_confLevel._iTOTAL_COLS,_confLevel._iTOTAL_ROWS];

        _goGameObjs         = new GameObject[_confLevel._iTOTAL_COLS,_confLevel._iTOTAL_ROWS];
        _goGameObjsExpl     = new GameObject[_confLevel._iTOTAL_COLS,_confLevel._iTOTAL_ROWS];
        _goTileObjs         = new GameObject[_confLevel._iTOTAL_COLS,_confLevel._iTOTAL_ROWS];
        _goGameObjsBlock    = new GameObject[_confLevel._iTOTAL_COLS,_confLevel._iTOTAL_ROWS];

        _scrGameObj         = new Jewel[_confLevel._iTOTAL_COLS,_confLevel._iTOTAL_ROWS];
        _scrGameObjExplosion = new JewelExplosion[_confLevel._iTOTAL_COLS,_confLevel._iTOTAL_ROWS];
        _scrGameTile        = new Block[_confLevel._iTOTAL_COLS,_confLevel._iTOTAL_ROWS];

        _v3Scale            = transform.localScale;
        _v3Position         = transform.position;
        _fTimeToShowHint    = _confGame._fHintDelay;
    }
    /// <summary>
    /// Creates two containers under the static container, each with a tk2dStaticSpriteBatcher.
    /// initLevel then passes them to the level config as the world and shadow layers.
    /// </summary>
    private void initGameObjects(){
        _goGameWorldStatic           = new GameObject();
        _goGameWorldStatic.name      ="1.World";
        _goGameWorldStatic.transform.parent = _gameObjects._goGameStaticContainer.transform;
        _goGameWorldStatic.AddComponent<tk2dStaticSpriteBatcher>();
        _goGameWorldStaticShadow           = new GameObject();
        _goGameWorldStaticShadow.name      ="2.Shadow";
        _goGameWorldStaticShadow.transform.parent = _gameObjects._goGameStaticContainer.transform;
        _goGameWorldStaticShadow.AddComponent<tk2dStaticSpriteBatcher>();
    }
    /// <summary>
    /// Looks up the fireball, message, hint and reshuffle controllers and initialises each one. The
    /// message controller receives _confGame, so initConfig must already have run.
    /// </summary>
    private void initSctripts(){
        _scrFireballController   = _gameObjects._goFireballContainer.GetComponent<FireballController>();
        _scrFireballController.init(this);
        _scrMessageController    = _gameObjects._goMessageContainer.GetComponent<MessageController>();
        _scrMessageController.init(_confGame);

        _scrHintController = GetComponent<HintController>();
        _scrHintController.init(this);

        _scrReshuffleController     = _gameObjects._goReshuffleContainer.GetComponent<ReshuffleController>();
        _scrReshuffleController.init(this);
    }
    private void initConfig(){
        _confGame = (GameConfig)_confManager._confGame;
        _confLevel = (LevelConfig)_confManager.loadLevelWithPath(_sLevelPath);
    }
    private void initLevel(){
        _confLevel.initLevel(_goGameWorldStatic, _goGameWorldStaticShadow,_tk2dSpriteCollection );
        _confLevel.createLevel();
    }
    /// <summary>
    /// Tears the board down. It destroys jewel, block and explosion objects and Block components
    /// cell by cell, then the generator and arrow objects, then the swap effects. Finally it clears
    /// the level data and the swap references, disables the frame switch and resets state through
    /// reserVar. The scale is set back to one.
    /// </summary>
    public void free(){
        transform.localScale = Vector3.one;
        for(int iY=_confLevel._iTOTAL_ROWS -1; iY >= 0;iY--){
            for(int iX = _confGame._iStartValue; iX < _confLevel._iTOTAL_COLS;iX++){
               if(_goGameObjs != null) Destroy(_goGameObjs[iX,iY]);
               if(_goGameObjsBlock[iX,iY] != null) Destroy(_goGameObjsBlock[iX,iY]);
               if(_goGameObjsExpl[iX,iY] != null) Destroy(_goGameObjsExpl[iX,iY]);
               if(_scrGameTile[iX,iY] != null) Destroy(_scrGameTile[iX,iY]);
            }
        }
        for(int i = _confGame._iStartValue; i < _alJewelEscapeGenerator.Count;i++){
            Destroy(_alJewelEscapeGenerator[i] as GameObject);
        }
        _alJewelEscapeGenerator.Clear();
        _alJewelEscapeGeneratorScript.Clear();
        _confLevel.clearAllData();
        _scrTmpSelected = null;
        _scrTmpSwapped = null;
        Destroy(_swapEffect[0].gameObject);
        Destroy(_swapEffect[1].gameObject);
        _bEnable = false;
        reserVar();
    }
    /// <summary>
    /// Walks the level's flat arrays with rows from _iTOTAL_ROWS-1 down to 0 and columns left to
    /// right, so _iPosition counts cells in that order. With 8 columns and _iStartValue 0, cell
    /// (0,7) is position 0, (7,7) is 7 and (0,6) is 8.
    /// </summary>
    private void createActiveGameWorld(){
        int _iPosition = _confGame._iStartValue;
        for(int iY=_confLevel._iTOTAL_ROWS -1; iY >= 0;iY--){
            for(int iX = _confGame._iStartValue; iX < _confLevel._iTOTAL_COLS;iX++){
                _iWorld[iX,iY] = _confLevel._iWorld[_iPosition];
                createJewelExplosion(iX,iY,_iWorld[iX,iY],_iPosition);
                // Level types up to _iColors are fixed colours placed in this pass. Higher values
                // ask for a random colour and wait for the second pass.
                if(_confLevel._iGameObj[_iPosition] <= _confLevel._iColors){
                    createJewel(iX,iY,_iPosition,_confLevel._iGameObj[_iPosition],_confLevel._iGameObjBonus[_iPosition]);
                }
                if(_confLevel._iWorldBlocks[_iPosition] > _confGame._iStartValue){
                    createBlocks(iX,iY,_confLevel._iWorldBlocks[_iPosition],_iPosition);
                }
                if(_confLevel._iWorldEscapeGenerator[_iPosition] > _confGame._iStartValue){
                    createEscapeGenerator(iX,iY,_confLevel._iWorldEscapeGenerator[_iPosition],_iPosition);
                }
                _iPosition++;
            }
        }
        // Random jewels come after every fixed jewel exists, so the colour test in createJewel
        // sees the complete fixed layout plus the random jewels placed earlier in this pass.
        _iPosition = _confGame._iStartValue;
        for(int iY=_confLevel._iTOTAL_ROWS -1; iY >= 0;iY--){
            for(int iX = _confGame._iStartValue; iX < _confLevel._iTOTAL_COLS;iX++){
                if(_confLevel._iGameObj[_iPosition] > _confLevel._iColors){
                    createJewel(iX,iY,_iPosition,_confLevel._iGameObj[_iPosition],_confLevel._iGameObjBonus[_iPosition]);
                }
                _iPosition++;
            }
        }
        if(_confLevel._bModeDownfall){
            createDownfallArrow();
        }
    }
    /// <summary>
    /// Nulling both script arrays first means the neighbour tests made during random rerolls see
    /// only jewels already reactivated in this pass, as on first creation. Explosion objects and
    /// escape generators are left as they are.
    /// </summary>
    private void restartActiveGameWorld(){
        for(int iY=_confLevel._iTOTAL_ROWS -1; iY >= 0;iY--){
            for(int iX = _confGame._iStartValue; iX < _confLevel._iTOTAL_COLS;iX++){
                _scrGameObj[iX, iY] = null;
                _scrGameTile[iX, iY] = null;
            }
        }

        int _iPosition = _confGame._iStartValue;
        for(int iY=_confLevel._iTOTAL_ROWS -1; iY >= 0;iY--){
            for(int iX = _confGame._iStartValue; iX < _confLevel._iTOTAL_COLS;iX++){
                if(_confLevel._iGameObj[_iPosition] <= _confLevel._iColors){
                    restartJewel(iX,iY,_iPosition,_confLevel._iGameObj[_iPosition],_confLevel._iGameObjBonus[_iPosition]);
                }
                if(_confLevel._iWorldBlocks[_iPosition] > _confGame._iStartValue){
                    restartBlocks(iX, iY, _confLevel._iWorldBlocks[_iPosition], _iPosition);
                }
                _iPosition++;
            }
        }
        _iPosition = _confGame._iStartValue;
        for(int iY=_confLevel._iTOTAL_ROWS -1; iY >= 0;iY--){
            for(int iX = _confGame._iStartValue; iX < _confLevel._iTOTAL_COLS;iX++){
                if(_confLevel._iGameObj[_iPosition] > _confLevel._iColors){
                    restartJewel(iX,iY,_iPosition,_confLevel._iGameObj[_iPosition],_confLevel._iGameObjBonus[_iPosition]);
                }
                _iPosition++;
            }
        }
    }
    /// <summary>
    /// Instantiates the swap-effect prefab twice under the universal container. switchBalloons
    /// places and plays one on each jewel of a swap.
    /// </summary>
    private void createSwapEffect(){
        _swapEffect     = new ParticleSystem[2];
        GameObject go   = (GameObject)Instantiate(_gameObjects._goPrefSwapEffect,Vector3.zero,transform.rotation);
        go.transform.parent = _gameObjects._goUniversalContainer.transform;
        go.transform.position = Vector3.zero;
        go.name         = "ps_swipe1";
        _swapEffect[0]        = go.GetComponent<ParticleSystem>();
        _swapEffect[0].transform.position = Vector3.zero;
        go = null;
        go   = (GameObject)Instantiate(_gameObjects._goPrefSwapEffect,Vector3.zero,transform.rotation);
        go.transform.parent = _gameObjects._goUniversalContainer.transform;
        go.transform.position = Vector3.zero;
        go.name         = "ps_swipe2";
        _swapEffect[1]        = go.GetComponent<ParticleSystem>();
        _swapEffect[1].transform.position = Vector3.zero;
    }
    private void createDynamicGameWorldOnject(int _iX, int _iY, int _iType,int _iPosition){
    }
    /// <summary>
    /// Cells whose world code equals _iStartValue get no jewel. A random type draws from
    /// _iStartValue up to _iColors-1, because the int Random.Range excludes its upper bound, and
    /// redraws until testGroupObject finds no orthogonal neighbour of that colour. That is stricter
    /// than avoiding a line of three.
    /// </summary>
    private void createJewel(int _iX, int _iY, int _iPosition,int _iType,int _iBonus ){
        if(_iWorld[_iX, _iY] == _confGame._iStartValue){
            return;
        }
        _goGameObjs[_iX, _iY]                   = (GameObject)Instantiate(_gameObjects._goPrefGameObj,_confLevel._v3AllGameObjectPosition[_iX,_iY],transform.rotation );
        _goGameObjs[_iX, _iY].transform.parent  = _gameObjects._goGameObjContainer.transform;
        _goGameObjs[_iX, _iY].transform.localScale = Vector3.one;
        _goGameObjs[_iX, _iY].name              = "Jewel"+_iPosition;
        _scrGameObj[_iX, _iY]                   = _goGameObjs[_iX, _iY].GetComponent<Jewel>();
        _scrGameObj[_iX, _iY].createJewel(this, _confGame);
        int _iJewelType = _iType;
        if(_iJewelType > _confLevel._iColors){
            do{
                _iJewelType = UnityEngine.Random.Range(_confGame._iStartValue, _confLevel._iColors);
                _alJewelTestGroup.Clear();
                testGroupObject(_alJewelTestGroup, _iX, _iY, _iJewelType);
            }while(_alJewelTestGroup.Count > _confGame._iStartValue);
        }
        _iTotalActiveJewels++;
        _scrGameObj[_iX, _iY].activateJewel(_iX, _iY, _iJewelType, 0, _confGame._iStartValue);
        // A non-zero level bonus turns the fresh jewel into a special one through setJewelBonus,
        // after its colour is fixed.
        if(_iBonus > _confGame._iStartValue){
            setJewelBonus(_iX, _iY, _iBonus);
        }
    }
    /// <summary>
    /// Does the same as createJewel but reuses the GameObject already at this cell. It moves the
    /// object to the scaled target position, resets the Jewel before activating it and finishes
    /// with its Touchdown animation.
    /// </summary>
    private void restartJewel(int _iX, int _iY, int _iPosition,int _iType,int _iBonus ){
        if(_iWorld[_iX, _iY] == _confGame._iStartValue){
            return;
        }
        _goGameObjs[_iX, _iY].transform.position =  getTargetPosition(_iX, _iY);
        _scrGameObj[_iX, _iY]                   = _goGameObjs[_iX, _iY].GetComponent<Jewel>();
        _scrGameObj[_iX, _iY].createJewel(this, _confGame);
        int _iJewelType = _iType;
        if(_iJewelType > _confLevel._iColors){
            do{
                _iJewelType = UnityEngine.Random.Range(_confGame._iStartValue, _confLevel._iColors);
                _alJewelTestGroup.Clear();
                testGroupObject(_alJewelTestGroup, _iX, _iY, _iJewelType);
            }while(_alJewelTestGroup.Count > _confGame._iStartValue);
        }
        _iTotalActiveJewels++;
        _scrGameObj[_iX, _iY].reset();
        _scrGameObj[_iX, _iY].activateJewel(_iX, _iY, _iJewelType, 0, _confGame._iStartValue);
        if(_iBonus > _confGame._iStartValue){
            setJewelBonus(_iX, _iY, _iBonus);
        }
        _scrGameObj[_iX, _iY].playAnimation(_scrGameObj[_iX, _iY]._animations._Touchdown, false);
    }
    /// <summary>
    /// Maps level bonus codes onto Jewel calls. 10 calls setClassicBomb; 20 and 30 both call
    /// setCrossBomb(20); 40 calls setSpectrumBomb; 50 calls setEscapeObject; 60 and 70 both call
    /// setDownfallObject(60) and tell the scene controller. Any other code leaves the jewel plain.
    /// </summary>
    private void setJewelBonus(int _iX, int _iY, int _iBonus){
        switch(_iBonus){
            case 0:
            return;
            case 10:
                _scrGameObj[_iX, _iY].setClassicBomb(10);
            return;
            case 20:
                _scrGameObj[_iX, _iY].setCrossBomb(20);
            return;
            case 30:
                _scrGameObj[_iX, _iY].setCrossBomb(20);
            return;
            case 40:
                _scrGameObj[_iX, _iY].setSpectrumBomb(40);
            return;
            case 50:
                _scrGameObj[_iX, _iY].setEscapeObject(50);
            return;
            case 60:
                _scrGameObj[_iX, _iY].setDownfallObject(60);
                _scrSceneController.setDownfallProperty();
            return;
            case 70:
                _scrGameObj[_iX, _iY].setDownfallObject(60);
                _scrSceneController.setDownfallProperty();
            return;
        }
    }
    /// <summary>
    /// Creates one explosion object for each cell whose world code is not _iStartValue, whether or
    /// not a jewel starts there. It is placed at z -4, while blocks and generators use -2.5 and
    /// swap effects -2.
    /// </summary>
    private void createJewelExplosion(int _iX, int _iY, int _iType,int _iPosition ){
        if(_iType == _confGame._iStartValue){
            return;
        }
        _goGameObjsExpl[_iX, _iY]                   = (GameObject)Instantiate(_gameObjects._goPrefGameExplosion,_confLevel._v3AllGameObjectPosition[_iX,_iY],transform.rotation );
        _goGameObjsExpl[_iX, _iY].transform.parent  = _gameObjects._goGameObjExplosionContainer.transform;
        _goGameObjsExpl[_iX, _iY].name              = "Explosion"+_iPosition;
        Vector3 _v3TmpPos =  _confLevel._v3AllGameObjectPosition[_iX,_iY];
        _goGameObjsExpl[_iX, _iY].transform.position = new Vector3(_v3TmpPos.x, _v3TmpPos.y, -4.0f);
        _scrGameObjExplosion[_iX, _iY] = _goGameObjsExpl[_iX, _iY].GetComponent<JewelExplosion>();
        _scrGameObjExplosion[_iX, _iY].init(this, _confGame);
    }
    /// <summary>
    /// A level block code above _iStartValue creates a Block object over the cell. Its script is
    /// stored in _scrGameTile, which destroyOnlyOne and comboBomb consult in block mode.
    /// </summary>
    private void createBlocks(int _iX, int _iY, int _iType,int _iPosition ){
        if(_iType == _confGame._iStartValue){
            return;
        }
        _goGameObjsBlock[_iX, _iY]                   = (GameObject)Instantiate(_gameObjects._goPrefTileObj,_confLevel._v3AllGameObjectPosition[_iX,_iY],transform.rotation );
        _goGameObjsBlock[_iX, _iY].transform.parent  = _gameObjects._goTileObjContainer.transform;
        _goGameObjsBlock[_iX, _iY].name              = "Block"+_iPosition;
        Vector3 _v3TmpPos =  _confLevel._v3AllGameObjectPosition[_iX,_iY];
        _goGameObjsBlock[_iX, _iY].transform.position = new Vector3(_v3TmpPos.x, _v3TmpPos.y, -2.5f);
        _scrGameTile[_iX, _iY]                   = _goGameObjsBlock[_iX, _iY].GetComponent<Block>();
        _scrGameTile[_iX, _iY].createBlock(this);
        _scrGameTile[_iX, _iY].activeBlock(_iX, _iY, _iType);
    }
    /// <summary>
    /// Reuses the block object left at the cell and reactivates its script with the level's block
    /// type. restartActiveGameWorld has already nulled the script entry.
    /// </summary>
    private void restartBlocks(int _iX, int _iY, int _iType,int _iPosition ){
        if(_iType == _confGame._iStartValue){
            return;
        }
        _scrGameTile[_iX, _iY] = _goGameObjsBlock[_iX, _iY].GetComponent<Block>();
        _scrGameTile[_iX, _iY].createBlock(this);
        _scrGameTile[_iX, _iY].activeBlock(_iX, _iY, _iType);
    }
    /// <summary>
    /// Each generator's GameObject and script are appended to the two parallel lists at the same
    /// index. The script keeps the cell coordinates that checkAddEscaper later reads.
    /// </summary>
    private void createEscapeGenerator(int _iX, int _iY, int _iType,int _iPosition ){
        if(_iType == _confGame._iStartValue){
            return;
        }
        GameObject _goGenerator                     = (GameObject)Instantiate(_gameObjects._goPrefEscapeGenerator,_confLevel._v3AllGameObjectPosition[_iX,_iY],transform.rotation );
        _goGenerator.transform.parent               = _gameObjects._goTileObjContainer.transform;
        _goGenerator.name                           = "Block"+_iPosition;
        Vector3 _v3TmpPos                           = _confLevel._v3AllGameObjectPosition[_iX,_iY];
        _goGenerator.transform.position             = new Vector3(_v3TmpPos.x, _v3TmpPos.y, -2.5f);
        _alJewelEscapeGenerator.Add(_goGenerator);
        EscapeGenerator _scrGenerator               = _goGenerator.GetComponent<EscapeGenerator>();
        _scrGenerator.activateEscapeGenerator(_iX, _iY);
        _alJewelEscapeGeneratorScript.Add(_scrGenerator);
    }
    /// <summary>
    /// Places an arrow under each column whose row 0 is part of the board, using
    /// getPositionY(-1.3f, 0). The arrows share the generator object list, which free empties, but
    /// not the script list that checkAddEscaper reads.
    /// </summary>
    private void createDownfallArrow(){
        for(int iX=_confGame._iStartValue; iX < _confLevel._iTOTAL_COLS; iX++){
            if(isPossibleGamePosition(iX, 0)){
                Vector3 _v3TmpPos = new Vector3(_confLevel.getPositionX(iX), _confLevel.getPositionY(-1.3f, 0), -2.5f);
                GameObject goGenerator = (GameObject)Instantiate(_gameObjects._goPrefDownfallArrow,_v3TmpPos,transform.rotation );
                goGenerator.transform.parent  = _gameObjects._goTileObjContainer.transform;
                goGenerator.name ="Arrow";
                _alJewelEscapeGenerator.Add(goGenerator);
            }
        }
    }
    private void createGameObjects(){
    }
    /// <summary>
    /// Tracks the first touch. Began picks the jewel and records start and last position, Moved
    /// updates the last position, and Ended compares the two. Horizontal motion is tested before
    /// vertical, so a diagonal drag past _iDistance on both axes swipes sideways. Example with
    /// _iDistance 17: start x 300, end x 270 gives 30 &gt; 17, a left swipe.
    /// </summary>
    private void inputGameTouch(){
        if(_eInputState <= InputState.selected){
            if(Input.touchCount > _confGame._iStartValue){
                Touch tTouch = Input.GetTouch(_confGame._iStartValue);
                if(tTouch.phase == TouchPhase.Began){
                    _v2InputTouchFp = tTouch.position;
                    _v2InputTouchLp = tTouch.position;
                    // A new press cancels protection, the pending hint and the message counter
                    // before anything is selected.
                    _bGlobalProtection = false;
                    resetAutohint();
                    _scrMessageController.resetCounter();
                    _scrTmpSelected = getSelectedJewel(tTouch.position);
                    if(_scrTmpSelected == null){
                        _eInputState = InputState.free;
                        return;
                    }
                    if(!_scrTmpSelected.isEnable()){
                        _eInputState = InputState.free;
                        return;
                    }
                    _scrTmpSelected.playAnimation(_scrTmpSelected._animations._Select, false);
                    _eInputState = InputState.selected;
                }
                if(tTouch.phase == TouchPhase.Moved){
                    _v2InputTouchLp = tTouch.position;
                }else if(tTouch.phase == TouchPhase.Ended){
                    // Screen y grows upward, so a finger moved up makes first y minus last y fall
                    // below -_iDistance. That sends Direction.down, the row +1 move.
                    if(_v2InputTouchFp.x - _v2InputTouchLp.x > _iDistance){
                        swipeJewel(Direction.left, _scrTmpSelected._iX, _scrTmpSelected._iY);
                    }else if(_v2InputTouchFp.x - _v2InputTouchLp.x < -_iDistance){
                        swipeJewel(Direction.right, _scrTmpSelected._iX, _scrTmpSelected._iY);
                    }else  if(_v2InputTouchFp.y - _v2InputTouchLp.y  < -_iDistance){
                        swipeJewel(Direction.down, _scrTmpSelected._iX, _scrTmpSelected._iY);
                    }else if(_v2InputTouchFp.y - _v2InputTouchLp.y  > _iDistance){
                        swipeJewel(Direction.up, _scrTmpSelected._iX, _scrTmpSelected._iY);
                    }
                }
            }else{
                Input.ResetInputAxes();
                _eInputState = InputState.free;
                return;
            }
        }
    }
    /// <summary>
    /// Unlike touch, the swipe fires while the button is still held, as soon as the drag from the
    /// press point passes _iDistance along its larger axis. Example: press at (100,100) and pointer
    /// at (130,110) gives |30| &gt; |10| and 30 &gt; 17, so the selected jewel swipes right.
    /// </summary>
    private void inputGameMouse(){
        if ( Input.GetMouseButton(_confGame._iStartValue) ) {
            if(_eInputState == InputState.free){
                _v3InputMouse = Input.mousePosition;
                _bGlobalProtection = false;
                resetAutohint();
                _scrMessageController.resetCounter();
                _scrTmpSelected = getSelectedJewel(Input.mousePosition);
                if(_scrTmpSelected == null){
                    // A press that misses a jewel, or lands on a disabled one, resets input and
                    // leaves the state free, so the next held frame tries to select again.
                    Input.ResetInputAxes();
                    _eInputState = InputState.free;
                    return;
                }
                if(!_scrTmpSelected.isEnable()){
                    Input.ResetInputAxes();
                    _eInputState = InputState.free;
                    return;
                }
                _scrTmpSelected.playAnimation(_scrTmpSelected._animations._Select, false);
                _eInputState = InputState.selected;
            }else if(_eInputState == InputState.selected){

                float _igInputDX = Input.mousePosition.x -_v3InputMouse.x;
                float _igInputDY = Input.mousePosition.y -_v3InputMouse.y;

                if(_scrTmpSelected == null){
                    _eInputState = InputState.free;
                    return;
                }
                if(Mathf.Abs(_igInputDX) > Mathf.Abs(_igInputDY)){
                    if(_igInputDX > _iDistance){
                        swipeJewel(Direction.right, _scrTmpSelected._iX, _scrTmpSelected._iY);
                        return;
                    }else if(_igInputDX < -_iDistance){
                        swipeJewel(Direction.left, _scrTmpSelected._iX, _scrTmpSelected._iY);
                        return;
                    }
                }else{
                    if(_igInputDY > _iDistance){
                        swipeJewel(Direction.down, _scrTmpSelected._iX, _scrTmpSelected._iY);
                        return;
                    }else if(_igInputDY < -_iDistance){
                        swipeJewel(Direction.up, _scrTmpSelected._iX, _scrTmpSelected._iY);
                        return;
                    }
                }
            }
        }else{
            Input.ResetInputAxes();
            _eInputState = InputState.free;
        }
    }
    /// <summary>
    /// Casts a physics ray from the main camera through the screen point, out to 100 units. It
    /// returns the Jewel on the first collider hit, or null when nothing is hit or the hit object
    /// has no Jewel.
    /// </summary>
    private Jewel getSelectedJewel(Vector3 _v3Input){
        RaycastHit hit;
        Ray raycast = Camera.main.ScreenPointToRay(_v3Input);
        if (Physics.Raycast(raycast, out hit, 100.0f)) {
                GameObject _goSelectedObj = hit.collider.gameObject;
                 if(_goSelectedObj == null){
                    return null;
                 }
                return _goSelectedObj.GetComponent<Jewel>();
        }
        return null;
    }
    /// <summary>
    /// Checks the pressed cell, then the neighbour one step away in the swipe direction, and swaps
    /// only when isPossibleSwitch accepts that neighbour. isPossibleSwitch stores the neighbour in
    /// _scrTmpSwapped, which switchBalloons then uses. A refused swipe changes nothing except
    /// _ePlayState.
    /// </summary>
    private void swipeJewel(Direction _eDirection, int _iX = -1, int _iY = -1){

        if(!isPossiblePosX(_iX)){
            return;
        }
        if(!isPossiblePosY(_iY)){
            return;
        }
        _ePlayState = GameplayState._eSwap;
        switch(_eDirection){
            case Direction.down:
                if(_iY + 1 >= _confLevel._iTOTAL_ROWS ){
                    return;
                }
                if(!isPossibleSwitch(_iX,_iY+_confGame._iDefIntVal)){
                    return;
                }
                switchBalloons();
                playSound(_acSwap);
            break;
            case Direction.left:
                if(_iX - _confGame._iDefIntVal < 0 ){
                    return;
                }
                if(!isPossibleSwitch(_iX -_confGame._iDefIntVal,_iY)){
                    return;
                }
                switchBalloons();
                playSound(_acSwap);
            break;
            case Direction.right:
                if(_iX + _confGame._iDefIntVal >= _confLevel._iTOTAL_COLS ){
                    return;
                }
                if(!isPossibleSwitch(_iX + _confGame._iDefIntVal,_iY)){
                    return;
                }
                switchBalloons();
                playSound(_acSwap);
            break;
            case Direction.up:
                  if(_iY - _confGame._iDefIntVal < _confGame._iStartValue ){
                    return;
                }
                 if(!isPossibleSwitch(_iX,_iY-_confGame._iDefIntVal)){
                    return;
                }
                switchBalloons();
                playSound(_acSwap);
            break;
        }
    }
    /// <summary>
    /// Accepts only an enabled jewel. As a side effect it records the jewel as _scrTmpSwapped, so
    /// it must run before switchBalloons.
    /// </summary>
    private bool isPossibleSwitch(int _iX, int _iY){
        if(_scrGameObj[_iX,_iY] == null){
        return false;
        }
        if(!_scrGameObj[_iX,_iY].isEnable()){
            return false;
        }
        _scrTmpSwapped = _scrGameObj[_iX,_iY];
        
        return true;
    }
    /// <summary>
    /// Used both for the swap and, from destroyGroupedGameObject, for the swap back. Each jewel
    /// gets the other's current transform position as its target before either moves.
    /// changeSwapMatrix then swaps their cells using the coordinates the jewels still hold.
    /// </summary>
    public void switchBalloons(bool _bSwapBack = true){

        _swapEffect[0].transform.position = new Vector3 (_scrTmpSwapped.transform.position.x, _scrTmpSwapped.transform.position.y, -2.0f);
        _swapEffect[1].transform.position = new Vector3 (_scrTmpSelected.transform.position.x, _scrTmpSelected.transform.position.y, -2.0f);

        _scrTmpSelected.swapProperty(_scrTmpSwapped.transform.position);
        _scrTmpSwapped.swapProperty(_scrTmpSelected.transform.position);
        _scrTmpSelected.startSwap(_bSwapBack);
        _scrTmpSwapped.startSwap(_bSwapBack);
        _swapEffect[0].Play();
        _swapEffect[1].Play();
        changeSwapMatrix(_scrTmpSelected._iX, _scrTmpSelected._iY, _scrTmpSwapped._iX, _scrTmpSwapped._iY);
        resetInput();
    }
    /// <summary>
    /// Swaps both the GameObject and Jewel entries, then writes the new coordinates into the jewels
    /// so that neighbour tests reading _iX and _iY agree with the arrays. Example: jewels at (2,3)
    /// and (3,3) trade cells, and the one now at (3,3) gets _iX 3.
    /// </summary>
    public void changeSwapMatrix(int _iX1, int _iY1, int _iX2, int _iY2){
        GameObject _goTmp =  _goGameObjs[_iX1, _iY1];
        _goGameObjs[_iX1, _iY1] = _goGameObjs[_iX2,_iY2];
        _goGameObjs[_iX2, _iY2] = _goTmp;

        Jewel _scrJwlTmp = _scrGameObj[_iX1, _iY1];
        _scrGameObj[_iX1, _iY1] = _scrGameObj[_iX2,_iY2];
        _scrGameObj[_iX2, _iY2] = _scrJwlTmp;
        _scrGameObj[_iX2, _iY2]._iX = _iX2;
        _scrGameObj[_iX2, _iY2]._iY = _iY2;
        _scrGameObj[_iX1, _iY1]._iX = _iX1;
        _scrGameObj[_iX1, _iY1]._iY = _iY1;
    }
    /// <summary>
    /// One-way copy: the jewel at the first cell is written into the second and given the new
    /// coordinates. The first cell keeps its old reference until another call overwrites it.
    /// </summary>
    public void changeReshuffleMatrix(int _iX, int _iY, int _iX2, int _iY2){
        GameObject _goTmp =  _goGameObjs[_iX, _iY];
        _goGameObjs[_iX2, _iY2] = _goTmp;

        Jewel _scrJwlTmp = _scrGameObj[_iX, _iY];
        _scrGameObj[_iX2, _iY2] = _scrJwlTmp;
        _scrGameObj[_iX2, _iY2]._iX = _iX2;
        _scrGameObj[_iX2, _iY2]._iY = _iY2;
    }
    private void resetInput(){
    }
    /// <summary>
    /// Adds every consecutive same-type jewel in the four directions to _alTestGroup and reports
    /// whether any was found. Creation uses it to reject any colour with even one matching
    /// neighbour.
    /// </summary>
    private bool testGroupObject(ArrayList _alTestGroup, int _iX, int _iY, int _iType){
        _alJewelVertical.Clear();
        _alJewelHorizontal.Clear();
        int _iTestLeft      = testOnLeft(_alJewelHorizontal,    _iX, _iY,_iType, false);
        int _iTestRight     = testOnRight(_alJewelHorizontal,   _iX, _iY,_iType, false);
        int _iTestUp        = testOnUp(_alJewelVertical,        _iX, _iY,_iType, false);
        int _iTestDown      = testOnDown(_alJewelVertical,      _iX, _iY,_iType, false);

        _alTestGroup.AddRange(_alJewelHorizontal);
        _alTestGroup.AddRange(_alJewelVertical);
        return _alTestGroup.Count > _confGame._iStartValue;
    }
    /// <summary>
    /// Counts the same-type run on each side of the cell and acts on the first rule that fits. A
    /// run of five or more through it becomes a 40 bomb, an L or T a 20, and a line of four a 10; a
    /// line of three is queued with no bomb. A new bomb's own cell is taken back out of the queue,
    /// and the result reports whether the queue is non-empty.
    /// </summary>
    private bool finalGroupObject(ArrayList _alTestGroup, int _iX, int _iY, int _iType, bool _bCheckDuplicates = false, bool _bIncMultiplicator = false){
        _alJewelVertical.Clear();
        _alJewelHorizontal.Clear();
        int _iTestLeft      = testOnLeft(_alJewelHorizontal,    _iX, _iY,_iType, _bCheckDuplicates);
        int _iTestRight     = testOnRight(_alJewelHorizontal,   _iX, _iY,_iType, _bCheckDuplicates);
        int _iTestUp        = testOnUp(_alJewelVertical,        _iX, _iY,_iType, _bCheckDuplicates);
        int _iTestDown      = testOnDown(_alJewelVertical,      _iX, _iY,_iType, _bCheckDuplicates);

        // Example: a row of five with the tested jewel in the middle gives left 2 + right 2 = 4.
        // Every other jewel of the run is queued, and comboBomb turns the middle one into code 40.
        if( _iTestLeft + _iTestRight >= 4 || _iTestDown + _iTestUp >= 4){
            _alJewelToDestroy.AddRange( _alJewelVertical);
            _alJewelToDestroy.AddRange( _alJewelHorizontal);
            _alJewelToDestroy.Remove(_scrGameObj[_iX, _iY]);
            comboBomb(_scrGameObj[_iX, _iY], 40);
            return _alJewelToDestroy.Count > _confGame._iStartValue;
        }
        // Example: two matches to the left and two below form an L. Both arms are queued and the
        // corner jewel is protected before it becomes a code 20 bomb.
        if( _iTestLeft + _iTestRight >= 2 && _iTestDown + _iTestUp >= 2){
            _alJewelToDestroy.AddRange( _alJewelVertical);
            _alJewelToDestroy.AddRange( _alJewelHorizontal);
            _alJewelToDestroy.Remove(_scrGameObj[_iX, _iY]);
            _scrGameObj[_iX, _iY]._bIsProtected = true;
            comboBomb(_scrGameObj[_iX, _iY], 20);
            return _alJewelToDestroy.Count > 0;
        }
        // Example: left 1 and right 2 is a row of four. The vertical hits are dropped so only the
        // row goes, the tested jewel becomes a code 10 bomb and editJewelMultiplicator runs on the
        // queue.
        if(_iTestLeft + _iTestRight >= 3){
            _alJewelVertical.Clear();
            _alJewelToDestroy.AddRange( _alJewelVertical);
            _alJewelToDestroy.AddRange( _alJewelHorizontal);
            _alJewelToDestroy.Remove(_scrGameObj[_iX, _iY]);
            _scrGameObj[_iX, _iY]._bIsProtected = true;
            comboBomb(_scrGameObj[_iX, _iY], 10);
            editJewelMultiplicator(_alJewelToDestroy);
            return _alJewelToDestroy.Count > 0;
        }
        if( _iTestDown + _iTestUp >= 3){
            _alJewelHorizontal.Clear();
            _alJewelToDestroy.AddRange( _alJewelVertical);
            _alJewelToDestroy.AddRange( _alJewelHorizontal);
            _alJewelToDestroy.Remove(_scrGameObj[_iX, _iY]);
            _scrGameObj[_iX, _iY]._bIsProtected = true;
            comboBomb(_scrGameObj[_iX, _iY], 10);
            editJewelMultiplicator(_alJewelToDestroy);
            return _alJewelToDestroy.Count > 0;
        }
        if( _iTestLeft == 1 && _iTestRight == 1 && _iTestDown == 1 && _iTestUp == 1 ){
            _alJewelToDestroy.AddRange( _alJewelVertical);
            _alJewelToDestroy.AddRange( _alJewelHorizontal);
            _alJewelToDestroy.Remove(_scrGameObj[_iX, _iY]);
            _scrGameObj[_iX, _iY]._bIsProtected = true;
            comboBomb(_scrGameObj[_iX, _iY], 20);
            editJewelMultiplicator(_alJewelToDestroy);
            return _alJewelToDestroy.Count > 0;
        }
        // A plain line of three: the tested jewel joins its two partners in the queue, and no bomb
        // is made.
        if( _iTestLeft + _iTestRight == 2 ){
            _alJewelVertical.Clear();
            _alJewelHorizontal.Add(_scrGameObj[_iX, _iY]);
            _alJewelToDestroy.AddRange(_alJewelHorizontal);
            return _alJewelToDestroy.Count > 0;
        }
        if( _iTestDown + _iTestUp == 2 ){
            _alJewelHorizontal.Clear();
            _alJewelVertical.Add(_scrGameObj[_iX, _iY]);
            _alJewelToDestroy.AddRange(_alJewelVertical);
            return _alJewelToDestroy.Count > 0;
        }
        // No group here: both lists are emptied, so the result only reports whether the queue
        // already held jewels. A call made after another has queued jewels therefore returns true
        // even when this cell forms no group.
        _alJewelVertical.Clear();
        _alJewelHorizontal.Clear();
        _alJewelToDestroy.AddRange( _alJewelHorizontal);
        _alJewelToDestroy.AddRange( _alJewelVertical);
        return _alJewelToDestroy.Count >= 1;
    }
    /// <summary>
    /// Turns the jewel into a bomb of code _iBonus. A jewel already holding a 10 or 20 bomb first
    /// fires it while taking the new code, and a 40 only has its multiplier zeroed. An escape
    /// object (50) scores as escaped, counts one escape, swaps its code for the new bomb and
    /// returns early. Otherwise, in block mode, the block under the new bomb is destroyed.
    /// </summary>
    private void comboBomb(Jewel _tmpJewel, int _iBonus){
        _bGlobalProtection = true;
        if(_tmpJewel._iBonus == 10){
            transformBombClassicExplosion(_tmpJewel._iX, _tmpJewel._iY, _iBonus, true);
        }else if(_tmpJewel._iBonus == 20){
            transformBombCrossExplosion(_tmpJewel._iX, _tmpJewel._iY,_iBonus, true);
        }else if(_tmpJewel._iBonus == 40){
            _tmpJewel.setMultiplicator(0);
        }else if(_tmpJewel._iBonus == 50){
            Debug.Log("ano stalo sa");
            _scrSceneController.incScore(_scoreSystem._iScoreEscape);
            _scrSceneController.updateEscapeCount(_confGame._iDefIntVal);
            _scrGameObjExplosion[_tmpJewel._iX, _tmpJewel._iY].playExplosion(JewelExplosion.ExplosionType.classic, _scrGameObj[_tmpJewel._iX, _tmpJewel._iY]._iType, true, _scoreSystem._iScoreEscape, _tmpJewel._iX % 2 == 0);
            if(_iBonus == 10){
                _tmpJewel._iBonus = 0;
                _tmpJewel.setBombByBonus(10);
            }else if(_iBonus == 20){
                _tmpJewel._iBonus = 0;
                _tmpJewel.setBombByBonus(20);
            }else if(_iBonus == 40){
                _tmpJewel._iBonus = 0;
                _tmpJewel.setMultiplicator(0);
                _tmpJewel.setBombByBonus(40);
           }
           _tmpJewel._bIsProtected = true;
            return ;
        }
        _tmpJewel._bIsProtected = true;
        _tmpJewel.setBombByBonus(_iBonus);
        if(_scrSceneController.isModeBlock() && _scrGameTile[_tmpJewel._iX, _tmpJewel._iY] != null){
            _scrGameTile[_tmpJewel._iX, _tmpJewel._iY].destroyBlock();
        }
    }
    /// <summary>
    /// Calls incMultiplicator(0) on every jewel in the given list, here the destruction queue after
    /// a four-in-a-row.
    /// </summary>
    private void editJewelMultiplicator(ArrayList _alJewelEdit){
        for(int i=_confGame._iStartValue; i < _alJewelEdit.Count; i++){
            (_alJewelEdit[i] as Jewel).incMultiplicator(0);
        }
    }
    /// <summary>
    /// Cascade pass that runs after the board refills. It scans columns left to right and each
    /// column from the top row index down. A jewel in no group yet is tested with finalGroupObject,
    /// and groups of three or more join _alComboTestGroup with the current global multiplier, which
    /// then rises. A jewel met again inside a found group is checked for an L, T or plus shape and
    /// may become a 20 bomb.
    /// </summary>
    private void checkForCombo(){
        ArrayList _alComboTestGroup = new ArrayList();
        ArrayList _alCombo = new ArrayList();
        bombTest.Clear();
        _alCombo.Clear();
        for(int iX = _confGame._iStartValue; iX < _confLevel._iTOTAL_COLS;iX++){
            for(int iY = _confLevel._iTOTAL_ROWS-1; iY >= _confGame._iStartValue;iY--){
                if(_scrGameObj[iX, iY] == null){
                    continue;
                }
                if(!_scrGameObj[iX, iY].isEnable()){
                    continue;
                }
                // isJewelOnGroup reads only _alJewelToDestroy. Because the other branch clears it
                // before each test, it holds just the group found by the most recent
                // finalGroupObject call.
                if(isJewelOnGroup(_scrGameObj[iX, iY])){
                    // A jewel already absorbed into a bomb's cluster in this pass is skipped, so
                    // one cluster yields one bomb.
                    if(bombTest.Contains(_scrGameObj[iX, iY]))
                    {
                        continue;
                    }
                    ArrayList _alTestGroup = new ArrayList();
                    ArrayList _alVertical = new ArrayList();
                    int _iTestLeft      = testOnLeft(_alTestGroup,    iX, iY, _scrGameObj[iX, iY]._iType, false);
                    int _iTestRight     = testOnRight(_alTestGroup,   iX, iY, _scrGameObj[iX, iY]._iType, false);
                    int _iTestUp        = testOnUp(_alVertical,     iX, iY, _scrGameObj[iX, iY]._iType, false);
                    int _iTestDown      = testOnDown(_alVertical,   iX, iY, _scrGameObj[iX, iY]._iType, false);
                    if( _iTestLeft + _iTestRight >= 2 && _iTestDown + _iTestUp >= 2)
                    {
                        bombTest.AddRange(_alTestGroup);
                        bombTest.AddRange(_alVertical);
                        _alJewelToDestroy.Remove(_scrGameObj[iX, iY]);
                        _scrGameObj[iX, iY]._bIsProtected = true;
                        comboBomb(_scrGameObj[iX, iY], 20);
                        _alCombo.Add(_scrGameObj[iX, iY]);
                    }
                    else if( _iTestLeft == 1 && _iTestRight == 1 && _iTestDown == 1 && _iTestUp == 1 )
                    {
                        bombTest.AddRange(_alTestGroup);
                        bombTest.AddRange(_alVertical);
                        _alJewelToDestroy.Remove(_scrGameObj[iX, iY]);
                        _scrGameObj[iX, iY]._bIsProtected = true;
                        comboBomb(_scrGameObj[iX, iY], 20);
                        _alCombo.Add(_scrGameObj[iX, iY]);
                    }

                }else{

                    // Clearing here makes _alJewelToDestroy hold only what finalGroupObject finds
                    // for this cell. Groups are kept across the scan in _alComboTestGroup instead.
                    _alJewelToDestroy.Clear();
                    _alJewelTestGroup.Clear();
                    if(isJewelOnComboGroup(_alComboTestGroup, _scrGameObj[iX, iY])){
                    if(bombTest.Contains(_scrGameObj[iX, iY]))
                    {
                        continue;
                    }
                    ArrayList _alTestGroup = new ArrayList();
                    ArrayList _alVertical = new ArrayList();
                    int _iTestLeft      = testOnLeft(_alTestGroup,    iX, iY, _scrGameObj[iX, iY]._iType, false);
                    int _iTestRight     = testOnRight(_alTestGroup,   iX, iY, _scrGameObj[iX, iY]._iType, false);
                    int _iTestUp        = testOnUp(_alVertical,     iX, iY, _scrGameObj[iX, iY]._iType, false);
                    int _iTestDown      = testOnDown(_alVertical,   iX, iY, _scrGameObj[iX, iY]._iType, false);

                    if( _iTestLeft + _iTestRight >= 2 && _iTestDown + _iTestUp >= 2)
                    {
                        bombTest.AddRange(_alTestGroup);
                        bombTest.AddRange(_alVertical);
                        _alJewelToDestroy.Remove(_scrGameObj[iX, iY]);
                           _scrGameObj[iX, iY]._bIsProtected = true;
                        comboBomb(_scrGameObj[iX, iY], 20);
                        _alCombo.Add(_scrGameObj[iX, iY]);
                    }
                    else if( _iTestLeft == 1 && _iTestRight == 1 && _iTestDown == 1 && _iTestUp == 1 )
                    {
                        bombTest.AddRange(_alTestGroup);
                        bombTest.AddRange(_alVertical);
                        _alJewelToDestroy.Remove(_scrGameObj[iX, iY]);
                        _scrGameObj[iX, iY]._bIsProtected = true;
                        comboBomb(_scrGameObj[iX, iY], 20);
                        _alCombo.Add(_scrGameObj[iX, iY]);
                    }
                    }else{

                    finalGroupObject(_alJewelTestGroup, iX, iY, _scrGameObj[iX, iY]._iType, true, true);
                    // Example: a cascade forms three reds while _iGlobalMultiplicator is 2. Each
                    // red gets multiplier 2, the message counter advances, and the next group
                    // found in this pass gets 3.
                    if(_alJewelToDestroy.Count >= 3){
                        _alComboTestGroup.AddRange(_alJewelToDestroy);

                        _scrMessageController.updateCounter();
                        for (int i = _confGame._iStartValue ; i < _alJewelToDestroy.Count ; i++) {
                            (_alJewelToDestroy[i] as Jewel).setMultiplicator(_iGlobalMultiplicator);
                        }
                        if(_alJewelToDestroy.Count > 0){
                            _iGlobalMultiplicator++;
                        }
                    }
                }
                }
            }
        }
        // Jewels promoted to bombs are taken out of the combo set and the queue so they survive.
        // i-- keeps the loop from skipping the element that shifts into the freed slot.
        for(int i =_confGame._iStartValue; i < _alComboTestGroup.Count;i++){
            Jewel _comboJewel = _alComboTestGroup[i] as Jewel;
            if(_alCombo.Contains(_comboJewel)){
                _alComboTestGroup.Remove(_comboJewel);
                _alJewelToDestroy.Remove(_comboJewel);
                i--;
            }
        }
        eliminateDuplicates(_alComboTestGroup);
    }
    /// <summary>
    /// Rebuilds the destruction queue from the given list, dropping nulls and repeats. A non-empty
    /// result keeps protection raised and arms another combo pass, so cascades repeat until a pass
    /// finds nothing. An empty result drops protection and ends the chain.
    /// </summary>
    private void eliminateDuplicates(ArrayList _alNeedEdit){
        ArrayList _newList = new ArrayList();
        foreach (object item in _alNeedEdit ){
            if(!_newList.Contains(item)){
                if(item != null){
                    _newList.Add(item);
                }
            }
        }
        _alJewelToDestroy.Clear();
        _alJewelToDestroy.AddRange(_newList);
        setCheckCombo(false);
        if(_alJewelToDestroy.Count > 0){
            _bGlobalProtection = true;
        } else{
            _bGlobalProtection = false;
        }
        _bCheckForCombo = _alJewelToDestroy.Count > 0;
    }
    /// <summary>
    /// True when _alJewelToDestroy contains the jewel. An empty queue gives false without any test.
    /// </summary>
    private bool isJewelOnGroup(Jewel _scrTmpJewel){
        for (int i = _confGame._iStartValue ; i < _alJewelToDestroy.Count ; i++) {
            if(_alJewelToDestroy.Contains(_scrTmpJewel)){
               return true;
            }
        }
        return false;
    }
    /// <summary>
    /// True when the given list contains the jewel. An empty list gives false.
    /// </summary>
    private bool isJewelOnComboGroup(ArrayList _alTargetGroup,Jewel _scrTmpJewel){
            for (int i = _confGame._iStartValue ; i < _alTargetGroup.Count ; i++) {
        if(_alTargetGroup.Contains(_scrTmpJewel)){
            return true;
        }
        }
        return false;
    }
    /// <summary>
    /// Resolves a finished swap in this order: two spectrum bombs fire bombDoubleSpectum, and one
    /// spectrum whose partner is not a downfall object bursts on the partner's colour. Two other
    /// non-zero codes, neither 60, try prepareBonusCombination; otherwise both jewels are grouped
    /// normally. Each resolved move calls updateMoves and, in escape mode, arms rise and add. A
    /// swap that groups nothing is swapped back.
    /// </summary>
    private bool destroyGroupedGameObject(Jewel _jSelected, Jewel _jSwaped){
        if(_jSelected == null){
            return false;
        }
        if(_jSwaped == null){
            return false;
        }

        // With code 0 both jewels are destroyed as plain jewels if a fireball or blast queues
        // them. destroyJewel would pass over them while they still held 40.
        if(_jSelected._iBonus == 40 && _jSwaped._iBonus == 40){
            _jSelected._iBonus = 0;
            _jSwaped._iBonus = 0;
            bombDoubleSpectum(_jSelected._iX,_jSelected._iY);
            _scrSceneController.updateMoves();
            if(_scrSceneController.isModeEscape()){
                _bEnableRise = _bEnableRiseAdd = true;
            }
            _scrTmpSelected = null;
            _scrTmpSwapped = null;
            return false;
        }
        // A spectrum swapped with a downfall object (60) skips both branches and the bonus-pair
        // test below, so that pair goes to normal grouping.
        if(_jSelected._iBonus == 40 || _jSwaped._iBonus == 40){
            if(_jSelected._iBonus == 40){
                if(_jSwaped._iBonus != 60){
            _jSelected._iBonus = 0;
                    bombSpectrumExplosion(_jSelected._iX,_jSelected._iY,_jSwaped._iType, _jSwaped._iBonus);
                    _scrSceneController.updateMoves();
                    if(_scrSceneController.isModeEscape()){
                        _bEnableRise = _bEnableRiseAdd = true;
                    }
                    _scrTmpSelected = null;
                    _scrTmpSwapped = null;
                    return false;
                }
            }else if(_jSwaped._iBonus == 40){
                     if(_jSelected._iBonus != 60){
                _jSwaped._iBonus = 0;
                        bombSpectrumExplosion(_jSwaped._iX,_jSwaped._iY,_jSelected._iType, _jSelected._iBonus);
                        _scrSceneController.updateMoves();
                        if(_scrSceneController.isModeEscape()){
                            _bEnableRise = _bEnableRiseAdd = true;
                        }
                        _scrTmpSelected = null;
                        _scrTmpSwapped = null;
                        return false;
                }
            }
        }

        if(_jSelected._iBonus != 0 && _jSwaped._iBonus != 0 && _jSelected._iBonus != 60 && _jSwaped._iBonus != 60 ){
            if(prepareBonusCombination(_jSelected,_jSwaped)){
                _scrSceneController.updateMoves();
                if(_scrSceneController.isModeEscape()){
                    _bEnableRise = _bEnableRiseAdd = true;
                }
                _scrTmpSelected = null;
                _scrTmpSwapped = null;
               return false;
           }
        }

        // The selected jewel's group scores at multiplier 1 and the counter moves to 2. Jewels the
        // swapped group adds that still have multiplier 0 get 2 when both groups formed. When only
        // the swapped group formed, they get the counter, which is still 1.
        ArrayList _alGroup = new ArrayList();
        ArrayList _alGroupSwaped = new ArrayList();
        _alJewelToDestroy.Clear();
        _ePlayState = GameplayState._eGroup;
        bool _bGroup = finalGroupObject(_alGroup, _jSelected._iX,_jSelected._iY,_jSelected._iType,false, false);
        _iGlobalMultiplicator = 1;
        if(_bGroup){
        for (int i = _confGame._iStartValue ; i < _alJewelToDestroy.Count ; i++) {
            (_alJewelToDestroy[i] as Jewel).setMultiplicator(_iGlobalMultiplicator);
        }
            _iGlobalMultiplicator++;
        }
        // This call appends to the same queue, so whenever the first group formed it reports true
        // too (see the no-group ending of finalGroupObject).
        bool _bGroupSwaped = finalGroupObject(_alGroupSwaped, _jSwaped._iX,_jSwaped._iY,_jSwaped._iType,_bGroup);
        if(_bGroupSwaped){
            bool _bEditMulti = false;
            for (int i = _confGame._iStartValue ; i < _alJewelToDestroy.Count ; i++) {
                Jewel _tmpJewel = _alJewelToDestroy[i] as Jewel;
                if(_tmpJewel.getMultiplicator() == 0){
                    _bEditMulti = true;
                   if(!_bGroup){
                    _tmpJewel.setMultiplicator(_iGlobalMultiplicator);
                   }else{
                    _tmpJewel.setMultiplicator(2);
                   }
                }
            }
            if(_bEditMulti){
               _iGlobalMultiplicator++;
            }
        }
        // Neither jewel grouped: switchBalloons runs again on the same pair, moving both back and
        // restoring their cells, with the swap-back sound.
        if(!_bGroup && !_bGroupSwaped){
            _ePlayState = GameplayState._eSwapback;
            switchBalloons();
            playSound(_acSwapBack);
            _scrTmpSelected = null;
            _scrTmpSwapped = null;
            return false;
        }
        if(_bGroup || _bGroupSwaped){
            _scrSceneController.updateMoves();
            if(_scrSceneController.isModeEscape()){
                _bEnableRise = _bEnableRiseAdd = true;
            }
            _scrTmpSelected = null;
            _scrTmpSwapped = null;
            return false;
        }
        _ePlayState = GameplayState._eDestroy;
        _scrTmpSelected = null;
        _scrTmpSwapped = null;
        _bGlobalProtection = false;
        return true;
    }
    /// <summary>
    /// Maps a pair of bomb codes to a combined effect. Two classics make a 5x5 blast, a classic
    /// with a cross makes a cross plus a ring blast, and two crosses make a three-wide cross. Pairs
    /// it does not list, such as an escape object (50) with a classic bomb, return false and the
    /// swap falls through to normal grouping.
    /// </summary>
    private bool prepareBonusCombination (Jewel _jSelected, Jewel _jSwaped){
        if(_jSelected._iBonus == 10 && _jSwaped._iBonus == 10){
            bombCombClassic2x(_jSelected._iX,_jSelected._iY,_jSwaped._iX,_jSwaped._iY);
            return true;
        }
        if(_jSelected._iBonus == 10 && _jSwaped._iBonus == 20){
             bombCombClassicCross(_jSelected._iX,_jSelected._iY,_jSwaped._iX,_jSwaped._iY, false);
            return true;
        }
        if(_jSelected._iBonus == 20 && _jSwaped._iBonus == 10){
            bombCombClassicCross(_jSelected._iX,_jSelected._iY,_jSwaped._iX,_jSwaped._iY, true);
            return true;
        }
        if(_jSelected._iBonus == 20 && _jSwaped._iBonus == 20){
            _jSelected._iBonus = _jSwaped._iBonus = 0;
            bombCombCross2x(_jSelected._iX,_jSelected._iY);
            return true;
        }

        if(_jSelected._iBonus == 40 && _jSwaped._iBonus == 10){
            bombSpectrumExplosion(_jSelected._iX,_jSelected._iY,_jSwaped._iType, _jSwaped._iType);
            return true;
        }
        if(_jSwaped._iBonus == 10 && _jSelected._iBonus == 40){
            bombSpectrumExplosion (_jSwaped._iX,_jSwaped._iY,_jSelected._iType, _jSelected._iType);
            return true;
        }
        if(_jSelected._iBonus == 40 && _jSwaped._iBonus == 20){
            bombSpectrumExplosion (_jSelected._iX,_jSelected._iY,_jSwaped._iType, _jSwaped._iType);
            return true;
        }
        if(_jSelected._iBonus == 40 && _jSwaped._iBonus == 40){
            return true;
        }
        return false;
    }
    /// <summary>
    /// Counts the hint delay down by frame time. While it counts, a still board with no stored hint
    /// for which the hint controller finds none starts a reshuffle. That query fills
    /// _alJewelHintArray when it succeeds, so it runs once per reset. When the delay runs out, the
    /// hint plays once. Example: with _fHintDelay 5, the hint shows after about five quiet seconds.
    /// </summary>
    private bool updateAutohint(){
        if(_fTimeToShowHint > 0){
            if(_alJewelHintArray.Count == 0 && !isPossibleAutohint() && _iTotalMovingJewels == 0  && _iTotalJewelWaitingToRespawn == 0 && _iTotalRunningExplosion  == 0){
                playReshuffle();
                resetAutohint();
            }
            _fTimeToShowHint -= Time.deltaTime;
        }else if(_fTimeToShowHint != -100){
            playAutohint();
            _fTimeToShowHint = -100;
        }
        return true;
    }
    private void playAutohint(){
        for (int i = _confGame._iStartValue ; i < _alJewelHintArray.Count ; i++) {
            (_alJewelHintArray[i] as Jewel).playAutohint();
        }
    }
    /// <summary>
    /// Appends whatever combination the hint controller returns, so the list doubles as the stored
    /// hint for playAutohint.
    /// </summary>
    private bool isPossibleAutohint(){
        _alJewelHintArray.AddRange(_scrHintController.getHintConmbination());
        return _alJewelHintArray.Count > 0;
    }
    /// <summary>
    /// Plays Touchdown on each hinted jewel to end its hint animation, then empties the list and
    /// restarts the delay. Every press, restart and busy board frame comes through here.
    /// </summary>
    public void resetAutohint()
    {
        for (int i = _confGame._iStartValue; i < _alJewelHintArray.Count; i++)
        {            
            (_alJewelHintArray[i] as Jewel).playAnimation((_alJewelHintArray[i] as Jewel)._animations._Touchdown, false);
        }
        _alJewelHintArray.Clear();
        _fTimeToShowHint = _confGame._fHintDelay;
    }
    /// <summary>
    /// Does nothing while a reshuffle runs or during the happy moment. Otherwise it shows the
    /// no-moves message, starts the reshuffle and arms a combo pass so matches the reshuffle
    /// creates get cleared.
    /// </summary>
    void playReshuffle()
    {
        if (!_scrReshuffleController.isProgress() && _iActualGameState != _STATE_HAPPY)
        {
            _scrMessageController.PlayMessage(MessageController.M_NO_MORE_MOVES);
            _scrReshuffleController.PlayReshuffle();
            _bCheckForCombo = true;
        }
    }
    /// <summary>
    /// Recursive run counter: returns how many consecutive jewels of _iType lie to the left, adding
    /// each to the list, and stops at column 0, an empty cell or another type. Example: with types
    /// A, A, B in columns 0 to 2, a test for A from column 3 gives 0 because column 2 is B, while
    /// from column 2 it gives 2.
    /// </summary>
    private int testOnLeft  (ArrayList _alTestGroup, int _iX, int _iY,int _iType, bool _bExists = false)
    {
        if(_iX == 0){
            return 0;
        }
        Jewel _testedJewel = _scrGameObj[_iX-1, _iY ];
        if(!test(_testedJewel, _iType)){
            return 0;
        }
        _alTestGroup.Add(_testedJewel);
        return 1 + testOnLeft(_alTestGroup, (_iX-1),_iY, _iType, false);
    }
    /// <summary>
    /// Mirror of testOnLeft toward higher column indexes, stopping at the last column.
    /// </summary>
    private int testOnRight (ArrayList _alTestGroup, int _iX, int _iY, int _iType, bool _bExists = false)
    {
        if(_iX == _confLevel._iTOTAL_COLS -1){
            return 0;
        }
        Jewel _testedJewel = _scrGameObj[_iX+1, _iY ];
        if(!test(_testedJewel, _iType)){
            return 0;
        }
        _alTestGroup.Add(_testedJewel);
        return 1 + testOnRight(_alTestGroup,(_iX +1) ,_iY,_iType, false);
    }
    /// <summary>
    /// Counts toward higher row indexes, stopping at the last row. This matches Direction.down's
    /// row +1 step only in index terms.
    /// </summary>
    private int testOnUp    (ArrayList _alTestGroup, int _iX, int _iY, int _iType, bool _bExists = false)
    {
        if(_iY == _confLevel._iTOTAL_ROWS -1){
            return 0;
        }
        Jewel _testedJewel = _scrGameObj[_iX, _iY+1 ];
        if(!test(_testedJewel, _iType)){
            return 0;
        }
        _alTestGroup.Add(_testedJewel);
        return 1 + testOnUp(_alTestGroup, _iX,(_iY+1),_iType, false);
    }
    /// <summary>
    /// Counts toward lower row indexes, stopping at row 0.
    /// </summary>
    private int testOnDown  (ArrayList _alTestGroup, int _iX, int _iY, int _iType, bool _bExists = false)
    {
        if(_iY == 0){
            return 0;
        }
        Jewel _testedJewel = _scrGameObj[_iX, _iY-1 ];
        if(!test(_testedJewel, _iType)){
            return 0;
        }
        _alTestGroup.Add(_testedJewel);
        return 1 + testOnDown(_alTestGroup, _iX,(_iY -1),_iType, false);
    }
    /// <summary>
    /// A missing jewel or another type ends a run. Jewels match on _iType alone, whatever their
    /// bonus code or enabled state.
    /// </summary>
    private bool test(Jewel _testedJewel, int _iType){
        if(_testedJewel == null){
            return false;
        }
        if(_iType != _testedJewel._iType){
            return false;
        }
        return true;
    }
    /// <summary>
    /// Treats the list as a queue: index 0 is processed and removed each round, and i-- brings the
    /// index back to 0. Every shown call passes the _alJewelToDestroy field itself, so jewels that
    /// bombs append while it runs are handled in this same call. Returns true if any jewel was
    /// processed.
    /// </summary>
    private bool destroyJewels(ArrayList _alJewelToDestroy){
        bool _bTrue = false;
        if(_alJewelToDestroy.Count == 0){
            return _bTrue;
        }
        for(int i = 0; i < _alJewelToDestroy.Count; i++){
            Jewel _tmpJewel = _alJewelToDestroy[i] as Jewel;
            if(_tmpJewel == null){
                _alJewelToDestroy.Remove(_tmpJewel);
                i--;
                continue;
            }
            destroyJewel(_tmpJewel._iX, _tmpJewel._iY);
            _alJewelToDestroy.Remove(_tmpJewel);
            i--;
            _bTrue = true;
        }
        return _bTrue;
    }
    /// <summary>
    /// Skips cells out of range and jewels that are disabled or protected, then acts on the bonus
    /// code. Plain and escape jewels are destroyed singly, classic and cross bombs explode, and
    /// spectrum and downfall jewels are left alone. A bomb's blast zeroes its code and queues its
    /// own cell, so the bomb itself is destroyed singly later in the same drain.
    /// </summary>
    private void destroyJewel(int _iX, int _iY ){
        if(!isPossiblePosX(_iX)){
            return;
        }
        if(!isPossiblePosY(_iY)){
            return;
        }
        if(!_scrGameObj[_iX,_iY].isEnable()){
            return;
        }
        if(_scrGameObj[_iX,_iY].isProtected()){
            return;
        }
        switch(_scrGameObj[_iX,_iY]._iBonus){
            case 0:
                destroyOnlyOne(_iX, _iY);
            break;
            case 10:
                bombClassicExplosion( _iX,  _iY);
            break;
            case 20:
                bombCrossExplosion( _iX,  _iY);
            break;
            case 40:
            break;
            case 50:
                destroyOnlyOne(_iX, _iY);
            break;
            case 60:
                
            break;
        }
    }
    /// <summary>
    /// Scores and explodes one jewel: its multiplier times _iScoreJewel, plus _iScoreBlock in block
    /// mode when the block under it breaks. In escape mode an escape object instead scores
    /// _iScoreEscape flat and adds _iDefIntVal escapes. Bomb victims carry multiplier 0 and score
    /// nothing here. Example: multiplier 2 with _iScoreJewel 10 would add 20.
    /// </summary>
    private void destroyOnlyOne(int _iX, int _iY ){
        if(_scrSceneController.isModeBlock()){
            if(_scrGameTile[_iX, _iY] != null &&  _scrGameTile[_iX, _iY].destroyBlock()){
                _scrSceneController.incScore((_scrGameObj[_iX, _iY].getMultiplicator()*_scoreSystem._iScoreJewel +_scoreSystem._iScoreBlock));
                _scrGameObjExplosion[_iX, _iY].playExplosion(JewelExplosion.ExplosionType.classic, _scrGameObj[_iX, _iY]._iType, true, (_scrGameObj[_iX, _iY].getMultiplicator()*_scoreSystem._iScoreJewel +_scoreSystem._iScoreBlock) , (_iX % 2 == 0) );
            }else{
                _scrSceneController.incScore(_scrGameObj[_iX, _iY].getMultiplicator()*_scoreSystem._iScoreJewel );
                _scrGameObjExplosion[_iX, _iY].playExplosion(JewelExplosion.ExplosionType.classic,    _scrGameObj[_iX, _iY]._iType, true, _scrGameObj[_iX, _iY].getMultiplicator()*_scoreSystem._iScoreJewel , (_iX % 2 == 0) );
            }
        }else if(_scrSceneController.isModeEscape()){
            if(_scrGameObj[_iX, _iY]._iBonus == 50){
                _scrSceneController.incScore(_scoreSystem._iScoreEscape);
                _scrSceneController.updateEscapeCount(_confGame._iDefIntVal);
                _scrGameObjExplosion[_iX, _iY].playExplosion(JewelExplosion.ExplosionType.classic, _scrGameObj[_iX, _iY]._iType, true, _scoreSystem._iScoreEscape, (_iX % 2 == 0) );
            }else{
                _scrSceneController.incScore(_scrGameObj[_iX, _iY].getMultiplicator()*_scoreSystem._iScoreJewel  );
                _scrGameObjExplosion[_iX, _iY].playExplosion(JewelExplosion.ExplosionType.classic, _scrGameObj[_iX, _iY]._iType, true, ( _scrGameObj[_iX, _iY].getMultiplicator()*_scoreSystem._iScoreJewel ) , (_iX % 2 == 0) );
            }
        }else{
            _scrSceneController.incScore((_scrGameObj[_iX, _iY].getMultiplicator()*_scoreSystem._iScoreJewel) );
            _scrGameObjExplosion[_iX, _iY].playExplosion(JewelExplosion.ExplosionType.classic, _scrGameObj[_iX, _iY]._iType, true, ( _scrGameObj[_iX, _iY].getMultiplicator()*_scoreSystem._iScoreJewel ) , (_iX % 2 == 0) );
        }
        _scrGameObj[_iX, _iY].destroyJewel();
    }
    /// <summary>
    /// Queues the 3x3 square centred on the bomb, including the bomb's own cell once its code is 0.
    /// It skips cells off the board, not destroyable or flagged protected, and sets each victim's
    /// multiplier to 0. The flat score is 720, or 2100 with the cross_classic effect when
    /// bombCombClassicCross sets _bCombine. Example: a bomb at (0,0) reaches only (0,0), (0,1),
    /// (1,0) and (1,1).
    /// </summary>
    public void bombClassicExplosion( int _iX, int _iY, bool _bPlayExplosion = true, bool _bCombine = false){
        _scrSceneController.ShakeCamera();
        _scrGameObj[_iX, _iY]._iBonus = 0;
        if(_bPlayExplosion){
            if(!_bCombine){
                _scrGameObjExplosion[_iX, _iY].playExplosion(JewelExplosion.ExplosionType.around, _scrGameObj[_iX, _iY]._iType , true, 720 ,(_iX % 2 == 0));
                _scrSceneController.incScore(720);
            }else{
                _scrGameObjExplosion[_iX, _iY].playExplosion(JewelExplosion.ExplosionType.cross_classic, _scrGameObj[_iX, _iY]._iType, true, 2100 , (_iX % 2 == 0) );
                _scrSceneController.incScore(2100);
            }
        }
        for(int i= _iX-1; i < _iX+2; i++){
            for(int n = _iY-1; n < _iY+2; n++){
                if(!isPossiblePosX(i)){
                    continue;
                }
                if(!isPossiblePosY(n)){
                    continue;
                }
                if(!isPossibleToDestroy(i,n)){
                    continue;
                }
                if(_scrGameObj[i, n]._bIsProtected){
                    continue;
                }
                   _scrGameObj[i, n].setMultiplicator(0);
                _alJewelToDestroy.Add(_scrGameObj[i, n]);
            }
        }
    }
    /// <summary>
    /// Same 3x3 blast, but the centre jewel takes the new bomb code instead of 0 and is removed
    /// from the queue at the end, so it stays on the board as the new bomb.
    /// </summary>
    public void transformBombClassicExplosion( int _iX, int _iY, int _iNewBonus, bool _bPlayExplosion = true){
        _scrSceneController.ShakeCamera();
        _scrGameObj[_iX, _iY]._iBonus = _iNewBonus;
         _scrGameObj[_iX, _iY].setBombByBonus(_iNewBonus);
        if(_bPlayExplosion){
            _scrGameObjExplosion[_iX, _iY].playExplosion(JewelExplosion.ExplosionType.around, _scrGameObj[_iX, _iY]._iType , true, 720 , (_iX % 2 == 0));
            _scrSceneController.incScore(720);
        }
        for(int i= _iX-1; i < _iX+2; i++){
            for(int n = _iY-1; n < _iY+2; n++){
                if(!isPossiblePosX(i)){
                    continue;
                }
                if(!isPossiblePosY(n)){
                    continue;
                }
                if(!isPossibleToDestroy(i,n)){
                    continue;
                }
                if(_scrGameObj[i, n]._bIsProtected){
                    continue;
                }
                _scrGameObj[i, n].setMultiplicator(0);
                _alJewelToDestroy.Add(_scrGameObj[i, n]);
            }
        }
        _alJewelToDestroy.Remove(_scrGameObj[_iX, _iY]);
    }
    /// <summary>
    /// Clears both bomb codes, pays 2100 once and destroys the 5x5 square around the first bomb
    /// directly through destroyJewel rather than queuing it. Example: a centre at (4,4) covers
    /// columns and rows 2 to 6, so the adjacent partner goes too, as a plain jewel.
    /// </summary>
    public void bombCombClassic2x(int _iX, int _iY,int _iX2, int _iY2){
        _scrSceneController.ShakeCamera();
        _scrGameObj[_iX, _iY]._iBonus = 0;
        _scrGameObj[_iX2, _iY2]._iBonus = 0;
        _scrGameObjExplosion[_iX, _iY].playExplosion(JewelExplosion.ExplosionType.around, _scrGameObj[_iX, _iY]._iType , true, 2100, (_iX % 2 == 0));
        _scrSceneController.incScore(2100);
        for(int i= _iX-2; i < _iX+3; i++){
            for(int n = _iY-2; n < _iY+3; n++){
                if(!isPossiblePosX(i)){
                    continue;
                }
                if(!isPossiblePosY(n)){
                    continue;
                }
                if(!isPossibleToDestroy(i,n)){
                    continue;
                }
                if(_scrGameObj[i, n]._bIsProtected){
                    continue;
                }
                  _scrGameObj[i, n].setMultiplicator(0);
                destroyJewel(i,n);
            }
        }
    }
    /// <summary>
    /// Pays 1350 and queues the bomb's whole row and column through the four walks. Each walk
    /// begins at the bomb's own cell, so that cell is included once its code is 0.
    /// </summary>
    public void bombCrossExplosion( int _iX, int _iY, bool _bPlayExplosion = true){
        _scrSceneController.ShakeCamera();
        _scrGameObj[_iX, _iY]._iBonus = 0;
        if(_bPlayExplosion){
            _scrGameObjExplosion[_iX, _iY].playExplosion(JewelExplosion.ExplosionType.cross, _scrGameObj[_iX, _iY]._iType , true, 1350 ,( _iX % 2 == 0) );
            _scrSceneController.incScore(1350);
        }
        crossRowLeft(_iX, _iY);
        crossRowRight(_iX, _iY);
        crossColUp(_iX, _iY);
        crossColDown(_iX, _iY);
    }
    /// <summary>
    /// Same row-and-column sweep, but the centre takes the new bomb code and is removed from the
    /// queue once, so it stays on the board as the new bomb.
    /// </summary>
    public void transformBombCrossExplosion( int _iX, int _iY, int _iNewBonus, bool _bPlayExplosion = true ){
        _scrSceneController.ShakeCamera();
        _scrGameObj[_iX, _iY]._iBonus = _iNewBonus;
        _scrGameObj[_iX, _iY].setBombByBonus(_iNewBonus);
        if(_bPlayExplosion){
            _scrGameObjExplosion[_iX, _iY].playExplosion(JewelExplosion.ExplosionType.cross, _scrGameObj[_iX, _iY]._iType , true, 1350 , (_iX % 2 == 0)  );
            _scrSceneController.incScore(1350);
        }
        crossRowLeft(_iX, _iY);
        crossRowRight(_iX, _iY);
        crossColUp(_iX, _iY);
        crossColDown(_iX, _iY);
        _alJewelToDestroy.Remove(_scrGameObj[_iX, _iY]);
    }
    /// <summary>
    /// Pays 2100 and queues a cross three cells wide: the bomb's row and column plus the rows above
    /// and below and the columns on either side. Example: at (3,3) on an 8x8 board this is rows 2
    /// to 4 and columns 2 to 4 in full. The caller has already cleared both codes.
    /// </summary>
    public void bombCombCross2x(int _iX, int _iY){
        _scrSceneController.ShakeCamera();
        _scrGameObjExplosion[_iX, _iY].playExplosion(JewelExplosion.ExplosionType.cross_cross, _scrGameObj[_iX, _iY]._iType , true, 2100 , (_iX % 2 == 0));
        _scrSceneController.incScore(2100);
        crossRowLeft(_iX, _iY);
        crossRowRight(_iX, _iY);
        crossColUp(_iX, _iY);
        crossColDown(_iX, _iY);
        int _iYTmp = _iY -1 ;
        for(int i=0; i < _confLevel._iTOTAL_COLS; i++){
            if(!isPossiblePosX(i)){
                continue;
            }
            if(!isPossiblePosY(_iYTmp)){
                continue;
            }
            if(!isPossibleToDestroy(i,_iYTmp)){
                continue;
            }
            if(_scrGameObj[i, _iYTmp]._bIsProtected){
                    continue;
                }
              _scrGameObj[i, _iYTmp].setMultiplicator(0);
            _alJewelToDestroy.Add(_scrGameObj[i, _iYTmp]);
        }
             _iYTmp = _iY +1 ;
        for(int i=0; i < _confLevel._iTOTAL_COLS; i++){
            if(!isPossiblePosX(i)){
                continue;
            }
            if(!isPossiblePosY(_iYTmp)){
                continue;
            }
            if(!isPossibleToDestroy(i,_iYTmp)){
                continue;
            }
            if(_scrGameObj[i, _iYTmp]._bIsProtected){
                    continue;
                }
              _scrGameObj[i, _iYTmp].setMultiplicator(0);
            _alJewelToDestroy.Add(_scrGameObj[i, _iYTmp]);
        }
        int _iXTmp = _iX - 1 ;
        for(int i=_confLevel._iTOTAL_ROWS-1; i >= 0 ; i--){
            if(!isPossiblePosX(_iXTmp)){
                continue;
            }
            if(!isPossiblePosY(i)){
                continue;
            }
            if(!isPossibleToDestroy(_iXTmp,i)){
                continue;
            }
            if(_scrGameObj[_iXTmp, i]._bIsProtected){
                    continue;
                }
             _scrGameObj[_iXTmp, i].setMultiplicator(0);
            _alJewelToDestroy.Add(_scrGameObj[_iXTmp, i]);
        }
             _iXTmp = _iX + 1 ;
        for(int i=_confLevel._iTOTAL_ROWS-1; i >= 0 ; i--){
            if(!isPossiblePosX(_iXTmp)){
                continue;
            }
            if(!isPossiblePosY(i)){
                continue;
            }
            if(!isPossibleToDestroy(_iXTmp,i)){
                continue;
            }
            if(_scrGameObj[_iXTmp, i]._bIsProtected){
                    continue;
                }
             _scrGameObj[_iXTmp, i].setMultiplicator(0);
            _alJewelToDestroy.Add(_scrGameObj[_iXTmp, i]);
        }
    }
    /// <summary>
    /// Each of the four walks queues destroyable jewels from the given cell to one board edge and
    /// zeroes their multiplier. Holes and jewels that are disabled, protected, spectrum or downfall
    /// are passed over without ending the walk.
    /// </summary>
    private void crossRowLeft(int _iX, int _iY){
        for(int i= _iX; i >= 0 ; i--){
            if(!isPossiblePosX(i)){
                continue;
            }
            if(!isPossibleToDestroy(i,_iY)){
                continue;
            }
                        _scrGameObj[i, _iY].setMultiplicator(0);
            _alJewelToDestroy.Add(_scrGameObj[i, _iY]);
        }
    }
    private void crossRowRight(int _iX, int _iY){
        for(int i= _iX; i < _confLevel._iTOTAL_COLS; i++){
            if(!isPossiblePosX(i)){
                continue;
            }
            if(!isPossibleToDestroy(i,_iY)){
                continue;
            }
                        _scrGameObj[i, _iY].setMultiplicator(0);
            _alJewelToDestroy.Add(_scrGameObj[i, _iY]);
        }
    }
    private void crossColUp(int _iX, int _iY){
        for(int i= _iY; i < _confLevel._iTOTAL_ROWS; i++){
            if(!isPossiblePosY(i)){
                continue;
            }
            if(!isPossibleToDestroy(_iX,i)){
                continue;
            }
                        _scrGameObj[_iX, i].setMultiplicator(0);
            _alJewelToDestroy.Add(_scrGameObj[_iX, i]);
        }
    }
    private void crossColDown(int _iX, int _iY){
        for(int i= _iY; i >= 0; i--){
            if(!isPossiblePosY(i)){
                continue;
            }
            if(!isPossibleToDestroy(_iX,i)){
                continue;
            }
                        _scrGameObj[_iX, i].setMultiplicator(0);
            _alJewelToDestroy.Add(_scrGameObj[_iX, i]);
        }
    }
    /// <summary>
    /// Queues the spectrum jewel itself, then picks the target colour: _iType, or a random colour
    /// when it is negative. It launches a fireball from the spectrum to each destroyable jewel of
    /// that colour, passing _iBonus along, and gives those jewels multiplier _iDefIntVal. Spectrum
    /// and downfall jewels are never targets, since isPossibleToDestroy rejects them.
    /// </summary>
    public void bombSpectrumExplosion(int _iX, int _iY, int _iType, int _iBonus){
        _scrSceneController.ShakeCamera();
        ArrayList _alTestGroup = new ArrayList();
        _scrGameObj[_iX, _iY]._iBonus = 0;
        addJewelToDestroy(_iX, _iY);
        int _iTmpType = _iType >= 0 ? _iType : UnityEngine.Random.Range(0, _confLevel._iColors);
        _alTestGroup.Clear();
        for(int i= 0; i < _confLevel._iTOTAL_COLS; i++){
            for(int n = 0; n < _confLevel._iTOTAL_ROWS; n++){
                if(!isPossibleToDestroy(i,n)){
                    continue;
                }
                if(_scrGameObj[i, n]._iType == _iTmpType){
                    _scrGameObj[i, n].setMultiplicator(_confGame._iDefIntVal);
                    _scrFireballController.PlayFireball(i, n, _iBonus, _scrGameObj[_iX, _iY].transform.position, _scrGameObj[i, n].transform.position);
                }
            }
        }
    }
    /// <summary>
    /// Both orders run the same steps from the first cell: a cross with no effect or score of its
    /// own, then the partner's code cleared, then the classic 3x3 blast with the combined 2100
    /// effect and score.
    /// </summary>
    public void bombCombClassicCross(int _iX, int _iY, int _iX2, int _iY2, bool _bFirstCross){
        _scrSceneController.ShakeCamera();
        if(_bFirstCross){
            bombCrossExplosion(_iX, _iY,false);
            _scrGameObj[_iX2, _iY2]._iBonus = 0;
            bombClassicExplosion(_iX, _iY ,true, true);
        }else{
            bombCrossExplosion(_iX, _iY,false);
            _scrGameObj[_iX2, _iY2]._iBonus = 0;
            bombClassicExplosion(_iX, _iY, true, true);
        }
    }
    /// <summary>
    /// Sends a fireball carrying bonus 0 from the spectrum at every destroyable jewel on the board
    /// and sets each one's multiplier to _iDefIntVal. The caller has already cleared both spectrum
    /// codes.
    /// </summary>
    public void bombDoubleSpectum(int _iX, int _iY){
        _scrSceneController.ShakeCamera();
        ArrayList _alTestGroup = new ArrayList();
        _scrGameObj[_iX, _iY]._iBonus = 0;
        _alTestGroup.Clear();
        for(int i= 0; i < _confLevel._iTOTAL_COLS; i++){
            for(int n = 0; n < _confLevel._iTOTAL_ROWS; n++){
                if(!isPossibleToDestroy(i,n)){
                    continue;
                }
                _scrGameObj[i, n].setMultiplicator(_confGame._iDefIntVal);
                _scrFireballController.PlayFireball(i, n, 0, _scrGameObj[_iX, _iY].transform.position, _scrGameObj[i, n].transform.position);
            }
        }
    }
    /// <summary>
    /// Looks along row _iStartValue for an enabled jewel with code 60. For the first one found, it
    /// starts its trip to the scene's downfall target, adds _iScoreDownFall and plays the downfall
    /// explosion. Returning true makes updateGameplay wait, so objects leave one per call.
    /// </summary>
    public bool checkGetDownfall(){
        if(!_scrSceneController.isModeDownfall()){
            return false;
        }
        for (int i = _confGame._iStartValue ; i < _confLevel._iTOTAL_COLS ; i++) {
            if(_scrGameObj[i,_confGame._iStartValue] != null && _scrGameObj[i,_confGame._iStartValue].isEnable() && _scrGameObj[i,_confGame._iStartValue]._iBonus == 60){
                _scrGameObj[i,_confGame._iStartValue].isReadyDownfall();
                _scrGameObj[i,_confGame._iStartValue].downfallReceiveProperty(_scrSceneController._gameObjets._goDowngfallTarget.transform.position);
                _scrGameObj[i,_confGame._iStartValue].startDownfallRecevive();
                _scrSceneController.incScore(_scoreSystem._iScoreDownFall);
                _scrGameObjExplosion[i, _confGame._iStartValue].playExplosion(JewelExplosion.ExplosionType.downfall, 4, true, _scoreSystem._iScoreDownFall , i % 2 == 0);
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Stops early if isGameOver has switched to the happy moment or no moves remain. Otherwise it
    /// calls swapEscaperUp on every enabled jewel, scanning rows from the top index down and
    /// columns right to left. Both loops start one past the last index, and the bounds checks skip
    /// those passes.
    /// </summary>
    private void checkRiseEscaper(){
        isGameOver();
        if(_iActualGameState == _STATE_HAPPY){
            return;
        }
        if(!_scrSceneController.isPossibleMoves()){
            return;
        }
        for(int i = _confLevel._iTOTAL_ROWS; i >= _confGame._iStartValue; i--){
            for(int n = _confLevel._iTOTAL_COLS; n >= _confGame._iStartValue; n--){
                if(!isPossiblePosX(n)){
                    continue;
                }
                if(!isPossiblePosY(i)){
                    continue;
                }
                if(!isPossibleGamePosition(n,i)){
                    continue;
                }
                if(_scrGameObj[n,i] == null){
                    continue;
                }
                if(!_scrGameObj[n,i].isEnable()){
                    continue;
                }
                _scrGameObj[n,i].swapEscaperUp();
            }
        }
    }
    /// <summary>
    /// Collects the generators whose cell holds an enabled jewel that is not a bomb or escape
    /// object, and gives one of them, picked at random, an escape object (code 50). With none
    /// eligible nothing happens. Example: with three eligible generators and _iStartValue 0,
    /// Random.Range(0,3) picks index 0, 1 or 2.
    /// </summary>
    public void checkAddEscaper(){
        _alJewelEscaperTested.Clear();
        for(int i =_confGame._iStartValue; i<_alJewelEscapeGeneratorScript.Count ; i++){
            EscapeGenerator _tmpEscGen = _alJewelEscapeGeneratorScript[i] as EscapeGenerator;
            if(isPossibleToAddEscaper(_tmpEscGen._iX, _tmpEscGen._iY)){
                _alJewelEscaperTested.Add(_tmpEscGen);
            }
        }
        if(_alJewelEscaperTested.Count == _confGame._iStartValue){
         return;}
        int _iWhich = UnityEngine.Random.Range(_confGame._iStartValue, _alJewelEscaperTested.Count);
        EscapeGenerator _tmpEscGen2 = _alJewelEscaperTested[_iWhich] as EscapeGenerator;
        _scrGameObj[_tmpEscGen2._iX, _tmpEscGen2._iY].setEscapeObject(50);
    }
    private bool isPossibleToAddEscaper(int _iX, int _iY){
        if(!_scrGameObj[_iX, _iY].isEnable()){
            return false;
        }
        if(_scrGameObj[_iX, _iY]._iBonus == 10){
            return false;
        }
        if(_scrGameObj[_iX, _iY]._iBonus == 20){
            return false;
        }
        if(_scrGameObj[_iX, _iY]._iBonus == 40){
            return false;
        }
        if(_scrGameObj[_iX, _iY]._iBonus == 50){
            return false;
        }
        return true;
    }
    /// <summary>
    /// Switching the state makes Update call updateHappyMoment instead of updateGameplay, and makes
    /// playReshuffle refuse to start.
    /// </summary>
    public void playHappyMoment(int _iMoves){
        _scrMessageController.PlayMessage(MessageController.M_HAPPY_MOMENT);
        _iActualGameState = _STATE_HAPPY;
    }
    /// <summary>
    /// Draws random cells until one is on the board and holds a jewel that isPossibleToHappy
    /// accepts. It fires a fireball carrying code 20 at that jewel from the happy-moment object and
    /// spends one move.
    /// </summary>
    private void happyMomentFireball(){
        int _iX = UnityEngine.Random.Range(0, _confLevel._iTOTAL_COLS);
        int _iY = UnityEngine.Random.Range(0, _confLevel._iTOTAL_ROWS);
        while(!isPossiblePosX(_iX) || !isPossiblePosY(_iY) || !isPossibleGamePosition(_iX,_iY) || !isPossibleToHappy(_iX,_iY)){
            _iX = UnityEngine.Random.Range(0, _confLevel._iTOTAL_COLS);
            _iY = UnityEngine.Random.Range(0, _confLevel._iTOTAL_ROWS);
        }
        _scrFireballController.PlayFireBallHappyMoment(_iX, _iY, 20, _scrSceneController._gameObjets._goHappyMoment.transform.position, _scrGameObj[_iX, _iY].transform.position);
        _scrSceneController.updateMoves();
    }
    /// <summary>
    /// True if any cell holds an enabled, unprotected bomb with code 10, 20 or 40.
    /// </summary>
    public bool happyMomentBombExists(){
        for(int _iY =0; _iY <= (_confLevel._iTOTAL_ROWS -1); _iY++ ){
            for(int _iX =0; _iX <= (_confLevel._iTOTAL_COLS -1); _iX++ ){
                if(isPossibleToHappyBomb(_iX, _iY)){
                    return true;
                }
            }
        }
        return  false;
    }
    /// <summary>
    /// Handles only the first such bomb in column-major order per call. A spectrum bursts on a
    /// random colour with no bonus; any other bomb gets multiplier 1 and joins the happy-moment
    /// list to be queued later.
    /// </summary>
    private bool happyMomemtOverBomb(){
        bool _ret = false;
        for(int _iX =0; _iX <= (_confLevel._iTOTAL_COLS -1); _iX++ ){
            for(int _iY =0; _iY <= (_confLevel._iTOTAL_ROWS -1); _iY++ ){
                if(isPossibleToHappyBomb(_iX, _iY)){
                    if(_scrGameObj[_iX, _iY]._iBonus == 40){
                        bombSpectrumExplosion(_iX, _iY,UnityEngine.Random.Range(0, _confLevel._iColors), 0);
                    }else{
                        _scrGameObj[_iX, _iY].setMultiplicator(1);
                        _alJewelHappyMoment.Add(_scrGameObj[_iX, _iY]);
                    }
                    _ret = true;
                    return _ret;
                }
            }
        }
        return _ret;
    }
    /// <summary>
    /// Turns leftover moves into fireballs one at a time, each waiting for the previous one to
    /// land. Once moves run out, it lets the board settle and then feeds the happy-moment list into
    /// the queue one jewel per settled frame. Next it sets off remaining bombs one per call, and
    /// only with none left does it check for game over.
    /// </summary>
    private bool updateHappyMoment(){
        if(_scrFireballController.isFireballsInProgress()){
            return false;
        }
        if(_scrSceneController.isPossibleMoves()){
            happyMomentFireball();
            return false;
        }
        if(!updateGameplay()){
            return false;
        }
        if(_alJewelToDestroy.Count > 0){
            return false;
        }
        if(_iTotalRunningExplosion != 0){
            return false;
        }
        if(_iTotalMovingJewels != 0){
            return false;
        }
        if(_iTotalJewelWaitingToRespawn != 0){
            return false;
        }
        if(_alJewelHappyMoment.Count > 0){
            _alJewelToDestroy.Add(_alJewelHappyMoment[0] as Jewel);
            _alJewelHappyMoment.Remove(_alJewelHappyMoment[0]);
            return false;
        }
        if(_iTotalRunningExplosion != 0){
            return false;
        }
        if(_alJewelToDestroy.Count > 0){
            return false;
        }
        if(happyMomemtOverBomb()){
            return false;
        }
        isGameOver();
        return true;
    }
    private bool isPossibleUpdateGamePlay(){
        if(_scrFireballController.isFireballsInProgress()){
            return false;
        }
        if(_iTotalMovingJewels == 0){
            return true;
        }
        return false;
    }
    /// <summary>
    /// A jewel can be queued by blasts only if present, enabled, not protected and not a downfall
    /// object. A spectrum also needs _bIgnoreSpectrum set.
    /// </summary>
    public bool isPossibleToDestroy(int _iX, int _iY, bool _bIgnoreSpectrum = false){
        bool _ret = false;
        if(_scrGameObj[_iX, _iY] == null){
            return _ret;
        }
        if(!_scrGameObj[_iX, _iY].isEnable()){
            return _ret;
        }
        if(_scrGameObj[_iX, _iY].isProtected()){
            return _ret;
        }
        if(_scrGameObj[_iX, _iY]._iBonus == 60){
            return _ret;
        }
        if((!_bIgnoreSpectrum) && (_scrGameObj[_iX, _iY]._iBonus == 40)){
            return _ret;
        }
        return ! _ret;
    }
    /// <summary>
    /// Fireball targets for the happy moment: enabled, unprotected jewels that are neither downfall
    /// objects nor 10 or 20 bombs. Spectrum and escape jewels qualify.
    /// </summary>
    public bool isPossibleToHappy(int _iX, int _iY){
        bool _ret = false;
        if(_scrGameObj[_iX, _iY] == null){
            return _ret;
        }
        if(!_scrGameObj[_iX, _iY].isEnable()){
            return _ret;
        }
        if(_scrGameObj[_iX, _iY].isProtected()){
            return _ret;
        }
        if(_scrGameObj[_iX, _iY]._iBonus == 60){
            return _ret;
        }
        if(_scrGameObj[_iX, _iY]._iBonus == 10){
            return _ret;
        }
        if(_scrGameObj[_iX, _iY]._iBonus == 20){
            return _ret;
        }
        return ! _ret;
    }
    /// <summary>
    /// True only for an enabled, unprotected jewel holding bomb code 10, 20 or 40.
    /// </summary>
    public bool isPossibleToHappyBomb(int _iX, int _iY){
        bool _ret = false;
        if(_scrGameObj[_iX, _iY] == null){
            return _ret;
        }
        if(!_scrGameObj[_iX, _iY].isEnable()){
            return _ret;
        }
        if(_scrGameObj[_iX, _iY].isProtected()){
            return _ret;
        }
        if(_scrGameObj[_iX, _iY]._iBonus == 40){
            return ! _ret;
        }
        if(_scrGameObj[_iX, _iY]._iBonus == 10){
            return ! _ret;
        }
        if(_scrGameObj[_iX, _iY]._iBonus == 20){
            return ! _ret;
        }
        return  _ret;
    }
    /// <summary>
    /// A cell can take part in a reshuffle when it is in range, part of the board and holds an
    /// enabled jewel.
    /// </summary>
    public bool isPossibleToReshuffle(int _iX, int _iY){
        bool _ret = false;
        if(!isPossiblePosX(_iX)){
            return _ret;
        }
        if(!isPossiblePosY(_iY)){
            return _ret;
        }
        if(!isPossiblePosY(_iY)){
            return _ret;
        }
        if(!isPossibleGamePosition(_iX, _iY)){
            return _ret;
        }
        if(_scrGameObj[_iX,_iY] == null){
            return _ret;
        }
        if(!_scrGameObj[_iX, _iY].isEnable()){
            return _ret;
        }
        return !_ret;
    }
    /// <summary>
    /// True for an enabled escape object (50) or downfall object (60). False for anything else,
    /// empty cells included.
    /// </summary>
    public bool isSpecialObjectToReshuffle(int _iX, int _iY){
        bool _ret = true;
        if(_scrGameObj[_iX,_iY] != null && _scrGameObj[_iX, _iY].isEnable()){
            if(_scrGameObj[_iX, _iY]._iBonus == 50){
                return  _ret;
            }
            if(_scrGameObj[_iX, _iY]._iBonus == 60){
                return  _ret;
            }
        }
        return !_ret;
    }
    /// <summary>
    /// Range checks against the level's column and row counts. Every method that takes coordinates
    /// from outside the arrays calls them before indexing.
    /// </summary>
    public bool isPossiblePosX(int _iX){
        if(_iX < 0){
            return false;
        }
        if(_iX >= _confLevel._iTOTAL_COLS){
            return false;
        }
        return true;
    }
    public bool isPossiblePosY(int _iY){
        if(_iY < 0){
            return false;
        }
        if(_iY >= _confLevel._iTOTAL_ROWS){
            return false;
        }
        return true;
    }
    /// <summary>
    /// Has no range check, unlike isPossibleHintGamePosition. Each caller in this class checks the
    /// range first or passes coordinates known to be in range.
    /// </summary>
    public bool isPossibleGamePosition(int _iX, int _iY){
        if(_iWorld[_iX, _iY] == 0){
            return false;
        }
        return true;
    }
    public bool isPossibleHintGamePosition(int _iX, int _iY){
        if(!isPossiblePosX(_iX)){
            return false;
        }
        if(!isPossiblePosY(_iY)){
            return false;
        }
        if(_iWorld[_iX, _iY] == 0){
            return false;
        }
        return true;
    }
    /// <summary>
    /// True when no jewel waits to respawn. updateGameplay uses it so combo passes and hints start
    /// only after refills finish.
    /// </summary>
    private bool isJewelRespawnInProgress(){
        return _iTotalJewelWaitingToRespawn == 0;
    }
    public bool enableWrap(){
        return _confLevel._bWrapMode;
    }
    public Jewel[,]  getAllJewels ()
    {
        return _scrGameObj;
    }
    public JewelExplosion[,]  getAllExplosions ()
    {
        return _scrGameObjExplosion;
    }
    public ScoreSystem getScoreSystem(){
        return _scoreSystem;
    }
    public SceneGameController getSceneController(){
        return _scrSceneController;
    }
    public LevelConfig getLevelProp(){
        return _confLevel;
    }
    public GameConfig getGameProp(){
        return _confGame;
    }
    public bool isEnableRespawn(){
        return false;
    }
    public void setEnableDownfall(bool _bEnable){
        _bEnableDownfall = _bEnable;
    }
    public bool isEnableAddDownfall(){
        return _bEnableDownfall;
    }
    public bool isEnableHappyMoment(){
        return _iActualGameState == _STATE_HAPPY;
    }
    /// <summary>
    /// True when explosions need not be waited for: either _bWaitForExplosion is off or none is
    /// running.
    /// </summary>
    public bool isExplosionsInProgress(){
        if(_confGame._bWaitForExplosion){
            return _iTotalRunningExplosion == 0;
        }
        return true;
    }
    public void setCheckCombo(bool _bEnable = true){
        _bCheckForCombo = _bEnable;
    }
    public void addJewelToDestroy(int _iX, int _iY){
        _alJewelToDestroy.Add(_scrGameObj[_iX, _iY]);
    }
    public void addJewelToHappyMoment(int _iX, int _iY){
        _alJewelHappyMoment.Add(_scrGameObj[_iX, _iY]);
    }
    /// <summary>
    /// Jewels may fall once the queue is empty. With _bWaitForExplosion on, they must also wait
    /// until no explosion is running.
    /// </summary>
    public bool enableFall(){
            if(_confGame._bWaitForExplosion){
            if(_alJewelToDestroy.Count == 0 && _iTotalRunningExplosion == 0){
                return true;
            }
        }else{
            if(_alJewelToDestroy.Count == 0){
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// False while any enabled jewel still reports fallDown or isRespawned. Side falls therefore
    /// start only after every straight fall and respawn has finished.
    /// </summary>
    public bool enableSideFall(){
        for (int i = 0 ; i < _confLevel._iTOTAL_COLS ; i++) {
            for (int n = 0 ; n < _confLevel._iTOTAL_ROWS ; n++) {
                if(_scrGameObj[i,n] == null){
                    continue;
                }
                if(!_scrGameObj[i,n].isEnable()){
                    continue;
                }
                if(_scrGameObj[i, n ].fallDown()){
                    return false;
                }
                if(_scrGameObj[i, n ].isRespawned()){
                    return false;
                }
            }
        }

        return true;
    }
    /// <summary>
    /// Scales the level position by the board's current scale, componentwise. Example: position
    /// (1.5,-2,0) with scale (0.5,0.5,1) gives (0.75,-1,0).
    /// </summary>
    public Vector3 getTargetPosition(int _iX, int _iY){
        return Vector3.Scale(_confLevel._v3AllGameObjectPosition[_iX,_iY], transform.localScale);
    }
    public Vector3 getActivatePosition(int _iX, int _iY){
        return Vector3.Scale(_confLevel.getActivateVector(_iX,_iY), transform.localScale);
    }
    public int getAllActiveBlocks(){
        return _iTotalActiveBlocks;
    }
    public bool isAllBlocksDestroyed(){
        return _iTotalActiveBlocks == 0;
    }
    /// <summary>
    /// Each call adds one to _iTotalActiveBlocks and reports the new count to the scene controller.
    /// isAllBlocksDestroyed is true only while the count is 0.
    /// </summary>
    public void incAllBlockDestroy(){
        _iTotalActiveBlocks++;
        _scrSceneController.updateBlocksCount(_iTotalActiveBlocks);
    }
    public void intDownfalls(){
        _scrSceneController.updateDownfallsCount(1);
    }
    public int getAllDownfall(){
        return _iTotalGetDownfall;
    }
    public int getAllEscaper(){
        return _iTotalGetEscaper;
    }
        /// <summary>
        /// Pausing stops Update entirely through updateApplication and keeps isEnd false.
        /// </summary>
        public void pauseGame(){
        _bPauseGame = true;
    }
    public void playGame(){
        _bPauseGame = false;
    }
    /// <summary>
    /// Asks the scene controller to check for game over only when isEnd reports a fully quiet
    /// board.
    /// </summary>
    public void isGameOver(){
        if(isEnd()){
            _scrSceneController.checkGameOver();
        }
    }
    /// <summary>
    /// True only when no jewel waits to respawn or moves, no explosion or reshuffle runs, the game
    /// is not paused, nothing is queued, and no jewel reports isPlaying.
    /// </summary>
    public bool isEnd(){
        if(_iTotalJewelWaitingToRespawn != 0){
            return false;
        }
        if(_iTotalMovingJewels != 0){
            return false;
        }
        if(_iTotalRunningExplosion != 0){
            return false;
        }
        if(_scrReshuffleController.isProgress()){
            return false;
        }
        if(_bPauseGame){
            return false;
        }
        if(_alJewelToDestroy.Count != 0){
            return false;
        }
        for(int iX = _confGame._iStartValue; iX < _confLevel._iTOTAL_COLS;iX++){
            for(int iY = _confGame._iStartValue; iY < _confLevel._iTOTAL_ROWS;iY++){
                if(_scrGameObj[iX, iY] == null){
                    continue;
                }
                if(_scrGameObj[iX, iY].isPlaying()){
                    return false;
                }
            }
        }
        return true;
    }
    public void callGameOver(){
        _scrSceneController.setGameOver();
    }
    public void resetMessage(){
        if(_scrMessageController != null){
            _scrMessageController.resetCounter();
        }
    }
    public bool isAnimated(){
        return _animation.isPlaying;
    }
    /// <summary>
    /// Plays only when the int preference "music" is 0. PlayerPrefs.GetInt returns 0 for a missing
    /// key, so swap sounds play until that preference is set to some other value.
    /// </summary>
    private void playSound(AudioClip _clip){
        if(PlayerPrefs.GetInt("music") == 0){
            _audioSource.clip = _clip;
            _audioSource.Play();
        }
    }
}
