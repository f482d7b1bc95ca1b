/*
 * Holds the game settings read from a GameConfigData resource found at the app config's device
 * path, and exposes them as properties for the rest of the game. loadConfig does all the work: it
 * loads the asset and returns false if it is missing. Otherwise it copies each scalar, string,
 * vector and colour value, then copies each array into a new array of the same length. The
 * properties hold default values until loadConfig runs.
 */
using UnityEngine;

public class GameConfig : MonoBehaviour
{
    /// <summary>
    /// The last asset loaded by loadConfig, which is null when the load failed. After a success the
    /// arrays below are new arrays copied from its arrays, not the same instances.
    /// </summary>
    private GameConfigData _scrData;

    #region Properties
    public int[] _iGameObjDefValues { get; set; }
    public int[] _iGameObjCrossSequence { get; set; }
    public int[] _iGameObjClassicSequence { get; set; }
    public int[] _iGameObjSpectrumSequence { get; set; }
    public int[] _iGameObjExplosionSequence { get; set; }
    public int[] _iGameObjBagSequence { get; set; }

    public string[] _sGameObjAnimNames { get; set; }
    public string[] _sGameObjSprNames { get; set; }

    public bool _bWaitForExplosion { get; set; }
    public bool _bLineControlls { get; set; }

    public float _fSpeed { get; set; }
    public float _fHintDelay { get; set; }
    public float _fTileHeight { get; set; }
    public float _fTileWidth { get; set; }
    public float _fIndexZ { get; set; }

    public int _iDefIntVal { get; set; }
    public int _iDefNegIntVal { get; set; }
    public int _iMultiplicator { get; set; }
    public int _iStartValue { get; set; }
    public int _iTOTAL_COLS { get; set; }
    public int _iTOTAL_ROWS { get; set; }

    public string _sGameObjectName { get; set; }
    public string _sGameObjectClassicBomb { get; set; }
    public string _sGameObjectCrossBomb { get; set; }
    public string _sGameObjectSpectrumcBomb { get; set; }
    public string _sGameObjectEscape { get; set; }
    public string _sGameObjectDownfall { get; set; }
    public string _sGameObjectExplosion { get; set; }
    public string _sStaticGameObjName { get; set; }
    public string _sSeparator { get; set; }
    public string _sWorldSpriteNameD { get; set; }
    public string _sWorldSpriteNameL { get; set; }
    public string _sWorldSpriteNameS { get; set; }
    public string _sWorldBlockName { get; set; }

    public Vector3 _v3Scale { get; set; }
    public Vector3 _v3ScaleInv { get; set; }
    public Vector3 _v3ScaleBase { get; set; }
    public Vector3 _v3ScaleLocal { get; set; }

    //Scaling for Objects
    public Vector3 _v3ScaleBaseS { get; set; }
    public Vector3 _v3ScaleLocalS { get; set; }

    public Color _cShadow { get; set; }
    #endregion properties

