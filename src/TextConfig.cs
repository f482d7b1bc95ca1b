/*
 * Holds localized UI strings: loadConfig takes a TextsConfigData asset and copies its per-text
 * arrays into a language-by-text table, and init maps the device's system language to one of the
 * language constants. getString, getFullString and getTextHeight then look entries up for that
 * language by the _TEXT_ constants. An entry may carry a height after '~', which getString strips
 * and getTextHeight parses. loadConfig must run before init, because init rebuilds the table from
 * the stored asset.
 */
using System.Globalization;
using UnityEngine;

public class TextConfig : MonoBehaviour
{
    /// <summary>
    /// Language constants are the first index into _sAllTexts and into every array of
    /// TextsConfigData.
    /// </summary>
    public const int _LANG_SK = 0;
    public const int _LANG_EN = 1;
    public const int _LANG_DE = 2;
    public const int _LANG_FR = 3;
    public const int _LANG_PT = 4;
    public const int _LANG_ES = 5;
    public const int _LANG_IT = 6;

    private const int _LANG_TOTAL = 7;

    /// <summary>
    /// Text constants start at 1, so column 0 of the table is never filled; the highest used is 29,
    /// so the asset's text count must be at least 30.
    /// </summary>
    public const int _TEXT_RESTART = 1;
    public const int _TEXT_INSTRUCTIONS = 2;
    public const int _TEXT_CONTROLS_TOUCH = 3;
    public const int _TEXT_REALLY_QUIT = 4;
    public const int _TEXT_LEVEL = 5;
    public const int _TEXT_COMPLETED = 6;
    public const int _TEXT_SCORE = 7;
    public const int _TEXT_TIMES_UP = 8;
    public const int _TEXT_NO_MORE_MOVES = 9;

    public const int _TEXT_GAME_OVER = 10;
    public const int _TEXT_NEW_RECORD = 11;
    public const int _TEXT_WIN = 12;

    public const int _TEXT_LOSE = 13;
    public const int _TEXT_TRY_AGAIN = 14;
    public const int _TEXT_BEST_SCORE = 15;

    public const int _TEXT_GET = 16;
    public const int _TEXT_BREAK = 17;
    public const int _TEXT_BRING = 18;
    public const int _TEXT_COLOR_CUBES = 19;
    public const int _TEXT_STEEL_CUBES = 20;
    public const int _TEXT_GOLAS = 21;
    public const int _TEXT_POINTS = 22;
    public const int _TEXT_CATCH = 23;

    public const int _TEXT_RULES_MOVE = 24;
    public const int _TEXT_RULES_TIME = 25;
    public const int _TEXT_RULES_BLOCK = 26;
    public const int _TEXT_RULES_DOWNFALL = 27;
    public const int _TEXT_RULES_ESCAPE = 28;
    public const int _TEXT_RULES = 29;
    public const int _TEXT_TOTAL = 30;

    //int
    private int _iDeviceLanguage;

    //bool
    private bool _bInited;

    //string
    private string[,] _sAllTexts;

    //config
    private TextsConfigData _configTexts;

    // Use this for initialization
    void Start() {
        if(!_bInited)
            init();
    }

    public void init() {
        // Set before the work so Start does not repeat it after an explicit init call.
        _bInited = true;

        initDeviceLanguage();
        initVar();
    }

    private void initDeviceLanguage() {
        // The enum's name, such as "German", is matched as a string below.
        string _sLanguage = Application.systemLanguage.ToString();

        // Slovak falls back to English and Dutch to German; any language not listed also gets
        // English.
        switch(_sLanguage) {
            case "Slovak":
                _iDeviceLanguage = _LANG_EN;
                break;
            case "English":
                _iDeviceLanguage = _LANG_EN;
                break;
            case "Dutch": //NL
                _iDeviceLanguage = _LANG_DE;
                break;
            case "French": //FR
                _iDeviceLanguage = _LANG_FR;
                break;
            case "German": //DE
                _iDeviceLanguage = _LANG_DE;
                break;
            case "Italian": //IT
                _iDeviceLanguage = _LANG_IT;
                break;
            case "Portuguese": //PT
                _iDeviceLanguage = _LANG_PT;
                break;
            case "Spanish": //ES
                _iDeviceLanguage = _LANG_ES;
                break;
            default:
                _iDeviceLanguage = _LANG_EN;
                break;
        }
    }

