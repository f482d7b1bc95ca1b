/*
 * Shows one level tile on the level-select screen: it reads its level number from the label text,
 * loads that level's saved score and config, and derives its locked state and earned stars. Start
 * runs initGameObject, which ends in loadScore, before init, because init is handed the score and
 * star count that loadScore computes; init then sets the sprites and registers the tile with
 * SceneLevelController. A tile is unlocked exactly when its saved score is above 0. reload repeats
 * the whole derivation after the label text changes.
 */
using UnityEngine;

public class ButtonLevelController : MonoBehaviour
{
    public GameObject _goConfigManager;
    public GameObject _goSceneController;
    public GameObject _goLevelNum;
    public GameObject _goButton;
    public GameObject _goLock;
    public GameObject _goStar1;
    public GameObject _goStar2;
    public GameObject _goStar3;

    bool _bIsUnlocked;
    bool _bIsSelected;
    bool _bEnableMusic;
    bool _bLocalReload;

    int _iLevel;
    int _iScore;
    int _iEarnedStar;
    int _iStage;

    Animation _animation;
    AudioSource _audioSource;

    ConfigManager _config;
    LevelConfig _confLevel;

    //gameobjects
    EasyFontTextMesh _fntLvlNum;

    //meshRenderer
    MeshRenderer _rendererFnt;
    MeshRenderer _rendererLock;

    //tk2d
    tk2dSprite _tk2dSprBtn;
    tk2dSprite _tk2dSprLock;
    tk2dSprite _tk2dSprStar1;
    tk2dSprite _tk2dSprStar2;
    tk2dSprite _tk2dSprStar3;

    SceneLevelController _controller;

    void Start() {
        initGameObject();
        init(_iScore, _iEarnedStar, ((_iScore > 0) ? true : false));
    }

    void Update() {
    }

    public void init(int _iscore = 0, int _iearnedStars = 0, bool _bUnlock = false) {
        _bIsUnlocked = _bUnlock;
        _iScore = _iscore;
        _iEarnedStar = _iearnedStars;

        prepareLevelBtn();
        prepareLevelBtnContent();
        prepareLevelStars();

        gameObject.AddComponent<AudioSource>();
        _bEnableMusic = (PlayerPrefs.GetInt("music") == 0) ? true : false;

        _audioSource = GetComponent<AudioSource>();
        _audioSource.playOnAwake = false;
        _audioSource.volume = 0.25f;

        _controller.registerButton(this);
    }

    void initGameObject() {
        _animation = GetComponent<Animation>();

        _config = _goConfigManager.GetComponent<ConfigManager>();
        // The inspector value is replaced by the object found under this name, so the scene must
        // contain "4.SceneLevel".
        _goSceneController = GameObject.Find("4.SceneLevel");
        _controller = _goSceneController.GetComponent<SceneLevelController>();

        _fntLvlNum = _goLevelNum.GetComponent<EasyFontTextMesh>();
        // A label that is not a number leaves _iLevel at 0, which gives the config path
        // "1/levels0".
        int.TryParse(_fntLvlNum.Text, out _iLevel);
        _rendererFnt = _goLevelNum.GetComponent<MeshRenderer>();

        _rendererLock = _goLock.GetComponent<MeshRenderer>();

        _tk2dSprBtn = _goButton.GetComponent<tk2dSprite>();
        _tk2dSprLock = _goLock.GetComponent<tk2dSprite>();
        _tk2dSprStar1 = _goStar1.GetComponent<tk2dSprite>();
        _tk2dSprStar2 = _goStar2.GetComponent<tk2dSprite>();
        _tk2dSprStar3 = _goStar3.GetComponent<tk2dSprite>();

        loadScore();
    }

    void loadScore() {
        _iScore = PlayerPrefs.GetInt("level" + _iLevel);

        // ConfigManager is initialised here if it has not been yet, before any level is loaded
        // from it.
        if(!_config._bIsInited)
            _config.init();
        _confLevel = _config.loadLevelWithPath(getSelectedLevel());

        prepareLevelStars(_confLevel._iMinScore, _confLevel._iMidScore, _confLevel._iMaxScore);
    }

    public void reload() {
        // The label may have changed since Start, so the level number, config and saved score are
        // all read again; this relies on loadScore having initialised ConfigManager.
        int.TryParse(_fntLvlNum.Text, out _iLevel);
        _confLevel = _config.loadLevelWithPath(getSelectedLevel());
        _iScore = PlayerPrefs.GetInt("level" + _iLevel);
        _bIsUnlocked = ((_iScore > 0) ? true : false);

        prepareLevelStars(_confLevel._iMinScore, _confLevel._iMidScore, _confLevel._iMaxScore);
        prepareLevelBtn();
        prepareLevelBtnContent(true);
        prepareLevelStars();
    }

