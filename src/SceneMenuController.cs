/*
 * Routes between menu and game screens. Awake runs init once: it caches and initialises each
 * screen controller, hides the screens, reads the music preference and shows the main menu.
 * Navigation methods toggle screen objects, call the matching controller's Show or Deactivate, and
 * record the current screen with setScene. pressBackBtn and OnApplicationPause act on that value.
 * Update runs the staggered menu-button show and hide sequences, which share _fTime and
 * _iActualGO. One AudioSource plays either menu or game music, and a "music" preference of 0 means
 * enabled.
 */
using UnityEngine;

public class SceneMenuController : MonoBehaviour
{
	public MusicInfo _music;
	/// <summary>
	/// The value held in _eActScene decides what Escape does and whether pausing the app opens the
	/// pause menu.
	/// </summary>
	public enum Scene {_eMenu, _eInst, _eAbout, _eLevels, _eQuickView, _eGameGoal, _eGameRules, _eGamePause, _eGameOver, _eGamePlay}

	public GameObject _goMainCamera;
	public GameObject _goLogo;
	public GameObject _goConfigManager;
	public GameObject _goGameController;
	public GameObject _goSceneMenu;
	public GameObject _goSceneGame;
	public GameObject _goSceneLevels;
	public GameObject _goSceneQuickView;
	public GameObject _goSceneGameOver;
	public GameObject _goSceneLoading;
	public GameObject _goSceneInstruction;
	public GameObject _goSceneAbout;
	public GameObject _goScenePause;
	public GameObject[] _goMenuBtns;
	public GameObject[] _goInst;
	public GameObject[] _goAbout;

	private bool _bShowScreenMenu;
	private bool _bHideScreenMenu;
	private bool _bIsInited;
	/// <summary>
	/// Seconds between successive button animations, so each button starts roughly 0.11s after the
	/// previous one.
	/// </summary>
	private float _fDelay = 0.11f;
	private float _fTime;
	/// <summary>
	/// Number of menu buttons already shown. Showing counts it up and hiding counts it down, so
	/// buttons hide in reverse order. Callers reset it to 0 before showScreenMenu.
	/// </summary>
	public int _iActualGO;

	private bool _bEnableMusic;
	private bool _bGameMusic;
	private string _sLevelPath;
	private AudioSource _audioMusic;
	private ConfigManager _confManager;
	private ScebeAboutController _scrAboutController;
	private SceneGameController _scrGameController;
	private SceneGamePauseController _scrPauseController;
	private SceneLevelController _scrLevelController;
	private SceneInstructionController _scrInstController;
	private QuickViewController _scrViewController;
	private SceneGameOverController _scrGameOverController;
	private ShakeCamera _cameraShake;
	private Scene _eActScene;

	void Awake()
	{
		if (!_bIsInited) init();
	}

	void Start()
	{

	}

	void Update()
	{
		updateBackBtn();

		if (_bShowScreenMenu) updateShowSequence();
		if (_bHideScreenMenu) updateHideSequence();
	}

	private void init()
	{
		//getAudioSource
		_audioMusic = GetComponent<AudioSource>();
		// The normal level; FaidIn restores it after FaidOut lowers it to 0.15.
		_audioMusic.volume = 0.55f;

		//getConfigManager
		_confManager = _goConfigManager.GetComponent<ConfigManager>();
		// Initialised before the controllers below that are handed this ConfigManager.
		_confManager.init();

		//getCameraShake
		_cameraShake = _goMainCamera.GetComponent<ShakeCamera>();

		_scrGameController = _goGameController.GetComponent<SceneGameController>();
		_scrViewController = _goSceneQuickView.GetComponent<QuickViewController>();
		_scrGameOverController = _goSceneGameOver.GetComponent<SceneGameOverController>();
		_scrLevelController = _goSceneLevels.GetComponent<SceneLevelController>();
		_scrInstController = _goSceneInstruction.GetComponent<SceneInstructionController>();
		_scrAboutController = _goSceneAbout.GetComponent<ScebeAboutController>();
		_scrPauseController = _goScenePause.GetComponent<SceneGamePauseController>();

		//initControllers
		_scrGameController.init(this);
		_scrLevelController.init();
		_scrInstController.init(_confManager);
		_scrAboutController.init();
		_scrPauseController.init();
		_scrViewController.init(_confManager);
		_scrGameOverController.init(_confManager);

		//deactivateController
		_goSceneGame.transform.gameObject.SetActive(false);
		_scrGameController.Deactivate();
		_scrLevelController.Deactivate();
		_scrInstController.Deactivate();
		_scrAboutController.Deactivate();
		_scrPauseController.Deactivate();

		_scrViewController.transform.gameObject.SetActive(false);
		_scrGameOverController.Deactivate();

		//init Audio 
		_bEnableMusic = PlayerPrefs.GetInt("music") == 0;
		initMusic();

		//show main Menu
		showScreenMenu();
		_bIsInited = true;
	}