    private void initVar() {
        // Each text array in the asset needs one entry per supported language, and the supported
        // count must cover the device language index chosen above, or indexing throws.
        _sAllTexts = new string[_configTexts._iTotalSupportLanguages, _configTexts._iTotoalTexts];


        for(int lang = 0; lang < _configTexts._iTotalSupportLanguages; lang++) {

            _sAllTexts[lang, _TEXT_RESTART] = _configTexts._sRestart[lang];
            _sAllTexts[lang, _TEXT_INSTRUCTIONS] = _configTexts._sInstructions[lang];
            _sAllTexts[lang, _TEXT_CONTROLS_TOUCH] = _configTexts._sControlsTouch[lang];
            _sAllTexts[lang, _TEXT_REALLY_QUIT] = _configTexts._sReallyQuit[lang];
            _sAllTexts[lang, _TEXT_LEVEL] = _configTexts._sLevel[lang];
            _sAllTexts[lang, _TEXT_COMPLETED] = _configTexts._sCompleted[lang];
            _sAllTexts[lang, _TEXT_SCORE] = _configTexts._sScore[lang];
            _sAllTexts[lang, _TEXT_TIMES_UP] = _configTexts._sTimesup[lang];
            _sAllTexts[lang, _TEXT_NO_MORE_MOVES] = _configTexts._sNoMoreMoves[lang];

            _sAllTexts[lang, _TEXT_GAME_OVER] = _configTexts._sGameOver[lang];
            _sAllTexts[lang, _TEXT_NEW_RECORD] = _configTexts._sNewRecord[lang];
            _sAllTexts[lang, _TEXT_WIN] = _configTexts._sWin[lang];
            _sAllTexts[lang, _TEXT_LOSE] = _configTexts._sLose[lang];
            _sAllTexts[lang, _TEXT_TRY_AGAIN] = _configTexts._sTryAgain[lang];
            _sAllTexts[lang, _TEXT_BEST_SCORE] = _configTexts._sBestScore[lang];
            _sAllTexts[lang, _TEXT_GET] = _configTexts._sGet[lang];
            _sAllTexts[lang, _TEXT_POINTS] = _configTexts._sPoints[lang];
            _sAllTexts[lang, _TEXT_BREAK] = _configTexts._sBreak[lang];
            _sAllTexts[lang, _TEXT_BRING] = _configTexts._sBring[lang];
            _sAllTexts[lang, _TEXT_CATCH] = _configTexts._sCatch[lang];
            _sAllTexts[lang, _TEXT_COLOR_CUBES] = _configTexts._sColorCubes[lang];
            _sAllTexts[lang, _TEXT_STEEL_CUBES] = _configTexts._sSteelCubes[lang];
            _sAllTexts[lang, _TEXT_GOLAS] = _configTexts._sGoals[lang];
            _sAllTexts[lang, _TEXT_RULES] = _configTexts._sRules[lang];
            _sAllTexts[lang, _TEXT_RULES_MOVE] = _configTexts._sRulesMoves[lang];
            _sAllTexts[lang, _TEXT_RULES_TIME] = _configTexts._sRulesTime[lang];
            _sAllTexts[lang, _TEXT_RULES_BLOCK] = _configTexts._sRulesBlock[lang];
            _sAllTexts[lang, _TEXT_RULES_DOWNFALL] = _configTexts._sRulesDownfall[lang];
            _sAllTexts[lang, _TEXT_RULES_ESCAPE] = _configTexts._sRulesEscape[lang];
        }
    }

    [SerializeField]
    public void loadConfig(TextsConfigData _dataTexts) {
        // Rebuilds the table at once; until init runs, lookups use language 0.
        _configTexts = _dataTexts;
        initVar();
    }

    public string getString(int _iTxtIdx) {
        // Indexes above the totals and empty entries give "NaN". For an entry "Score~1.5" only
        // "Score" is returned; an entry without '~' comes back whole.
        string _sTmp = "NaN";

        if(_iDeviceLanguage > _LANG_TOTAL)
            return _sTmp;
        if(_iTxtIdx > _TEXT_TOTAL)
            return _sTmp;
        if(_sAllTexts[_iDeviceLanguage, _iTxtIdx].Equals(string.Empty))
            return _sTmp;

        _sTmp = _sAllTexts[_iDeviceLanguage, _iTxtIdx];
        string[] _sTemp = _sTmp.Split('~');
        return _sTemp[0];
    }

    public string getFullString(int _iTxtIdx) {
        // Same checks as getString, but the entry is returned unsplit, height suffix included, as
        // getTextHeight needs.
        string _sTmp = "NaN";

        if(_iDeviceLanguage > _LANG_TOTAL)
            return _sTmp;
        if(_iTxtIdx > _TEXT_TOTAL)
            return _sTmp;
        if(_sAllTexts[_iDeviceLanguage, _iTxtIdx].Equals(string.Empty))
            return _sTmp;

        return _sTmp = _sAllTexts[_iDeviceLanguage, _iTxtIdx];
    }

    /// <summary>
    /// Reads the number after '~' as a text height, with a dot as the decimal mark whatever the
    /// device's culture. "Score~1.5" gives 1.5, and an entry without '~' or with a non-numeric part
    /// gives 0.
    /// </summary>
    public float getTextHeight(int _iTmpIdx) {
        float _fHeight = 0;
        string _sTmp;
        _sTmp = getFullString(_iTmpIdx);

        if(!_iTmpIdx.Equals("NaN")) {
            string[] _sTemp = _sTmp.Split('~');
            // A "NaN" result has no '~', so it splits into one part and the height stays 0.
            if(_sTemp.Length > 1)
                float.TryParse(_sTemp[1].ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out _fHeight);
        }
        return _fHeight;
    }
}
