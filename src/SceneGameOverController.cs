/*
 * Drives the end-of-level window. showWindow picks the win or lose panel, fills its labels from
 * ConfigManager text and the SceneGameController's counters, and starts the panel's show animation
 * and sound. Once that animation stops, Update counts the shown score up toward the final score
 * frame by frame. On a win it also reveals the earned stars one at a time, with sound and particle
 * effects. The win path stores a per-level best score in PlayerPrefs under "level" plus the level
 * id and marks the next level as reachable. init must run before showWindow, because it fetches
 * every component the other methods use.
 */
using UnityEngine;
using System.Collections;

public class SceneGameOverController : MonoBehaviour {
	// GameObject
	public GameObject				_goWindowWin;
	public GameObject				_goWindowLose;
	public GameObject				_goWindowWinTitle;
	public GameObject				_goWinScoreTitle;
	public GameObject				_goWinScoreNumber;
	public GameObject				_goWinScoreBestTitle;
	public GameObject				_goWinScoreBestNumber;
	public GameObject				_goWindowLoseTitle;
	public GameObject				_goLoseScoreTitle;
	public GameObject				_goLoseScoreNumber;
	public GameObject				_goModeMoves;
	public GameObject				_goModeTime;
	public GameObject				_goModeBlocks;
	public GameObject				_goModeDownfall;
	public GameObject				_goModeEscape;
	public GameObject				_goModeMoveLbl;
	public GameObject				_goModeTimeLbl;
	public GameObject				_goModeBlockLbl;
	public GameObject				_goModeDownfallLbl;
	public GameObject				_goModeEscapeLbl;
	public GameObject				_goStar1;
	public GameObject				_goStar2;
	public GameObject				_goStar3;
	public GameObject				_goLevelNumWin;
	public GameObject				_goLevelNumLose;
	public GameObject				_goConfets;
	public GameOverSound			_sounds;

	// EasyFontTextMesh
	EasyFontTextMesh				_fntWindowWinTitle;
	EasyFontTextMesh				_fntWindowLoseTitle;
	EasyFontTextMesh				_fntWindowWinScoreTitle;
	EasyFontTextMesh				_fntWindowWinScoreNumber;
	EasyFontTextMesh				_fntWindowWinBestScoreTitle;
	EasyFontTextMesh				_fntWindowWinBestScoreNumber;
	EasyFontTextMesh				_fntWindowLoseScoreTitle;
	EasyFontTextMesh				_fntWindowLoseScoreNumber;
	EasyFontTextMesh				_fntWindowLoseModeMove;
	EasyFontTextMesh				_fntWindowLoseModeTime;
	EasyFontTextMesh				_fntWindowLoseModeBlock;
	EasyFontTextMesh				_fntWindowLoseModeDownfall;
	EasyFontTextMesh				_fntWindowLoseModeEscape;
	EasyFontTextMesh				_fntLevelNum;

	// Animation
	Animation						_animWindowWin;
	Animation						_animWindowLose;

	// Animation
	Animation						_animStar1;
	Animation						_animStar2;
	Animation						_animStar3;

	// Sounds
	AudioSource						_audioSource;
	AudioSource						_audioStar1;
	AudioSource						_audioStar2;
	AudioSource						_audioStar3;
	
	// bool
	bool							_bWinLvl;		// player win or lose
	/// <summary>
	/// Set once confetti has started for a win, so updateScore starts it only once per showing.
	/// Deactivate clears it.
	/// </summary>
	bool							_bPlayPS;

	// float
	float							_fTime;
	/// <summary>
	/// Seconds between star reveals in updateStars. It is also the wait before the first star
	/// appears.
	/// </summary>
	float							_fDelay			= 0.35f;

	// int 
	int								_iScore;
	/// <summary>
	/// Score still to be moved into _iScore. updateScore drains it to zero, and the sum of the two
	/// stays equal to the level score.
	/// </summary>
	int								_iScoreTmp;
	int								_iEarnedStar;	// how many star user win
	/// <summary>
	/// Number of the next star to reveal, from 1 to 3. Once it exceeds _iEarnedStar, no more stars
	/// are revealed.
	/// </summary>
	int								_iTmpStar;


	SceneState						_eState;
	GameMode						_eActualMode;
	/// <summary>
	/// Each frame, an even remainder moves by this fraction, so the count speeds up for large
	/// scores.
	/// </summary>
	int								_iScoreDivisor	= 2;

