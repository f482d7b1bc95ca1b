/*
 * Drives one level's play session on the game screen. init caches the UI components; Play or
 * restartGame then resets the counters, picks the level's mode in setGameProperty and opens the
 * goal window, and hideGoal switches to the play state. Each frame Update eases pending score into
 * the shown score and star bar and, in time mode, runs the clock. Callers report moves, destroyed
 * blocks, downfalls and escapers through the public update methods and call checkGameOver, which
 * turns the mode's goal and the score thresholds into 0 to 3 stars and a win, lose or happy state.
 * Win and lose open the end window through the scene controller, while happy hands the remaining
 * moves to Game.
 */
using UnityEngine;

public class SceneGameController : MonoBehaviour 
{
	/// <summary>
	/// Chosen once per play by setGameProperty from the level's flags; undef is what init sets, and
	/// it matches no case in checkGameOver, setSpriteLevelIndicator or setFinalPropery.
	/// </summary>
	public enum GameMode
	{
		block,
		downfall,
		escape,
		moves,
		time,
		
		undef
	}
	
	/// <summary>
	/// Update acts only in play and pause; init waits behind the goal window, and setFinalPropery
	/// sets win, lose and happy, which end the per-frame gameplay work.
	/// </summary>
	public enum GameState
	{
		init,
		play,
		pause,
		win,
		lose,
		happy
	}
	
	/// <summary>
	/// Set through setDownfallProperty and cleared only by resetVar; while it is set, neither
	/// setGameProperty nor updateMoves enables another downfall.
	/// </summary>
	private bool _bDownfallObjWasDefined;
	/// <summary>
	/// Each star flag lets its particle effect play at most once per play; resetVar clears all
	/// three.
	/// </summary>
	private bool _bStar1WasPlayed;
	private bool _bStar2WasPlayed;
	private bool _bStar3WasPlayed;
	private bool _bIsEnableControls = true;
	
	/// <summary>
	/// Seconds left in time mode, counted down to 0 by updateTime; it stays 0 in every other mode,
	/// so isTimeUp is then true.
	/// </summary>
	private float _fTimeToEndLevel;
	/// <summary>
	/// Seconds since the clock started; it only drives the dial angle and keeps rising after the
	/// countdown ends.
	/// </summary>
	private float _fElapsedTime;
	/// <summary>
	/// Per-frame scratch for the star bar: first the target width, then the gap to the current
	/// width.
	/// </summary>
	private float _fStarDimensionTmpX;
	/// <summary>
	/// Width the star bar shows, from 0 to 240, made of three 80-unit segments, one per star.
	/// </summary>
	private float _fStarDimensionX;

	private int _iActualLevel = 9;
	/// <summary>
	/// Shown score and the one used for stars; it rises only through updateScore.
	/// </summary>
	private int _iScore;
	/// <summary>
	/// Score added by incScore but not yet shown; updateScore moves it into _iScore over several
	/// frames.
	/// </summary>
	private int _iScoreInc;
	/// <summary>
	/// Easing divisor shared by the score count-up and the star bar fill; resetVar sets it back to
	/// 2.
	/// </summary>
	private int _iScoreDivisor = 2;
	private int _iMoves;
	/// <summary>
	/// Block total from the level; the count of blocks left lives only in the block label's text.
	/// </summary>
	private int _iBlocks;
	/// <summary>
	/// Escapers and downfalls still to go; updateEscapeCount and updateDownfallsCount lower them
	/// but never below 0.
	/// </summary>
	private int _iEscapers;
	private int _iDownfalls;
	private int _iEarnedStars;
	/// <summary>
	/// Moves between enabled downfalls, _iMoves / _iDownfalls with integer division; see
	/// setGameProperty.
	/// </summary>
	private int _iStepsPerDownfall;		
	
	private GameState		_eGameState;
	private GameMode		_eGameMode;
	
	/// <summary>
	/// Holds the scene objects whose components init caches, so it must be set before init runs.
	/// </summary>
	public GameObjectsGameUI _gameObjets;
	
	private Animation	_animScore;
	private Animation	_animMoves;
	private Animation	_animGoal;
	private Animation	_animTop;
	
	private EasyFontTextMesh		_fntScore;
	private EasyFontTextMesh		_fntMoves;
	private EasyFontTextMesh		_fntTime;
	private EasyFontTextMesh		_fntBlockMoves;
	private EasyFontTextMesh		_fntBlockBlcks;
	private EasyFontTextMesh		_fntDownfallDfs;
	private EasyFontTextMesh		_fntDownfallMoves;
	private EasyFontTextMesh		_fntEscapeEscprs;
	private EasyFontTextMesh		_fntEscapeEscprsMoves;
	
    public SoundGameInfo _sounds;
	
	private ParticleSystem	_psMovesEffect;
	
	private tk2dSprite		_tk2dLvlIndSprite;
	private tk2dTiledSprite _tk2dStarSprite;

