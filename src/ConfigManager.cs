/*
 * Gathers the four config components that sit on the same GameObject and loads them at Start in a
 * fixed order: the app config comes first, because the game config and the text asset are found
 * through its device paths. Levels are loaded later, on demand, into the one shared LevelConfig,
 * which is returned as a handle or as null.
 */
using UnityEngine;

public class ConfigManager : MonoBehaviour
{
    private void Start()
    {
        init();
    }

    public AppConfig _confApp { get; set; }
    public GameConfig _confGame { get; set; }
    public LevelConfig _confLevel { get; set; }
    public TextConfig _confText { get; set; }

    /// <summary>
    /// This is set only after every load step has returned, so it stays false if any step throws.
    /// </summary>
    public bool _bIsInited = false;

    public void init()
    {
        initConfigs();

        load();

        _bIsInited = true;
    }

    public void initConfigs()
    {
        _confApp = gameObject.transform.GetComponent<AppConfig>();
        _confGame = gameObject.transform.GetComponent<GameConfig>();
        _confLevel = gameObject.transform.GetComponent<LevelConfig>();
        _confText = gameObject.transform.GetComponent<TextConfig>();

        // A missing component is only logged, and load below still dereferences it.
        if (_confApp == null) Debug.Log("_confApp is null");
        if (_confGame == null) Debug.Log("_confGame is null");
        if (_confLevel == null) Debug.Log("_confLevel is null");
        if (_confText == null) Debug.Log("_confText is null");
    }

    void load()
    {
        _confApp.loadConfig();
        _confGame.loadConfig(_confApp);
        loadTexts();
    }

    public LevelConfig loadLevel(int _iActualLevel)
    {
        // The level number is appended to the device path as text, so a path prefix P and level 3
        // give the resource path P3.
        Level _scrLevel = Resources.Load(_confApp._sPathLevelsDevice + _iActualLevel, typeof(Level)) as Level;
        _confLevel.loadLevelFromAssetData(_scrLevel, _confGame);

        if (_confLevel._bLevelWasLoaded)
            return _confLevel;
        else return null;
    }

    public LevelConfig loadLevelWithPath(string _sPath)
    {
        Level _scrLevel = Resources.Load(_confApp._sPathLevelsDevice + _sPath, typeof(Level)) as Level;
        _confLevel.loadLevelFromAssetData(_scrLevel, _confGame);

        if (_confLevel._bLevelWasLoaded)
            return _confLevel;
        else return null;
    }

    public TextConfig loadTexts()
    {
        TextsConfigData stText = Resources.Load(_confApp._sPathConfigTextsDevice, typeof(TextsConfigData)) as TextsConfigData;
        _confText.loadConfig(stText);

        return _confText;
    }
}