	// ConfigManager
	ConfigManager					_configManager;

	SceneGameController				_gameController;

	ParticleSystem					_psConfets;

	ParticleSystem					_psStarWave1;
	ParticleSystem					_psStarWave2;
	ParticleSystem					_psStarWave3;
	ParticleSystem					_psStarStars1;
	ParticleSystem					_psStarStars2;
	ParticleSystem					_psStarStars3;

	public enum SceneState {
		hide,
		show,
		showing,
		hiding,

		wait
	};

	public enum GameMode {
		_eMoves,
		_eTime,
		_eBlock,
		_eDownfall,
		_eEscape
	};




	void Start () {
		
	}

	/// <summary>
	/// Waits for the show animation of whichever panel is active, then advances the score count
	/// every frame. Only a won level also steps the stars. Both counters stop changing once they
	/// are finished.
	/// </summary>
	void Update () {
		if(_bWinLvl){
			if(isPlaying (_animWindowWin)){
				return;
			}

			updateScore ();
			updateStars ();

		}else{
			if(isPlaying (_animWindowLose)){
				return;
			}

			updateScore ();
		}

	}

	//~ Methods ...........................................................................

	public void init(ConfigManager _config){
		_configManager = _config;
		initFonts ();
		gameObject.AddComponent<AudioSource> ();
		_audioSource = GetComponent<AudioSource> ();

		_animStar1	= _goStar1.GetComponent<Animation> ();
		_animStar2	= _goStar2.GetComponent<Animation> ();
		_animStar3	= _goStar3.GetComponent<Animation> ();

		_goStar1.AddComponent<AudioSource> ();
		_goStar2.AddComponent<AudioSource> ();
		_goStar3.AddComponent<AudioSource> ();
		_audioStar1	= _goStar1.GetComponent<AudioSource> ();
		_audioStar2	= _goStar2.GetComponent<AudioSource> ();
		_audioStar3	= _goStar3.GetComponent<AudioSource> ();

		_psConfets	= _goConfets.GetComponent<ParticleSystem>();

		_psStarStars1  = _goStar1.transform.GetChild (0).transform.GetComponent<ParticleSystem>();
		_psStarStars2  = _goStar2.transform.GetChild (0).transform.GetComponent<ParticleSystem>();
		_psStarStars3  = _goStar3.transform.GetChild (0).transform.GetComponent<ParticleSystem>();

		_eState			= SceneState.wait;
	}

	/// <summary>
	/// Caches the panel animations and the text components. _fntLevelNum is set here to the win
	/// label, but showWindow picks it again for each outcome.
	/// </summary>
	void initFonts(){
		_animWindowWin					= _goWindowWin.GetComponent<Animation>();
		_animWindowLose					= _goWindowLose.GetComponent<Animation>();
		_fntWindowWinTitle				= _goWindowWinTitle.GetComponent<EasyFontTextMesh> ();
		_fntWindowLoseTitle				= _goWindowLoseTitle.GetComponent<EasyFontTextMesh> ();
		_fntWindowWinScoreTitle			= _goWinScoreTitle.GetComponent<EasyFontTextMesh> ();
		_fntWindowWinScoreNumber		= _goWinScoreNumber.GetComponent<EasyFontTextMesh> ();
		_fntWindowWinBestScoreTitle		= _goWinScoreBestTitle.GetComponent<EasyFontTextMesh> ();
		_fntWindowWinBestScoreNumber	= _goWinScoreBestNumber.GetComponent<EasyFontTextMesh> ();
		_fntWindowLoseScoreTitle		= _goLoseScoreTitle.GetComponent<EasyFontTextMesh> ();
		_fntWindowLoseScoreNumber		= _goLoseScoreNumber.GetComponent<EasyFontTextMesh> ();
		_fntWindowLoseModeMove			= _goModeMoveLbl.GetComponent<EasyFontTextMesh> ();
		_fntWindowLoseModeTime			= _goModeTimeLbl.GetComponent<EasyFontTextMesh> ();
		_fntWindowLoseModeBlock			= _goModeBlockLbl.GetComponent<EasyFontTextMesh> ();
		_fntWindowLoseModeDownfall		= _goModeDownfallLbl.GetComponent<EasyFontTextMesh> ();
		_fntWindowLoseModeEscape		= _goModeEscapeLbl.GetComponent<EasyFontTextMesh> ();
		_fntLevelNum					= _goLevelNumWin.GetComponent<EasyFontTextMesh>();
	}