	private Game					_game;
	private ConfigManager			_configManager;
	private LevelConfig				_configLevel;
	private WindowTutorialController _rulesController;
	private WindowGoalController	_goalsController;
	private SceneMenuController		_sceneController;
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update() 
	{
		// Runs in every state, including pause and after the game ends; it reads the fonts and the
		// level config, so init and startGame must have run first.
		updateScore();
		
		switch(_eGameState)
		{
			case GameState.init:
				break;
				
			case GameState.play:
				updateGameplay();
				break;
		
			// pauseGame is called again every frame while paused, not only once by GamePause.
			case GameState.pause:
				_game.pauseGame();
				break;
				 
			case GameState.happy:
				break;
				
			case GameState.win:
				break;
				
			case GameState.lose:
				break;
		}
	}

	//  updates the status of the game
	private void updateGameplay()
	{
		// Only time mode has per-frame work; the other modes advance only through updateMoves.
		switch(_eGameMode)
		{
			case GameMode.time:
				updateTime();
			break;			
		}
	}	
	
	//  start the game and setups the gameobjects
	public void startGame(string _sLevelPath)
	{
		// Order matters: Game loads the level before getLevelProp is read, and setGameProperty,
		// which Play and restartGame call afterwards, needs that config.
		stopMovesEffect();
		_game.startGame(_sLevelPath, this);		
		_configLevel = _game.getLevelProp();
		
		// The top bar is parked at local y 16 and the pause button shrunk to zero until hideGoal
		// plays their show animations; setFinalPropery reads this scale to tell whether the button
		// is showing.
		_gameObjets._goGameTopBar.transform.localPosition = new Vector3(0, 16, 0);
		_gameObjets._goPauseBtn.transform.localScale = Vector3.zero;
	}
	
	// the game is going to restart call this method
	public void restartGame()
	{
		resetVar();
		// The clock waits behind the goal window again, as on the first play; hideGoal starts it.
		_eGameState = GameState.init;
		// The level config is read again after Game restarts, before setGameProperty uses it.
		_game.restart();
		_configLevel = _game.getLevelProp();
		
		_gameObjets._goGameTopBar.transform.localPosition = new Vector3(0, 16, 0);
		_gameObjets._goPauseBtn.transform.localScale = Vector3.zero;
		
		// As in Play, the mode and counters are set up before the goal window opens.
		setGameProperty();	
		_goalsController.Show(_configManager, _game.getLevelProp());
	}
	
	//  reset all vars that keep game states
	private void resetVar()
	{
		// Clears counters and flags only; setGameProperty sets the mode again, and the caller or
		// hideGoal sets the state.
		_fTimeToEndLevel = 0;
		_fStarDimensionTmpX = 0;
		_fStarDimensionX = 0;
		_fElapsedTime = 0;
		_iScore = 0;
		_iScoreInc = 0;
		_iScoreDivisor = 2;
		_iMoves = 0;
		_iBlocks = 0;
		_iEscapers = 0;
		_iDownfalls = 0;
		_iEarnedStars = 0;
		_iStepsPerDownfall = 0;
		_bDownfallObjWasDefined = false;
		_bStar1WasPlayed = false;
		_bStar2WasPlayed = false;
		_bStar3WasPlayed = false;
		
		// Stops the low-moves particles in case they were still playing from the previous attempt.
		stopMovesEffect();
	}
	
	// Initializatio method
	public void init(SceneMenuController _sceneMenu)
	{
		// Must run before Play, since every other method uses the components and controllers
		// cached here.
		_sceneController = _sceneMenu;
		_configManager = _sceneController.getConfigManager();
		
		_eGameMode = GameMode.undef;
		_eGameState = GameState.init;
		
		_animTop = _gameObjets._goGameTopBar.GetComponent<Animation>();
		_game = _gameObjets._goGame.GetComponent<Game>();		
		_goalsController = _gameObjets._goWinGoal.GetComponent<WindowGoalController>();
		_goalsController.init(_sceneController);
		
		_rulesController = _gameObjets._goWinRules.GetComponent<WindowTutorialController>();
		_rulesController.init(_sceneController);
		
		_fntScore = _gameObjets._goScore.GetComponent<EasyFontTextMesh>();
		_fntScore.Text = ""+_iScore;
		
		_fntMoves = _gameObjets._goModeLblMoves.GetComponent<EasyFontTextMesh>();		
		_fntTime = _gameObjets._goModeLblTime.GetComponent<EasyFontTextMesh>();		
		_fntBlockMoves = _gameObjets._goModeLblBlocksMoves.GetComponent<EasyFontTextMesh>();
		_fntBlockBlcks = _gameObjets._goModeLblBlocksBlocks.GetComponent<EasyFontTextMesh>();
		_fntDownfallDfs = _gameObjets._goModeLblDownfallFalls.GetComponent<EasyFontTextMesh>();		
		_fntDownfallMoves = _gameObjets._goModeLblDownfallMoves.GetComponent<EasyFontTextMesh>();		
		_fntEscapeEscprs = _gameObjets._goModeLblEscapeEscp.GetComponent<EasyFontTextMesh>();
		_fntEscapeEscprsMoves = _gameObjets._goModeLblEscapelMoves.GetComponent<EasyFontTextMesh>();
		
		// The score animation sits on the score label's parent, not on the label itself.
		_animScore = _gameObjets._goScore.transform.parent.GetComponent<Animation>();
		
		// The low-moves particle system; setGameProperty moves its object onto the active mode's
		// counter label.
		_psMovesEffect = _gameObjets._goMoveLess.GetComponent<ParticleSystem>();
				
        _tk2dLvlIndSprite = _gameObjets._goLevelIndicator.GetComponent<tk2dSprite>();
	
		_tk2dStarSprite = _gameObjets._goStarBar.GetComponent<tk2dTiledSprite>();
		
	}
	
