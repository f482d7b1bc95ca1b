/*
 * Serialized asset supplying every UI string to TextConfig: each string array is one text, indexed
 * by language with TextConfig's _LANG_ constants from 0 to 6, and an entry may end in '~' followed
 * by a text height.
 */
using UnityEngine;

public class TextsConfigData : ScriptableObject
{
    /// <summary>
    /// These two counts size TextConfig's table; any text array shorter than the language count
    /// makes its loading throw.
    /// </summary>
    public int _iTotalSupportLanguages;
    public int _iTotoalTexts;

    public string _SK;
    public string _EN;
    public string _DE;
    public string _FR;
    public string _PT;
    public string _ES;
    public string _IT;

    public string[] _sRestart;
    public string[] _sInstructions;
    public string[] _sControlsTouch;
    public string[] _sReallyQuit;
    public string[] _sLevel;
    public string[] _sCompleted;
    public string[] _sScore;
    public string[] _sTimesup;
    public string[] _sNoMoreMoves;

    public string[] _sGameOver;
    public string[] _sNewRecord;
    public string[] _sWin;
    public string[] _sLose;
    public string[] _sTryAgain;
    public string[] _sBestScore;

    public string[] _sGet;
    public string[] _sBreak;
    public string[] _sBring;
    public string[] _sColorCubes;
    public string[] _sSteelCubes;
    public string[] _sGoals;
    public string[] _sPoints;
    public string[] _sCatch;

    public string[] _sRules;
    public string[] _sRulesMoves;
    public string[] _sRulesTime;
    public string[] _sRulesBlock;
    public string[] _sRulesDownfall;
    public string[] _sRulesEscape;
}