	/// <summary>
	/// Zero scale hides all three stars until their reveal. Score counters and the star index are
	/// reset here, so a second showing counts from zero again.
	/// </summary>
	public void showWindow(SceneGameController _game, bool _bWin, GameMode _eMode){
		_goStar1.transform.localScale = Vector3.zero;
		_goStar2.transform.localScale = Vector3.zero;
		_goStar3.transform.localScale = Vector3.zero;

		_gameController		= _game;
		_gameController.getMainController().FaidOut();
		_eActualMode		= _eMode;
		_iScore				= 0;
		_iScoreTmp			= 0;
		_iTmpStar			= 1;		// per evitare di scrivere i << _iTmpStar--;! aggiorno la var all inizio cosi nn faccio il -- alla fine
		if (_bWin) {
			// The level label is chosen before prepareWindowWin or prepareWindowLose runs, because
			// both write into it.
			_fntLevelNum	= _goLevelNumWin.GetComponent<EasyFontTextMesh>();
			_iEarnedStar	= _gameController.getEarnedStar();
			activateGameObject (_goWindowWin, true);
			activateGameObject (_goWindowLose, false);
			prepareWindowWin ();

			playAnimation (_animWindowWin, "windowShow");
			_eState = SceneState.showing;

			playSound (_sounds._Win);
		} else {
			_fntLevelNum	= _goLevelNumLose.GetComponent<EasyFontTextMesh>();
			activateGameObject (_goWindowWin, false);
			activateGameObject (_goWindowLose, true);
			prepareWindowLose (_eMode);
			_eState = SceneState.showing;

			playAnimation (_animWindowLose, "windowShow");

			playSound (_sounds._Lost);
		}
		// Set last. Update reads this on the next frame to choose the win or lose path.
		_bWinLvl = _bWin;
	}

	public void hideWindow(){
	}

	/// <summary>
	/// Moves part of _iScoreTmp into _iScore each call. If the remainder is even, half of it moves;
	/// if odd, one point moves. For a score of 7: 1, then 4, 5, 6, 7 over five frames. Nothing
	/// changes when the remainder is zero or negative.
	/// </summary>
	void updateScore(){
		if (!_bPlayPS && _bWinLvl) {
			_psConfets.Play();
			_bPlayPS = !_bPlayPS;
		}


		if (_iScoreTmp > 0) {
			if( _iScoreTmp % _iScoreDivisor == 0 ){
				_iScore += _iScoreTmp / _iScoreDivisor;
				_iScoreTmp -= _iScoreTmp / _iScoreDivisor;
			}else{
				_iScore += _iScoreTmp % _iScoreDivisor;
				_iScoreTmp -= _iScoreTmp % _iScoreDivisor;
			}

			if( _bWinLvl ){
				_fntWindowWinScoreNumber.Text = prepareScore( _iScore );
			}else{
				_fntWindowLoseScoreNumber.Text = prepareScore( _iScore );
			}
		}
	}

	/// <summary>
	/// Puts commas in at places chosen by the value's size. Example: 12345 gives "12,345" and
	/// 10000000 gives "10,000,000". Values below 1000 come back unchanged.
	/// </summary>
	string prepareScore(int _iValue){
		// The branches below use the value's size, not this digit count, to place commas.
		string _sScore		= string.Empty + _iValue;
		int _iScoreCounter	= _sScore.Length / 3;

		if (_iValue >= 1000000) {
			_sScore = _sScore.Insert (_sScore.Length - 6, ",");
			_sScore = _sScore.Insert (_sScore.Length - 3, ",");
		} else if (_iValue >= 100000) {
			_sScore = _sScore.Insert (3, ",");
		} else if (_iValue >= 10000) {
			_sScore = _sScore.Insert (2, ",");
		} else if (_iValue >= 1000) {
			_sScore = _sScore.Insert (1, ",");
		}

		return _sScore;
	}