	// the controller plays before shows the selected levels
	public void Play(string _sLevelPath)
	{				
		resetVar();
		
		_gameObjets._goScene.SetActive(true);
		// _fStarDimensionX is 0 after resetVar, so this empties the star bar before the level
		// loads.
		_tk2dStarSprite.dimensions = new Vector2(_fStarDimensionX, 80);
		
		startGame(_sLevelPath);
		setGameProperty();			
		// The state stays init behind the goal window until hideGoal switches it to play.
		_goalsController.Show(_configManager, _game.getLevelProp());
	}
	
	/// <summary>
	/// Picks the mode from the level's flags in a fixed priority: time, downfall, escape, blocks,
	/// and moves when none is set. Each branch shows only its own rules object, loads the goal
	/// counters into its labels, moves the low-moves particles onto its moves or time label, and
	/// caches the label animations that updateMoves and playGoalEffect play. Only the downfall,
	/// escape and blocks branches assign _animGoal.
	/// </summary>
	private void setGameProperty()
	{
		if(_configLevel._bModeTimeDown)
		{
			activeGameObject(_gameObjets._goRulesTime, true);
			activeGameObject(_gameObjets._goRulesMoves, false);
			activeGameObject(_gameObjets._goRulesBlocks, false);
			activeGameObject(_gameObjets._goRulesEscape, false);
			activeGameObject(_gameObjets._goRulesDownfall, false);
			
			// Both clock halves start shown and unrotated; updateTime hides the foreground half
			// once half the time has passed.
			_gameObjets._goTimeBg.transform.localScale = Vector3.one;
			_gameObjets._goTimeFg.transform.localScale = Vector3.one;
			
			_gameObjets._goTimeBg.transform.rotation = Quaternion.Euler(0, 0, 0);
			_gameObjets._goTimeFg.transform.rotation = Quaternion.Euler(0, 0, 0);
			
			_eGameMode = GameMode.time;
			
			_fTimeToEndLevel = _configLevel._iSeconds;
			_fElapsedTime = 0;
			
			// The label starts at the whole seconds; updateTime shows the rounded remaining time
			// from then on.
			_fntTime.Text = ""+(int)_fTimeToEndLevel;
			
			_gameObjets._goMoveLess.transform.position = _fntTime.transform.position;
		}
		else if(_configLevel._bModeDownfall)
		{
			activeGameObject(_gameObjets._goRulesDownfall, true);
			activeGameObject(_gameObjets._goRulesTime, false);
			activeGameObject(_gameObjets._goRulesMoves, false);
			activeGameObject(_gameObjets._goRulesBlocks, false);
			activeGameObject(_gameObjets._goRulesEscape, false);
			
			_eGameMode = GameMode.downfall;
		
			_iMoves = _configLevel._iMoves;
			_iDownfalls = _configLevel._iDownfallObjCount;
			
			_fntDownfallMoves.Text = ""+_iMoves;
			_fntDownfallDfs.Text = ""+_configLevel._iDownfallObjCount;

			// Worked: 20 moves and 4 downfalls give 5, so a downfall is enabled at 20 just below,
			// then at 15, 10 and 5 in updateMoves. 22 moves also give 5 but skip the start, since
			// 22 % 5 is 2. A downfall count of 0, or fewer moves than downfalls, makes this
			// division or the modulo below divide by zero.
			_iStepsPerDownfall = _iMoves / _iDownfalls;
			
			_gameObjets._goMoveLess.transform.position = _fntDownfallMoves.transform.position;
			
			_animMoves = _gameObjets._goModeLblDownfallMoves.GetComponent<Animation>();
			_animGoal = _gameObjets._goModeLblDownfallFalls.GetComponent<Animation>();
			
			// Enables the first downfall at once when the move count is a multiple of the step and
			// no downfall object is already defined.
			if(_iMoves % _iStepsPerDownfall == 0 && !getDownfallProperty())
			{
				_game.setEnableDownfall(true);
			}
		}
		else if(_configLevel._bModeEscape)
		{
			activeGameObject(_gameObjets._goRulesEscape, true);
			activeGameObject(_gameObjets._goRulesTime, false);
			activeGameObject(_gameObjets._goRulesMoves, false);
			activeGameObject(_gameObjets._goRulesBlocks, false);
			activeGameObject(_gameObjets._goRulesDownfall, false);
			
			_eGameMode = GameMode.escape;
		
			_iMoves = _configLevel._iMoves;
			_iEscapers = _configLevel._iEscapeObjCount;
			
			_fntEscapeEscprsMoves.Text = ""+_iMoves;
			_fntEscapeEscprs.Text = ""+_configLevel._iEscapeObjCount;

			_gameObjets._goMoveLess.transform.position = _fntEscapeEscprsMoves.transform.position;
	
			_animMoves = _gameObjets._goModeLblEscapelMoves.GetComponent<Animation>();
			_animGoal = _gameObjets._goModeLblEscapeEscp.GetComponent<Animation>();
		}
		else if(_configLevel._bModeBlocks)
		{
			activeGameObject(_gameObjets._goRulesBlocks, true);
			activeGameObject(_gameObjets._goRulesTime, false);
			activeGameObject(_gameObjets._goRulesMoves, false);
			activeGameObject(_gameObjets._goRulesEscape, false);
			activeGameObject(_gameObjets._goRulesDownfall, false);
			
			_eGameMode = GameMode.block;
			
			_iMoves = _configLevel._iMoves;
			_iBlocks = _configLevel._iBlocksCount;
			
			_fntBlockMoves.Text = ""+_iMoves;
			_fntBlockBlcks.Text = ""+_configLevel._iBlocksCount;
			
			_gameObjets._goMoveLess.transform.position = _fntBlockMoves.transform.position;
	
			_animMoves = _gameObjets._goModeLblBlocksMoves.GetComponent<Animation>();
			_animGoal = _gameObjets._goModeLblBlocksBlocks.GetComponent<Animation>();
		}
		else
		{
			activeGameObject(_gameObjets._goRulesMoves, true);
			activeGameObject(_gameObjets._goRulesTime, false);
			activeGameObject(_gameObjets._goRulesBlocks, false);
			activeGameObject(_gameObjets._goRulesEscape, false);
			activeGameObject(_gameObjets._goRulesDownfall, false);
			
			_eGameMode = GameMode.moves;
			
			_iMoves = _configLevel._iMoves;
			
			_fntMoves.Text = ""+_iMoves;
			
			_gameObjets._goMoveLess.transform.position = _fntMoves.transform.position;
			
			_animMoves = _gameObjets._goModeLblMoves.GetComponent<Animation>();
		}
		
		// The indicator sprite is chosen only after the mode is known.
		setSpriteLevelIndicator(_eGameMode);
	}
	