	private void initMusic()
	{
		if (_bEnableMusic)
			playAudioClip(_music._acMusicMenu, true);
	}

	public void showScreenMenu()
	{
		setScene(Scene._eMenu);
		_goLogo.GetComponent<Animation>().Play();
		_bShowScreenMenu = true;
		_goMenuBtns[0].transform.localScale = Vector3.zero;
		_goMenuBtns[2].GetComponent<ButtonController>().reload();
	}

	public void hideScreenMenu()
	{
		_bHideScreenMenu = true;
	}

	public void updateShowSequence()
	{
		// When the logo's intro clip ends, the "logoPulse" clip is started.
		if (!_goLogo.GetComponent<Animation>().isPlaying)
			_goLogo.GetComponent<Animation>().Play("logoPulse");

		//MainMenu show sequence
		if (_fTime < _fDelay)
			_fTime += Time.deltaTime;
		else
		{
			// The timer resets at each step. When every button has played, the flag clears and
			// _iActualGO stays at the button count for the hide sequence.
			_fTime = 0;
			if (_iActualGO < _goMenuBtns.Length)
			{
				_goMenuBtns[_iActualGO].GetComponent<Animation>().Play();
				_iActualGO++;
			}
			else _bShowScreenMenu = false;
		}
	}

	private void updateHideSequence()
	{
		if (_fTime < _fDelay)
			_fTime += Time.deltaTime;
		else
		{
			_fTime = 0;
			// After the index reaches 0, one more delay passes before the logo plays "logoQuit"
			// and the sequence ends.
			if (_iActualGO > 0)
			{
				_iActualGO--;
				_goMenuBtns[_iActualGO].GetComponent<Animation>().Play("menuBtnHide");
			}
			else
			{
				_goLogo.GetComponent<Animation>().Play("logoQuit");

				_bHideScreenMenu = false;
				_iActualGO = 0;
			}
		}
	}

	private void pressItem(tk2dUIItem _pressedItem)
	{
		_pressedItem.GetComponent<ButtonController>().playAnimation(true, _music._acBtnPressed);
	}

	private void releaseItem(tk2dUIItem _pressedItem)
	{
		_pressedItem.GetComponent<ButtonController>().playAnimation(false, _music._acBtnReleased);
	}

	/// <summary>
	/// Press and release also play button sounds; click replays the press animation silently.
	/// </summary>
	private void clickItem(tk2dUIItem _pressedItem)
	{
		_pressedItem.GetComponent<ButtonController>().playAnimation(true, null);
	}

	private void showLevels()
	{
	}

	private void hideLevels()
	{
	}

	private void showInstructions()
	{
		setScene(Scene._eInst);
		resetMenuComponent();
		_goSceneMenu.transform.gameObject.SetActive(false);
		_scrInstController.Show(false);
	}

	private void hideInstructions()
	{
		// Instructions opened from the pause screen return there; otherwise the main menu is
		// rebuilt.
		if (_scrInstController.isGame()) hideGameInstructions();
		else
		{
			_scrInstController.Deactivate();
			_goSceneMenu.transform.gameObject.SetActive(true);
			_iActualGO = 0;
			showScreenMenu();
		}
	}

	private void showGameInstructions()
	{
		setScene(Scene._eInst);
		resetMenuComponent();
		_scrPauseController.Deactivate();
		_scrInstController.Show(true);
	}

	private void hideGameInstructions()
	{
		setScene(Scene._eGamePause);
		_scrInstController.Deactivate();
		_scrPauseController.Show();
	}

	private void showAbout()
	{
		setScene(Scene._eAbout);
		resetMenuComponent();
		_goSceneMenu.transform.gameObject.SetActive(false);
		_scrAboutController.Show();
	}