    /// <summary>
    /// Thresholds are inclusive: with min 100, mid 200 and max 300, a score of 250 earns 2 stars
    /// and exactly 300 earns 3. For level 1 a score below min is replaced by 1 and saved, with 0
    /// stars, so later loads find a score above 0.
    /// </summary>
    void prepareLevelStars(int _iScoreMin, int _iScoreMid, int _iScoreMax) {
        if(_iScore >= _iScoreMax) {
            _iEarnedStar = 3;
        } else if(_iScore >= _iScoreMid) {
            _iEarnedStar = 2;
        } else if(_iScore >= _iScoreMin) {
            _iEarnedStar = 1;
        } else
            _iEarnedStar = 0;

        if(_iLevel == 1) {
            if(_iScore >= _iScoreMin)
                return;

            _iEarnedStar = 0;
            _iScore = 1;
            PlayerPrefs.SetInt("level" + _iLevel, 1);
            PlayerPrefs.Save();
        }
    }

    void prepareLevelBtn() {
        if(_bIsUnlocked) {
            _tk2dSprBtn.SetSprite("level_complete/0");
        } else {
            _tk2dSprBtn.SetSprite("level_complete/1");
        }
    }

    void prepareLevelBtnContent(bool _bReload = false) {
        if(_bIsUnlocked) {
            _rendererFnt.enabled = true;
            _rendererLock.enabled = false;
        } else {
            _rendererFnt.enabled = false;
            _rendererLock.enabled = true;

            // The lock is pushed to z -1 only on first setup; reload leaves its position as it is.
            if(!_bReload)
                _goLock.transform.position = new Vector3(_goLock.transform.position.x,
                                                        _goLock.transform.position.y,
                                                        -1.0f);
        }
    }

    /// <summary>
    /// Turns the earned count into filled ("stars_level/0") or empty ("/1") sprites from left to
    /// right; any value other than 1 to 3 shows no filled star.
    /// </summary>
    void prepareLevelStars() {
        if(_iEarnedStar == 3) {
            setStarSprite(_tk2dSprStar1, true);
            setStarSprite(_tk2dSprStar2, true);
            setStarSprite(_tk2dSprStar3, true);
        } else if(_iEarnedStar == 2) {
            setStarSprite(_tk2dSprStar1, true);
            setStarSprite(_tk2dSprStar2, true);
            setStarSprite(_tk2dSprStar3, false);
        } else if(_iEarnedStar == 1) {
            setStarSprite(_tk2dSprStar1, true);
            setStarSprite(_tk2dSprStar2, false);
            setStarSprite(_tk2dSprStar3, false);
        } else {
            setStarSprite(_tk2dSprStar1, false);
            setStarSprite(_tk2dSprStar2, false);
            setStarSprite(_tk2dSprStar3, false);
        }
    }

    void setStarSprite(tk2dSprite _sprite, bool _bEarn) {
        if(_bEarn) {
            _sprite.SetSprite("stars_level/0");
        } else {
            _sprite.SetSprite("stars_level/1");
        }
    }

    public void LevelPress(AudioClip _clip) {
        _animation.Play("buttonLvlScaleUp");
        _bIsSelected = true;
        playButtonSoud(_clip);
    }

    public void LevelRelease(AudioClip _clip) {
        if(_bIsSelected) {
            _animation.Play("buttonLvlScaleDown");
            _bIsSelected = false;

            playButtonSoud(_clip);
        }
    }

    public string LevelClick() {
        TmpData._iLevelId = _iLevel;
        TmpData._iEarnedStars = _iEarnedStar;
        // Restores unit scale after the scale-up played by LevelPress.
        transform.localScale = Vector3.one;

        // Callers get "NaN" for a locked tile and the config path, such as "3/levels45", for an
        // unlocked one; TmpData is written either way.
        return (_bIsUnlocked) ? getSelectedLevel() : "NaN";
    }

    public void playButtonSoud(AudioClip _clip) {
        // Rereads the preference each time; 0 means sound is on.
        _bEnableMusic = (PlayerPrefs.GetInt("music") == 0) ? true : false;

        if(!_bEnableMusic)
            return;

        _audioSource.clip = _clip;
        _audioSource.Play();
    }

    string getSelectedLevel() {
        return getStage() + "/levels" + _iLevel;
    }

    /// <summary>
    /// Levels 21 to 40 are stage 2 and 41 upward stage 3; every level up to 20, including 0 or
    /// negatives, falls in stage 1.
    /// </summary>
    string getStage() {
        if(_iLevel > 40)
            return "3";
        else if(_iLevel > 20)
            return "2";
        else
            return "1";
    }
}