	private void activeGameObject(GameObject _go, bool _bIsActive)
	{
		_go.SetActive(_bIsActive);
	}
	
	// updates the score
	private void updateScore()
	{
		// Eases the pending score in: an even remainder adds half, an odd one adds the odd part,
		// which is 1 with divisor 2. Worked: 10 pending adds 5, then 1, 2, 1 and 1 over the next
		// frames, 10 in all.
		if(_iScoreInc > 0)
		{
			if(_iScoreInc % _iScoreDivisor == 0)
			{
				incScoreLocal(_iScoreInc / _iScoreDivisor);	
				_iScoreInc -= _iScoreInc / _iScoreDivisor;
			}
			else
			{
				incScoreLocal(_iScoreInc %_iScoreDivisor);	
				_iScoreInc -= _iScoreInc % _iScoreDivisor;
			}
		}
		
		updateStarbar();
		
		// The label is rewritten every frame, even with nothing pending.
		_fntScore.Text = prepareScore(_iScore);
	}
	
	// defines the amount of percentage to be filling the star bar
	private void updateStarbar()
	{
		// calc pergentages
		if(_iScore < _configLevel._iMinScore)
		{
			// Each band scales the score so its threshold maps to the end of its segment: 80, 160
			// or 240. Worked, with min 800, mid 1600 and max 2400: score 400 gives 400 / 10 = 40,
			// score 1200 gives 120, and score 2000 gives 200. A score at or above max matches no
			// band, so _fStarDimensionTmpX keeps what the previous frame left in it.
			_fStarDimensionTmpX = _iScore / (_configLevel._iMinScore / 80);
			
			if(_fStarDimensionTmpX >= 80 && !_bStar1WasPlayed)
			{			
				// The flag flips to true, so the first star's effect plays only once per play.
				_bStar1WasPlayed = !_bStar1WasPlayed;
				_gameObjets._goStarEffect1.transform.GetComponent<ParticleSystem>().Play();
			}
		}
		else if(_iScore < _configLevel._iMidScore)
		{
			_fStarDimensionTmpX = _iScore / (_configLevel._iMidScore / 160);
			
			if(_fStarDimensionTmpX >= 160 && !_bStar2WasPlayed)
			{
				_bStar2WasPlayed = !_bStar2WasPlayed;
				_gameObjets._goStarEffect2.transform.GetComponent<ParticleSystem>().Play();
			}
		}
		else if(_iScore < _configLevel._iMaxScore)
		{
			_fStarDimensionTmpX = _iScore / (_configLevel._iMaxScore / 240);
			
			if(_fStarDimensionTmpX >= 240 && !_bStar3WasPlayed)
			{
				_bStar3WasPlayed = !_bStar3WasPlayed;
				_gameObjets._goStarEffect3.transform.GetComponent<ParticleSystem>().Play();
			}
		}
		
		// updates the sprite
		_fStarDimensionTmpX = _fStarDimensionTmpX - _fStarDimensionX;
				
		// Moves the width toward the target in the same way as updateScore: an even gap closes by
		// half, an odd one by its odd part. Worked from 0 to a target of 40: 20, 30, 35, 36, 38,
		// 39, 40. A zero or negative gap leaves the width as it is, except past max.
		if(_fStarDimensionTmpX > 0)
		{			
			if(_fStarDimensionTmpX % _iScoreDivisor == 0)
			{
				_fStarDimensionX += _fStarDimensionTmpX / _iScoreDivisor;	
				_fStarDimensionTmpX -= _fStarDimensionTmpX / _iScoreDivisor;
			}
			else
			{
				_fStarDimensionX += _fStarDimensionTmpX % _iScoreDivisor;	
				_fStarDimensionTmpX -= _fStarDimensionTmpX % _iScoreDivisor;
			}
		}
		else if(_fStarDimensionTmpX < 0 && _iScore >= _configLevel._iMaxScore) 
		{
			// Past the top threshold no band sets a target, so the bar fills. A lower band whose
			// scale gives less than the bar already shows leaves the bar as it is.
			_fStarDimensionX = 240;
			
			if(_fStarDimensionX >= 240 && !_bStar3WasPlayed)
			{
				_bStar3WasPlayed = !_bStar3WasPlayed;
				_gameObjets._goStarEffect3.transform.GetComponent<ParticleSystem>().Play();
			}
		}
		
		// Clamps to the full three-segment width; the bar height is fixed at 80.
		if(_fStarDimensionX > 240) 
		{
			_fStarDimensionX = 240;
		}		
		_tk2dStarSprite.dimensions = new Vector2(_fStarDimensionX, 80);
	}
	