	private void hideAbout()
	{
		_scrAboutController.Deactivate();
		_goSceneMenu.transform.gameObject.SetActive(true);
		_iActualGO = 0;
		showScreenMenu();
	}

	private void showMenuFromGame()
	{
		// Clears the board first. _bGameMusic is set false so that playMusic later picks the menu
		// clip.
		_scrGameController.DestroyAll();
		_scrPauseController.Deactivate();

		//show music
		if (_bEnableMusic)
			playAudioClip(_music._acMusicMenu, true);

		_bGameMusic = false;

		//set menu
		_goSceneMenu.transform.gameObject.SetActive(true);
		_iActualGO = 0;
		showScreenMenu();
	}


	private void pressLevelItem(tk2dUIItem _pressedItem)
	{
		_pressedItem.GetComponent<ButtonLevelController>().LevelPress(_music._acBtnPressed);
	}

	private void releaseLevelItem(tk2dUIItem _pressedItem)
	{
		_pressedItem.GetComponent<ButtonLevelController>().LevelRelease(_music._acBtnReleased);
	}

	private void clickLevelItem(tk2dUIItem _pressedItem)
	{
		_sLevelPath = _pressedItem.GetComponent<ButtonLevelController>().LevelClick();
		// A "NaN" path stops here and leaves the level screen unchanged.
		if (_sLevelPath.Equals("NaN")) return;
		setScene(Scene._eQuickView);
		_scrLevelController.Deactivate();

		_scrViewController.ShowView(TmpData._iLevelId,TmpData._iEarnedStars);
	}

	private void showLevelsFromMenu()
	{
		setScene(Scene._eLevels);
		resetMenuComponent();
		_goSceneMenu.transform.gameObject.SetActive(false);
		_scrLevelController.Show();
	}

	private void showMapFromLevel()
	{
		_scrLevelController.Deactivate();
		_goSceneMenu.transform.gameObject.SetActive(true);
		_iActualGO = 0;
		showScreenMenu();
	}

	private void showLevelsFromEndLevel()
	{
		setScene(Scene._eLevels);
		FaidIn();
		_scrGameController.DestroyAll();
		_scrGameOverController.Deactivate();
		_scrLevelController.Show();
	}

	private void playLevel()
	{
		// Play starts on the goal screen, where Escape calls hideLevelGolas to begin play.
		setScene(Scene._eGameGoal);
		_goSceneGame.transform.gameObject.SetActive(true);
		_scrGameController.Activate();
		_scrViewController.HideHiew(TmpData._iLevelId);
		// _sLevelPath comes from the last successful clickLevelItem.
		_scrGameController.Play(_sLevelPath);

		//show music
		if (_bEnableMusic)
			playAudioClip(_music._acMusicGame, true);

		_bGameMusic = true;
	}

	private void restartLevel()
	{
		setScene(Scene._eGameGoal);
		FaidIn();
		// The scene is already _eGameGoal, so the pause-only steps in hidePauseMenu are skipped.
		hidePauseMenu();
		_scrGameOverController.Deactivate();
		_scrGameController.restartGame();
	}

	private void showPauseMenu()
	{
		setScene(Scene._eGamePause);
		_scrGameController.GamePause();
		// Pausing hides and deactivates the game view; hidePauseMenu reverses each step.
		_scrGameController.Deactivate();
		_goSceneGame.transform.gameObject.SetActive(false);
		_scrPauseController.Show();
	}

	private void hidePauseMenu()
	{
		_scrGameController.GameContinue();
		_scrGameController.Activate();
		_goSceneGame.transform.gameObject.SetActive(true);
		// Only a return from a real pause shows gameplay and switches to _eGamePlay.
		if (_eActScene == Scene._eGamePause) _scrGameController.showGamePlay();
		if (_eActScene == Scene._eGamePause) setScene(Scene._eGamePlay);
		_scrPauseController.Deactivate();
	}

	private void closeQuickView()
	{
		setScene(Scene._eLevels);
		_scrViewController.HideHiew(TmpData._iLevelId);
		_scrLevelController.Show();
	}

	public void showWindowEndLevel(SceneGameOverController.GameMode _eMode,bool _bWin)
	{
		setScene(Scene._eGameOver);
		_goSceneGame.transform.gameObject.SetActive(false);
		_scrGameController.Deactivate();
		_scrGameOverController.Activate();
		// Passes the game controller so the end window can read the finished game.
		_scrGameOverController.showWindow(_scrGameController, _bWin,_eMode);
	}