    #region Methods
    [SerializeField]
    public bool loadConfig(AppConfig _appConf)
    {
        // Resources.Load with a type argument gives null when no asset of that type exists at the
        // path, and the as cast also yields null, so both cases reach the branch below.
        _scrData = Resources.Load(_appConf._sPathGameConfigDevice, typeof(GameConfigData)) as GameConfigData;

        // On failure every property keeps whatever value it had before the call, because nothing
        // is reset.
        if (_scrData == null)
        {
            Debug.Log("Data is null : " + _appConf._sPathGameConfigEditor);

            return false;
        }

        // Scalars are copied first because _iDefIntVal, set here, is the start index of every
        // array loop below.
        _bWaitForExplosion = _scrData._bWaitForExplosion;
        _bLineControlls = _scrData._bLineControlls;
        _fSpeed = _scrData._fSpeed;
        _fHintDelay = _scrData._fHintDelay;
        _fTileHeight = _scrData._fTileHeight;
        _fTileWidth = _scrData._fTileWidth;
        _fIndexZ = _scrData._fIndexZ;
        _iTOTAL_COLS = _scrData._iTOTAL_COLS;
        _iTOTAL_ROWS = _scrData._iTOTAL_ROWS;
        _iDefIntVal = _scrData._iDefIntVal;
        _iDefNegIntVal = _scrData._iDefNegIntVal;
        _iMultiplicator = _scrData._iMultiplicator;
        _iStartValue = _scrData._iStartValue;

        _sGameObjectName = _scrData._sGameObjectName;
        _sGameObjectClassicBomb = _scrData._sGameObjectClassicBomb;
        _sGameObjectCrossBomb = _scrData._sGameObjectCrossBomb;
        _sGameObjectSpectrumcBomb = _scrData._sGameObjectSpectrumcBomb;
        _sGameObjectEscape = _scrData._sGameObjectEscape;
        _sGameObjectDownfall = _scrData._sGameObjectDownfall;
        _sGameObjectExplosion = _scrData._sGameObjectExplosion;
        _sStaticGameObjName = _scrData._sStaticGameObjName;
        _sSeparator = _scrData._sSeparator;
        _sWorldSpriteNameD = _scrData._sWorldSpriteNameD;
        _sWorldSpriteNameL = _scrData._sWorldSpriteNameL;
        _sWorldSpriteNameS = _scrData._sWorldSpriteNameS;
        _sWorldBlockName = _scrData._sWorldBlockName;

        _v3Scale = _scrData._v3Scale;
        _v3ScaleInv = _scrData._v3ScaleInv;
        _v3ScaleBase = _scrData._v3ScaleBase;
        _v3ScaleLocal = _scrData._v3ScaleLocal;
        _v3ScaleBaseS = _scrData._v3ScaleBaseS;
        _v3ScaleLocalS = _scrData._v3ScaleLocalS;

        _cShadow = _scrData._cShadow;

        // Copying starts at index _iDefIntVal, not at 0, so entries below that index keep the
        // default value of a new array (0 for ints, null for strings). For example, with
        // _iDefIntVal = 1 and a source of {5, 6, 7} the result is {0, 6, 7}. A source array that
        // is null throws here.
        _iGameObjDefValues = new int[_scrData._iGameObjDefValues.Length];
        for (int i = _iDefIntVal; i < _scrData._iGameObjDefValues.Length; ++i)
        {
            _iGameObjDefValues[i] = _scrData._iGameObjDefValues[i];
        }

        // Strings are copied by reference into a new array, so replacing an entry here does not
        // change the asset's array.
        _sGameObjSprNames = new string[_scrData._sGameObjSprNames.Length];
        for (int i = _iDefIntVal; i < _scrData._sGameObjSprNames.Length; ++i)
        {
            _sGameObjSprNames[i] = _scrData._sGameObjSprNames[i];
        }

        _sGameObjAnimNames = new string[_scrData._sGameObjAnimNames.Length];
        for (int i = _iDefIntVal; i < _scrData._sGameObjAnimNames.Length; ++i)
        {
            _sGameObjAnimNames[i] = _scrData._sGameObjAnimNames[i];
        }

        // Each sequence array gets the same length as its source and follows the same start-index
        // rule as above.
        _iGameObjExplosionSequence = new int[_scrData._iGameObjExplosionSequence.Length];
        for (int i = _iDefIntVal; i < _scrData._iGameObjExplosionSequence.Length; ++i)
        {
            _iGameObjExplosionSequence[i] = _scrData._iGameObjExplosionSequence[i];
        }

        _iGameObjClassicSequence = new int[_scrData._iGameObjClassicSequence.Length];
        for (int i = _iDefIntVal; i < _scrData._iGameObjClassicSequence.Length; ++i)
        {
            _iGameObjClassicSequence[i] = _scrData._iGameObjClassicSequence[i];
        }

        _iGameObjCrossSequence = new int[_scrData._iGameObjCrossSequence.Length];
        for (int i = _iDefIntVal; i < _scrData._iGameObjCrossSequence.Length; ++i)
        {
            _iGameObjCrossSequence[i] = _scrData._iGameObjCrossSequence[i];
        }

        _iGameObjSpectrumSequence = new int[_scrData._iGameObjSpectrumSequence.Length];
        for (int i = _iDefIntVal; i < _scrData._iGameObjSpectrumSequence.Length; ++i)
        {
            _iGameObjSpectrumSequence[i] = _scrData._iGameObjSpectrumSequence[i];
        }

        _iGameObjBagSequence = new int[_scrData._iGameObjBagSequence.Length];
        for (int i = _iDefIntVal; i < _scrData._iGameObjBagSequence.Length; ++i)
        {
            _iGameObjBagSequence[i] = _scrData._iGameObjBagSequence[i];
        }

        // True means all values were copied. A throw from any array copy leaves the earlier
        // properties already set.
        return true;
    }
    #endregion Methods
}