	// inc the score in less amount
	private void incScoreLocal(int _iValue)
	{
		_iScore += _iValue;
	}
	
	// increments the score
	public void incScore(int _iValue)
	{
		// The shown score does not change here; updateScore adds the amount over the following
		// frames, so getScore lags until the pending amount drains.
		_iScoreInc += _iValue;
		_animScore.Play();
	}
	
	// formats the score as text
	private string prepareScore(int _iScore)
	{
		return ""+_iScore;
	}
	
	// updates the current game cicle and reduces the moves number
	public void updateMoves()
	{		
		// Time mode has no move limit, so a move neither counts down nor plays the move effects.
		if(_eGameMode == GameMode.time)
		{
			return;
		}
		
		_iMoves--;
		
		switch(_eGameMode)
		{
			case GameMode.moves:
				_fntMoves.Text = ""+_iMoves;				
			break;
				
			case GameMode.block:
				_fntBlockMoves.Text = ""+_iMoves;
			break;
				
			case GameMode.downfall:
				// Enables the next downfall at each multiple of _iStepsPerDownfall while downfalls
				// remain and moves are left; with 20 moves and 4 downfalls that is at 15, 10 and 5
				// after the start. Once the defined flag is set, it blocks every later enable
				// until resetVar.
				if(_iMoves % _iStepsPerDownfall == 0 && _iDownfalls != 0 && _iMoves != 0 && !getDownfallProperty())
				{
					_game.setEnableDownfall(true);
				}
				_fntDownfallMoves.Text = ""+_iMoves;
			break;
				
			case GameMode.escape:
				_fntEscapeEscprsMoves.Text = ""+_iMoves;
			break;
		}
		
		// _animMoves is the label animation that setGameProperty cached for the current mode.
		_animMoves.Play();
		playMovesEffect();
	}
	
	public void updateBlocksCount(int _iTotalDestoyed)
	{
		// Takes the total destroyed so far, not a delta; the label text becomes the only store of
		// blocks left, and checkBlocks and getBlocks parse it back.
		_fntBlockBlcks.Text = ""+(_iBlocks - _iTotalDestoyed);
		playGoalEffect();
	}

	public void updateDownfallsCount(int _iValue)
	{
		// Subtracts only when the result stays at or above 0; otherwise the count is left
		// unchanged, not clamped. Worked: 2 left and a value of 3 keep 2. The label and the goal
		// animation update either way.
		if(_iDownfalls - _iValue >=0)
		{
			_iDownfalls -= _iValue;
		}
		_fntDownfallDfs.Text = ""+_iDownfalls;
		playGoalEffect();
	}
	
	public void updateEscapeCount(int _iValue)
	{
		// Same rule as updateDownfallsCount: a subtraction that would go below 0 is skipped, and
		// the label and animation update regardless.
		if(_iEscapers - _iValue >= 0)
		{
			_iEscapers -= _iValue;
		}
		
		_fntEscapeEscprs.Text = ""+_iEscapers;
		playGoalEffect();
	}