	#region tutorial

	public void pressButtonTutorial(tk2dUIItem _pressedItem)
	{
		_pressedItem.GetComponent<Animation>().Play("menuBtnPress");
	}

	public void releaseButtonTutorial(tk2dUIItem _pressedItem)
	{
		_pressedItem.GetComponent<Animation>().Play("menuBtnRelease");
	}

	public void showWindowTutorial()
	{
		setScene(Scene._eGameRules);
		_scrGameController.showRules();
	}

	public void hideWindowTutorial()
	{
		setScene(Scene._eGamePlay);
		_scrGameController.hideRules();
	}
	#endregion

	private void updateBackBtn()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			pressBackBtn();
		}
	}

	private void pressBackBtn()
	{
		// Checked in order, and each branch returns. _eGameOver has no branch, so Escape does
		// nothing on that screen.
		if (_eActScene == Scene._eMenu)
		{
			//quit
			Application.Quit();
			return;
		}

		if (_eActScene == Scene._eAbout)
		{
			//idem do menu
			hideAbout();
			return;
		}

		if (_eActScene == Scene._eInst)
		{
			//idem do menu
			hideInstructions();
			return;
		}

		if (_eActScene == Scene._eLevels)
		{
			showMapFromLevel();
			return;
		}

		if (_eActScene == Scene._eQuickView)
		{
			closeQuickView();
			return;
		}

		if (_eActScene == Scene._eGameGoal)
		{
			hideLevelGolas();
			return;
		}

		if (_eActScene == Scene._eGameRules)
		{
			//close
			hideWindowTutorial();
			return;
		}

		if (_eActScene == Scene._eGamePause)
		{
			hidePauseMenu();
			return;
		}

		if (_eActScene == Scene._eGamePlay)
		{
			//show pause
			showPauseMenu();
			return;
		}
	}

	void OnApplicationPause(bool pauseStatus)
	{
		// Only active play is paused; the goal, rules and pause screens are left as they are.
		if (pauseStatus && _eActScene == Scene._eGamePlay) showPauseMenu();
	}

	private void setMusic(tk2dUIItem _pressedItem)
	{
		// The icon is updated from the state before playMusic toggles it.
		_pressedItem.GetComponent<ButtonController>().changeIcon(_bEnableMusic);
		playMusic();
	}

	public void hideLevelGolas()
	{
		setScene(Scene._eGamePlay);
		_scrGameController.hideGoal();
	}

	/// <summary>
	/// Toggles music. The preference is 1 for off and 0 for on. Turning it on resumes the game clip
	/// if a level is running, otherwise the menu clip.
	/// </summary>
	public void playMusic()
	{
		//play music
		if (_bEnableMusic)
		{
			//off
			PlayerPrefs.SetInt("music", 1); //no music
			_bEnableMusic = false;
			stopAudioClip();
		}
		else //on
		{
			PlayerPrefs.SetInt("music", 0); //music
			_bEnableMusic = true;

			if (!_bGameMusic) playAudioClip(_music._acMusicMenu, true);
			else playAudioClip(_music._acMusicGame, true);
		}
		// Writes the preference to storage so the choice survives a restart.
		PlayerPrefs.Save();
	}

	public void playAudioClip(AudioClip _clip,bool _bLoop)
	{
		_audioMusic.loop = _bLoop;
		_audioMusic.clip = _clip;
		_audioMusic.Play();
	}

	private void setScene(Scene _scene)
	{
		_eActScene = _scene;
	}

	public void stopAudioClip()
	{
		_audioMusic.Stop();
	}

	private void quitApplication(tk2dUIItem _pressedItem)
	{
		releaseItem(_pressedItem);
		Application.Quit();
	}

	private void resetMenuComponent()
	{
		for (int i = 0; i < _goMenuBtns.Length; i++)
		{
			// Sets every button to zero scale when leaving the main menu.
			_goMenuBtns[i].transform.localScale = Vector3.zero;
		}
	}

	public ConfigManager getConfigManager()
	{
		return _confManager;
	}

	public ShakeCamera getCamera()
	{
		return _cameraShake;
	}

	public void FaidOut()
	{
		// Lowers music to 0.15; FaidIn sets it back to 0.55.
		_audioMusic.volume = 0.15f;
	}

	public void FaidIn()
	{
		_audioMusic.volume = 0.55f;
	}

}