	void prepareWindowWin(){
		// The text table must be ready before the getString calls below.
		if(!_configManager._bIsInited){
			_configManager.init();
		}
		int _iBestStoreScore;
		_iBestStoreScore					= PlayerPrefs.GetInt ("level" + TmpData._iLevelId);
		// A stored 1 is the marker written when a level is unlocked without a score, so it is
		// shown as no best score.
		if (_iBestStoreScore == 1) {
			_iBestStoreScore = 0;
		}


		// Group 1
		_fntLevelNum.Text					= _configManager._confText.getString(5) + " " + TmpData._iLevelId;

		_fntWindowWinTitle.Text				= _configManager._confText.getString(12);
		_fntWindowWinTitle.Size				= _configManager._confText.getTextHeight(12);

		_fntWindowWinScoreTitle.Text		= _configManager._confText.getString(7);
		_fntWindowWinScoreNumber.Text		= string.Empty + 0;
		// Starts the count-up from the level's final score. Update does the counting once the show
		// animation ends.
		_iScoreTmp							= _gameController.getScore();

		_fntWindowWinBestScoreTitle.Text	= _configManager._confText.getString(15);
		_fntWindowWinBestScoreNumber.Text	= string.Empty + prepareScore( _iBestStoreScore );

		// Only a new best is saved. The best label is then replaced with the new score.
		if (_gameController.getScore () > _iBestStoreScore) {
			PlayerPrefs.SetInt("level" + TmpData._iLevelId, _gameController.getScore());
			PlayerPrefs.Save();

			_fntWindowWinBestScoreNumber.Text = string.Empty + prepareScore ( _gameController.getScore() );

			// Levels above 60 are never unlocked. The next level is marked with 1 only if it has
			// no higher stored value, so an existing best score there is kept.
			if(TmpData._iLevelId + 1 < 61 && PlayerPrefs.GetInt ("level" + (TmpData._iLevelId + 1)) < 1){
				PlayerPrefs.SetInt("level" + (TmpData._iLevelId + 1), 1);
				PlayerPrefs.Save ();
			}

		}
	}

	void prepareWindowLose(GameMode _eMode){
		// Group 1
		_fntLevelNum.Text					= _configManager._confText.getString(5) + " " + TmpData._iLevelId;

		_fntWindowLoseTitle.Text			= _configManager._confText.getString(14);
		_fntWindowLoseTitle.Size			= _configManager._confText.getTextHeight(14);

		_fntWindowLoseScoreTitle.Text		= _configManager._confText.getString(7);
		_fntWindowLoseScoreNumber.Text		= string.Empty + 0;
		_iScoreTmp							= _gameController.getScore();



		// Shows only the icon for the current mode and hides the other four. Moves and time modes
		// show a fixed text. Blocks shows the controller's block count against its total.
		switch (_eMode) {
		case GameMode._eBlock:
			activateGameObject(_goModeBlocks	, true);
			activateGameObject(_goModeTime		, false);
			activateGameObject(_goModeMoves		, false);
			activateGameObject(_goModeEscape	, false);
			activateGameObject(_goModeDownfall	, false);
			_fntWindowLoseModeBlock.Text	= _gameController.getBlocks() + "/" + _gameController.getTotalBlocks();
			break;

		case GameMode._eMoves:
			activateGameObject(_goModeMoves		, true);
			activateGameObject(_goModeBlocks	, false);
			activateGameObject(_goModeTime		, false);
			activateGameObject(_goModeEscape	, false);
			activateGameObject(_goModeDownfall	, false);
			_fntWindowLoseModeMove.Text	= _configManager._confText.getString(9);
			_fntWindowLoseModeMove.Size	= _configManager._confText.getTextHeight(9);
			break;

		case GameMode._eTime:
			activateGameObject(_goModeTime		, true);
			activateGameObject(_goModeMoves		, false);
			activateGameObject(_goModeBlocks	, false);
			activateGameObject(_goModeEscape	, false);
			activateGameObject(_goModeDownfall	, false);
			_fntWindowLoseModeTime.Text	= _configManager._confText.getString(8);
			_fntWindowLoseModeTime.Size	= _configManager._confText.getTextHeight(8);
			break;
			
		case GameMode._eDownfall:
			activateGameObject(_goModeDownfall	, true);
			activateGameObject(_goModeTime		, false);
			activateGameObject(_goModeMoves		, false);
			activateGameObject(_goModeBlocks	, false);
			activateGameObject(_goModeEscape	, false);
			// Shows the total minus the controller's remaining count, over the total. For 10 total
			// and 3 remaining, the label reads "7/10".
			_fntWindowLoseModeDownfall.Text	= (_gameController.getTotalDownfalls() - _gameController.getDownfalls() )
					+ "/" + _gameController.getTotalDownfalls();
			break;
			
		case GameMode._eEscape:
			activateGameObject(_goModeEscape	, true);
			activateGameObject(_goModeTime		, false);
			activateGameObject(_goModeMoves		, false);
			activateGameObject(_goModeBlocks	, false);
			activateGameObject(_goModeDownfall	, false);


			// Built the same way as the downfall label, from the escaper totals.
			_fntWindowLoseModeEscape.Text	= (_gameController.getTotalEscapers() - _gameController.getEscapers() )
					+ "/" + _gameController.getTotalEscapers();

			break;
		}
	}