	// updates the time mode
	private void updateTime()
	{	
		float _fDeltaTime = Time.deltaTime;
		
		// Counts down by the frame time and stops at exactly 0, never below.
		if(_fTimeToEndLevel > 0)
		{
			if(_fTimeToEndLevel - _fDeltaTime > 0)
			{
				_fTimeToEndLevel -= _fDeltaTime;
			}
			else
			{
				_fTimeToEndLevel = 0;
			}
		}
	
		// The label shows the remaining seconds rounded to a whole number.
		int _aux = (int)Mathf.Round(_fTimeToEndLevel);

		_fElapsedTime += Time.deltaTime;
		
		// Fraction of the level's time used, capped at 1, so the dial stays at its end position
		// once time is up.
		float _val = _fElapsedTime / _configLevel._iSeconds;
		if(_val > 1)
			_val = 1;
		
		

		// The dial is drawn in two halves. During the first half of the time the foreground turns
		// from 0 to -180 degrees; after that it is hidden and the background turns from -360 to
		// -540 degrees. Worked: at 0.25 the foreground is at -90, and at 0.75 the background is at
		// -450, the same as -90.
		if(_val < 0.5f)
		{
			_gameObjets._goTimeFg.transform.rotation = Quaternion.Euler(0, 0, -_val * 360);	
		}
		else
		{
			if(_gameObjets._goTimeFg.transform.localScale.x > 0)
			{
				_gameObjets._goTimeFg.transform.localScale = Vector3.zero;	
			}

			_gameObjets._goTimeBg.transform.rotation = Quaternion.Euler(0, 0, -_val * 360 - 180);	
			
			_val -= 0.5f;
		}
	
		_fntTime.Text = ""+_aux;
		
		updateTimeAnimation();
	}
	
	private void updateTimeAnimation()
	{
	}
	
	public int getRemainingMoves()
	{
		return _iMoves;
	}
	
	// returns the avaliability of the game controllers
	public bool isEnableControlls()
	{
		return _bIsEnableControls;	
	}
	
	// plays the moves effect when the amount of moves reaches 5
	public void playMovesEffect()
	{ 
		// Plays only when exactly 5 moves are left, at the label where setGameProperty placed the
		// particles; moves only count down, so this happens once per play.
		if(_iMoves == 5)
		{
			_psMovesEffect.Play();
		}
	}

	// stop all effects
	private void stopMovesEffect()
	{
		_psMovesEffect.Stop();
	}
	
	// play the goal effect whe it's reduced
	public void playGoalEffect()
	{
		// Plays the goal label animation that setGameProperty cached for downfall, escape or
		// blocks mode.
		_animGoal.Play();
	}
		
		
	// set the current level indicator
	private void setSpriteLevelIndicator(GameMode _eMode)
	{
		// Maps each mode to its indicator frame; undef matches no case and leaves the sprite
		// unchanged.
		switch(_eMode)
		{
			case GameMode.block:	
				_tk2dLvlIndSprite.SetSprite("mode_indicator/4");
			break;
			
			case GameMode.downfall:
				_tk2dLvlIndSprite.SetSprite("mode_indicator/2");
			break;
				
			case GameMode.escape:
				_tk2dLvlIndSprite.SetSprite("mode_indicator/3");
			break;
				
			case GameMode.moves:
				_tk2dLvlIndSprite.SetSprite("mode_indicator/0");
			break;
			
			case GameMode.time:
				_tk2dLvlIndSprite.SetSprite("mode_indicator/1");
			break;
		}
	}
	
	private void save()
	{
	}
	
	private void load()
	{	
	}
	
	// check if the game is ended
		public void checkGameOver()
	{
		// Checks only the current mode's end condition; when it is not met nothing changes, so it
		// can be called after every move.
		switch(_eGameMode)
		{
			case GameMode.time:
				chcekTime();
			break;
			
			case GameMode.moves:
				checkMoves();
			break;
			
			case GameMode.block:
				checkBlocks();
			break;
			
			case GameMode.downfall:
				checkDownFall();
			break;
			
			case GameMode.escape:
				checkEscape();
			break;
		}
	}
	
	// verifies the score when the time is up
	private void chcekTime()
	{
		// Ends only once time is up. The score then gives 3, 2 or 1 stars by the max, mid and min
		// thresholds, with happy instead of win when Game reports a happy-moment bomb, and a loss
		// below min.
		if(isTimeUp())
		{	
			if(_iScore >= _configLevel._iMaxScore)
			{
				if(_game.happyMomentBombExists())
				{
					setFinalPropery(3, GameState.happy);
				}
				else
				{
					setFinalPropery(3, GameState.win);
				}
			}
			else if(_iScore >= _configLevel._iMidScore)
			{
				if(_game.happyMomentBombExists())
				{
					setFinalPropery(2, GameState.happy);
				}
				else
				{
					setFinalPropery(2, GameState.win);
				}
			}
			else if(_iScore >= _configLevel._iMinScore)
			{
				if(_game.happyMomentBombExists())
				{
					setFinalPropery(1, GameState.happy);
				}
				else
				{
					setFinalPropery(1, GameState.win);
				}
			}
			else
			{
				setFinalPropery(0, GameState.lose);
			}
		}
	}
	
	// verifies the score when the moves is less or equals than 0
	private void checkMoves()
	{
		// Same outcome as chcekTime, but triggered when the moves run out rather than the time.
		if(_iMoves  <= 0)
		{			
			if(_iScore >= _configLevel._iMaxScore)
			{
				if(_game.happyMomentBombExists())
				{
					setFinalPropery(3, GameState.happy);
				}
				else
				{
					setFinalPropery(3, GameState.win);
				}
			}
			else if(_iScore >= _configLevel._iMidScore)
			{
				if(_game.happyMomentBombExists())
				{
					setFinalPropery(2, GameState.happy);
				}
				else
				{
					setFinalPropery(2, GameState.win);
				}
			}
			else if(_iScore >= _configLevel._iMinScore)
			{
				if(_game.happyMomentBombExists())
				{
					setFinalPropery(1, GameState.happy);
				}
				else
				{
					setFinalPropery(1, GameState.win);
				}
			}
			else
			{
				setFinalPropery(0, GameState.lose);
			}
		}
	}
	
