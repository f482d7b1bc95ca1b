/*
 * A Unity ScriptableObject with no methods. Unity serializes each public field into the asset, so
 * the values are edited and stored there rather than in code. Renaming a field here drops the
 * value already saved under the old name.
 */
using UnityEngine;

/// <summary>
/// Game config asset (Resources/Configs/GameConfig); GameConfig.loadConfig copies every value, and
/// the arrays from index _iDefIntVal on.
/// </summary>
public class GameConfigData : ScriptableObject
{
	public bool _bWaitForExplosion;
	public bool _bLineControlls;

	public float _fSpeed;
	public float _fHintDelay;
	public float _fTileHeight;
	public float _fTileWidth;
	public float _fIndexZ;

	public int _iTOTAL_COLS;
	public int _iTOTAL_ROWS;
	public int _iDefIntVal;
	public int _iDefNegIntVal;
	public int _iMultiplicator;
	public int _iStartValue;

	public string _sGameObjectName;
	public string _sGameObjectClassicBomb;
	public string _sGameObjectCrossBomb;
	public string _sGameObjectSpectrumcBomb;
	public string _sGameObjectEscape;
	public string _sGameObjectDownfall;
	public string _sGameObjectExplosion;
	public string _sStaticGameObjName;
	public string _sSeparator;
	public string _sWorldSpriteNameD;
	public string _sWorldSpriteNameL;
	public string _sWorldSpriteNameS;
	public string _sWorldBlockName;

	public Vector3 _v3Scale;
	public Vector3 _v3ScaleInv;
	public Vector3 _v3ScaleBase;
	public Vector3 _v3ScaleLocal;
	public Vector3 _v3ScaleBaseS;
	public Vector3 _v3ScaleLocalS;

	public Color _cShadow;

	/// <summary>
	/// These tables are copied only from index _iDefIntVal on. Any slots before that index never
	/// reach the game, so the first usable entry sits at that index.
	/// </summary>
	public int[] _iGameObjDefValues;
	public string[] _sGameObjSprNames;
	public string[] _sGameObjAnimNames;
	public int[] _iGameObjExplosionSequence;
	public int[] _iGameObjClassicSequence;
	public int[] _iGameObjCrossSequence;
	public int[] _iGameObjSpectrumSequence;
	public int[] _iGameObjBagSequence;
}