	/// <summary>
	/// Counts frame time until _fDelay passes, then reveals the next star and restarts the timer.
	/// With two earned stars, star 1 appears at about 0.35 s, star 2 at about 0.7 s, and later
	/// calls return early.
	/// </summary>
	void updateStars(){
		if (_fTime < _fDelay) {
			_fTime += Time.deltaTime;
		} else {		// animazione della window win finita
			_fTime = 0.0f;

			if(_iTmpStar > _iEarnedStar){
				// l'animazione delle stelle è gia stata mostrata
				return;
			}

			if (_iTmpStar == 1) {
				_animStar1.Play ();
				// The particle burst starts only after the star's own animation clip has had time
				// to finish.
				StartCoroutine (playStarEfect(_psStarStars1, _animStar1.clip.length));
				playSound(_audioStar1, _sounds._Star1);
				_iTmpStar++;
			} else if (_iTmpStar == 2) {
				_animStar2.Play();
				StartCoroutine (playStarEfect(_psStarStars2, _animStar2.clip.length));
				playSound(_audioStar2, _sounds._Star2);
				_iTmpStar++;
			} else if (_iTmpStar == 3) {
				_animStar3.Play();
				StartCoroutine (playStarEfect(_psStarStars3, _animStar3.clip.length));
				playSound(_audioStar3, _sounds._Star3);
				_iTmpStar++;
			}
		}
	}

	/// <summary>
	/// Plays the first _iEarnedStar star animations all at once, without delay, sound or particles.
	/// Values outside 1–3 play nothing.
	/// </summary>
	void playStarAnimation(){
		switch( _iEarnedStar ){
		case 3:
			_animStar1.Play();
			_animStar2.Play();
			_animStar3.Play();
			break;

		case 2:
			_animStar1.Play();
			_animStar2.Play();
			break;

		case 1:
			_animStar1.Play();
			break;
		}
	}

	void activateGameObject(GameObject _goObject, bool _bAcitve){
		_goObject.SetActive (_bAcitve);
	}

	public void Activate(){
		transform.gameObject.SetActive (true);
	}

	public void Deactivate(){
		// Cleared so that the confetti can play again the next time a win is shown.
		_bPlayPS = false;
		transform.gameObject.SetActive (false);
	}

	//~ Aniamtions ........................................................................

	void playAnimation(Animation _anim, string _sClipName){
		_anim.Play ( _sClipName );
	}

	bool isPlaying(Animation _anim){
		return _anim.isPlaying;
	}

	// SOUND RELATED .......................................................................

	void playSound(AudioClip _clip){
		// Sound plays only when the stored "music" value is 0; PlayerPrefs.GetInt also returns 0
		// when the key is missing. Any other value leaves the window silent.
		if (PlayerPrefs.GetInt ("music") != 0) {
			return;
		}
		_audioSource.clip = _clip;
		_audioSource.Play ();
	}

	/// <summary>
	/// Waits the given number of seconds, then starts the particle system.
	/// </summary>
	IEnumerator playStarEfect(ParticleSystem _ps, float _fWait){
		yield return new WaitForSeconds (_fWait);
		_ps.Play ();
	}

	void playSound(AudioSource _source, AudioClip _clip){
		// Uses the same "music" check as the single-source overload, but plays on the given star's
		// own AudioSource.
		if (PlayerPrefs.GetInt ("music") != 0) {
			return;
		}
		_source.clip = _clip;
		_source.Play ();
	}
}