	private void checkBlocks()
	{
		int value;

		// Reads the blocks left from the label that updateBlocksCount wrote; a text that fails to
		// parse gives 0 and counts as cleared.
		int.TryParse(_fntBlockBlcks.Text, out value);
		
		// Clearing the goal ends the level at once, with or without moves left; running out of
		// moves with blocks left loses whatever the score.
		if(value == 0)
		{
			checkEarnedScore();
		}
		else if(value > 0 && _iMoves == 0)
		{
			setFinalPropery(0, GameState.lose);
		}
	}
	
	private void checkDownFall()
	{
		// Unlike checkBlocks and checkEscape, this check treats moves at or below 0 as out.
		if(_iDownfalls == 0)
		{
			checkEarnedScore();
		}
		else if(_iDownfalls > 0 && _iMoves <= 0)
		{
			setFinalPropery(0, GameState.lose);
		}
	}
	
	private void checkEscape()
	{
		if(_iEscapers == 0)
		{
			checkEarnedScore();
		}
		else if(_iEscapers > 0 && _iMoves == 0)
		{
			setFinalPropery(0, GameState.lose);
		}
	}
	
	// game over and ever
	public void setGameOver()
	{
		setFinalPropery(0, GameState.lose);
	}
	
	// verifies the score when the moves end
	private void checkEarnedScore()
	{
		// Called once a goal mode's target is reached. The stars come from the score thresholds,
		// and any moves left, or a happy-moment bomb, turn the win into happy. A score below min
		// still loses even with the goal met.
		if(_iScore >= _configLevel._iMaxScore)
		{
			if(_iMoves > 0)
			{
				setFinalPropery(3, GameState.happy);
			}
			else if(_game.happyMomentBombExists())
			{
				setFinalPropery(3, GameState.happy);
			}
			else
			{
				setFinalPropery(3, GameState.win);
			}
		}
		else if(_iScore >= _configLevel._iMidScore)
		{
			if(_iMoves > 0)
			{
				setFinalPropery(2, GameState.happy);
			}
			else if(_game.happyMomentBombExists())
			{
				setFinalPropery(2, GameState.happy);
			}
			else
			{
				setFinalPropery(2, GameState.win);
			}
		}
		else if(_iScore >= _configLevel._iMinScore)
		{
			if(_iMoves > 0)
			{
				setFinalPropery(1, GameState.happy);
			}
			else if(_game.happyMomentBombExists())
			{
				setFinalPropery(1, GameState.happy);
			}
			else
			{
				setFinalPropery(1, GameState.win);
			}
		}
		else
		{
			setFinalPropery(0, GameState.lose);
		}
	}
	
	private void setFinalPropery(int _iStars, GameState _eState)
	{
		_iEarnedStars = _iStars;
		// Changing the state stops Update's gameplay work, which runs only in play.
		_eGameState = _eState;
		
		if(_eState == GameState.happy)
		{
			// Game receives the moves left; for happy, no end window is opened from here.
			_game.playHappyMoment(_iMoves);
			
			// The pause button is hidden only if it is showing, judged by its scale.
			if(_gameObjets._goPauseBtn.transform.localScale.x > 0)
			{
				_gameObjets._goPauseBtn.GetComponent<Animation>().Play("menuBtnHide");
			}
		}
		else if (_eState == GameState.win)
		{
			// Both win and lose map the mode to the end window's own mode enum; undef matches none
			// and opens nothing.
			if(isModeMoves())
			{
				_sceneController.showWindowEndLevel(SceneGameOverController.GameMode._eMoves, true);
			}
			else if(isModeBlock())
			{
				_sceneController.showWindowEndLevel(SceneGameOverController.GameMode._eBlock, true);
			}
			else if(isModeTime())
			{
				_sceneController.showWindowEndLevel(SceneGameOverController.GameMode._eTime, true);
			}
			else if(isModeDownfall())
			{
				_sceneController.showWindowEndLevel(SceneGameOverController.GameMode._eDownfall, true);
			}
			else if(isModeEscape())
			{
				_sceneController.showWindowEndLevel(SceneGameOverController.GameMode._eEscape, true);
			}
		}
		else if (_eState == GameState.lose)
		{
			if(isModeMoves())
			{
				_sceneController.showWindowEndLevel(SceneGameOverController.GameMode._eMoves, false);
			}
			else if(isModeBlock())
			{
				_sceneController.showWindowEndLevel(SceneGameOverController.GameMode._eBlock, false);
			}
			else if(isModeTime())
			{
				_sceneController.showWindowEndLevel(SceneGameOverController.GameMode._eTime, false);
			}
			else if(isModeEscape())
			{
				_sceneController.showWindowEndLevel(SceneGameOverController.GameMode._eEscape, false);
			}
			else if(isModeDownfall())
			{
				_sceneController.showWindowEndLevel(SceneGameOverController.GameMode._eDownfall, false);
			}
		}
	}
	
	// Shake the camera
	public void ShakeCamera()
	{
		_sceneController.getCamera().startShake();	
	}
	
	// Free all game elements
	public void DestroyAll()
	{
		_game.free();
	}
	
	// return a boolean if the game has possible moves
	public bool isPossibleMoves()
	{
		return _iMoves > 0;
	}
	
	// return a boolean if the time is up
	public bool isTimeUp()
	{
		// Also true in every other mode, where the remaining time stays 0.
		return _fTimeToEndLevel <= 0;
	}
	
	// verify if all blocks were removed from the panel
	private bool isActiveBlocks()
	{
		return _game.isAllBlocksDestroyed();
	}
	
	public void setDownfallProperty()
	{
		_bDownfallObjWasDefined = true;
	}
	
	private bool getDownfallProperty()
	{
		return _bDownfallObjWasDefined;
	}
	
	public int getScore()
	{
		return _iScore;
	}
	
	public int getBlocks()
	{
		int remaining;
		int.TryParse(_fntBlockBlcks.Text, out remaining);	
		// Returns the blocks destroyed, not the blocks remaining: the total minus the count parsed
		// from the label. Worked: 12 blocks with the label at 5 give 7.
		return _iBlocks - remaining;
	}

	public int getTotalBlocks()
	{
		return _configLevel._iBlocksCount;
	}
	
	public int getDownfalls()
	{		
		// Downfalls remaining, unlike getBlocks, which returns the destroyed count.
		return _iDownfalls;
	}

	public int getTotalDownfalls()
	{
		return _configLevel._iDownfallObjCount;
	}
	
	public int getEscapers()
	{
		return _iEscapers;
	}

	public int getTotalEscapers()
	{
		return _configLevel._iEscapeObjCount;
	}
	
	public bool isModeBlock()
	{
		return _eGameMode == GameMode.block;
	}
	
	public bool isModeMoves()
	{
		return _eGameMode == GameMode.moves;
	}
	
	public bool isModeTime()
	{
		return _eGameMode == GameMode.time;
	}

	public bool isModeDownfall()
	{
		return _eGameMode == GameMode.downfall;
	}
	
	public bool isModeEscape()
	{
		return _eGameMode == GameMode.escape;
	}

	public ConfigManager getConfigManager()
	{
		return _configManager;
	}
	
	public int getEarnedStar()
	{
		// Recomputed from the current score with the same thresholds as the end checks; the score
		// may still be counting up from incScore.
		if(_iScore >= _configLevel._iMaxScore)
		{
			return 3;
		}
		else if(_iScore >= _configLevel._iMidScore)
		{
			return 2;
		}
		else if(_iScore >= _configLevel._iMinScore)
		{
			return 1;
		}
		
		return 0;		
	}

	public void hideGoal()
	{
		_goalsController.Hide();
		_gameObjets._goPauseBtn.GetComponent<Animation>().Play("menuBtnShow");
		_animTop.Play("sceneGameTopShow");
		
		// This switch starts the clock and the play updates after Play or restartGame.
		_eGameState = GameState.play;
		
		_game.show();
	}
	
	public void showRules()
	{
		// The rules window opens only when the board is idle, with no moving jewels, none waiting
		// to respawn and no running explosions; otherwise the call is ignored.
		if(_game._iTotalMovingJewels != 0)
		{
			return;	
		}
		
		if(_game._iTotalJewelWaitingToRespawn != 0)
		{
			return;	
		}
		
		if(_game._iTotalRunningExplosion != 0)
		{
			return;	
		}
		
		// Pausing first stops the play updates before the board hides.
		GamePause();
		
		hideGamePlay();
		
		_rulesController.Show(_configManager, _game.getLevelProp());
	}
	
	public void hideRules()
	{
		// Reverses showRules in the same order: resume, bring the board back, then close the
		// window.
		GameContinue();
		
		showGamePlay();
		
		_rulesController.Hide();
	}
	
	public void showGamePlay()
	{		
		_game.PlayShowAnim();
		_animTop.Play("sceneGameTopShow");
		_gameObjets._goPauseBtn.GetComponent<Animation>().Play("menuBtnShow");
		
	}
	
	public void hideGamePlay()
	{		
		_animTop.Play("sceneGameTopHide");
		_game.PlayHideAnim();
		
		_gameObjets._goPauseBtn.GetComponent<Animation>().Play("menuBtnHide");
		
	}
	
	public SceneMenuController getMainController()
	{
		return _sceneController;	
	}
	
	public void GamePause()
	{
		// Update keeps calling pauseGame each frame while the state is pause.
		_eGameState = GameState.pause;	
		_game.pauseGame();
	}
	
	public void GameContinue()
	{
		// Sets play unconditionally, whatever the state was before.
		_eGameState = GameState.play;
		_game.playGame();
	}

	public void Activate()
	{
		// Game's message is reset both when this object is shown and when it is hidden.
		_game.resetMessage();
		
		gameObject.SetActive(true);
	}

	public void Deactivate()
	{
		_game.resetMessage();
		
		gameObject.SetActive(false);
	}
}
