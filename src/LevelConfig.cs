/*
 * Turns level data (a Level asset, its JSON text or a JSON file) into grid arrays and static tk2d
 * sprite layers for a tile board. loadLevelFromAssetData must succeed first, because it stores the
 * GameConfig and the row and column counts that every later step reads. initLevel then sizes the
 * grid, the position tables and the base and shadow batchers. After that, createLevel,
 * createLevelBlocksLayer, createLevelEscapeLayer and createFilledLayer each fill one batcher from
 * a flat per-cell array and build it. All these builders walk rows from the highest index down and
 * columns upward, so flat index 0 is the first column of the last row. getPositionX and
 * getPositionY map grid indices to world coordinates centred on the origin.
 */
using System;
using UnityEngine;

public class LevelConfig : MonoBehaviour
{
		/// <summary>
		/// Level grid indexed [column, row]. createLevel fills it from _iWorld, so each cell holds
		/// either _confGame._iStartValue or _confGame._iDefIntVal.
		/// </summary>
		public int[,] _iLevelWorld;
		public int _iTOTAL_ROWS {
				get;
				set;
		}

		public int _iTOTAL_COLS {
				get;
				set;
		}
	
		/// <summary>
		/// Type of the jewel placed most recently by createStaticJewelGameWorldObject. It carries
		/// over between cells and between calls, so a random jewel is also compared with the last
		/// cell of the previous scan row.
		/// </summary>
		private int _iLastJewelType;
		/// <summary>
		/// Stored by loadLevelFromAssetData; every later method reads tile sizes, scales, sprite
		/// names and constants from it, so a load must come first.
		/// </summary>
		private GameConfig _confGame;
		// GameObject layers
		private GameObject _goGameWorldStatic;
		private GameObject _goGameWorldStaticShadow;
		private GameObject _goGameWorldJewelStatic;
		private GameObject _goGameWorldBlocksStatic;

		/// <summary>
		/// After loading, holds one entry per world cell in scan order, reduced by isBlankTile to
		/// _iStartValue for listed codes and _iDefIntVal for all others.
		/// </summary>
		public int[] _iWorld { get; set; }

		/// <summary>
		/// Block code per cell; createStaticBlockGameWorldObject subtracts 2 from it to pick the
		/// sprite.
		/// </summary>
		public int[] _iWorldBlocks { get; set; }

		/// <summary>
		/// Escape-layer code per cell, drawn with the same sprite rule as the blocks.
		/// </summary>
		public int[] _iWorldEscapeGenerator { get; set; }

		/// <summary>
		/// Jewel type per cell, read by createFilledLayer; _iGameObjBonus at the same index
		/// switches that cell to the downfall sprite in downfall mode.
		/// </summary>
		public int[] _iGameObj { get; set; }

		public int[] _iGameObjBonus { get; set; }

		public int[] _iGameObjExtra { get; set; }

		public int[]    _iTutorial { get; set; }

		public int[]    _iTutorialTextIdx { get; set; }

		public Vector3  _v3ActivateJewelPosition;

		/// <summary>
		/// Cell centres at depth _fIndexZ, for moving objects. Sized TOTAL + _iDefIntVal in each
		/// dimension, though initAllPositions fills only indices below TOTAL.
		/// </summary>
		public Vector3 [,] _v3AllGameObjectPosition;
		/// <summary>
		/// The same cell centres with z set to _iDefNegIntVal; every static sprite is placed from
		/// this table.
		/// </summary>
		public Vector3 [,] _v3AllStaticObjectPosition;

		private tk2dSpriteCollectionData _tk2dSpriteCollection;

		private tk2dStaticSpriteBatcher _tk2dStaticBatcher;
		private tk2dStaticSpriteBatcher _tk2dStaticBatcherShadow;
		private tk2dStaticSpriteBatcher _tk2dStaticBlocksBatcher;
		private tk2dStaticSpriteBatcher _tk2dStaticJewelBatcher;

		public int _iColors { get; set; }

		public int _iStart_Number { get; set; }

		public int _iGenerator_Range { get; set; }

		public int _iMoves { get; set; }

		public int _iSeconds { get; set; }

		public int _iBlocksCount { get; set; }

		public int _iEscapeObjCount { get; set; }

		/// <summary>
		/// Set on load to the sum of the level's sandwich and croissant counts.
		/// </summary>
		public int _iDownfallObjCount { get; set; }

		public int _iMinScore { get; set; }

		public int _iMidScore { get; set; }

		public int _iMaxScore { get; set; }

		/// <summary>
		/// Incremented for each non-start cell by the base, block and jewel builders alike. Nothing
		/// here resets it, so it accumulates over every layer built.
		/// </summary>
		public int _iTotalEnabledGamePosition { get; set; }

		public float _fExpPerLevel { get; set; }

		public bool _bWordIsDefine { get; set; }

		public bool _bGameObjIsDefine { get; set; }

		public bool _bDefineEscapeObjCount { get; set; }

		public bool _bDefineDownfallObjCount { get; set; }

		public bool _bEnableFillField { get; set; }

		public bool _bEnableRotation { get; set; }

		public bool _bEnableBackStep { get; set; }

		public bool _bEnableBoosters { get; set; }

		public bool _bTutorial { get; set; }

		public bool _bWrapMode { get; set; }

		public bool _bModeMoves { get; set; }

		public bool _bModeTimeDown { get; set; }

		public bool _bModeBlocks { get; set; }

		public bool _bModeEscape { get; set; }

		public bool _bModeDownfall { get; set; }

		public bool _bModeInfinity { get; set; }

		public bool _bModeScore { get; set; }

		public bool _bModeTimePerception { get; set; }

		public bool _bModeCollection { get; set; }

		public bool _bModeBattle { get; set; }

		public Vector3 _v3ScalePortrait { get; set; }

		public Vector3 _v3ScaleLandscape { get; set; }

		public Vector3 _v3CenterPortrait { get; set; }

		public Vector3 _v3CenterLandscape { get; set; }

		/// <summary>
		/// True after loadLevelFromAssetData returns true, false after it rejects a null argument.
		/// </summary>
		public bool _bLevelWasLoaded { get; set; }

		/// <summary>
		/// Returns false and clears _bLevelWasLoaded if either argument is null, before any other
		/// state changes. Otherwise it copies the mode flags, sizes, counts and score thresholds,
		/// and allocates each array at the length of its source. Fields such as _bModeInfinity or
		/// _bEnableRotation are not set here.
		/// </summary>
		[SerializeField]
		public bool loadLevelFromAssetData(Level _scrLevelData, GameConfig _scrConfGame)
		{
				// Default result; both null checks below overwrite it with false.
				bool result = _bLevelWasLoaded = true;

				if (_scrLevelData == null) {
						result = _bLevelWasLoaded = false;
						return result;
				}

				if (_scrConfGame == null) {
						result = _bLevelWasLoaded = false;
						return result;
				}
		 	
				_confGame = _scrConfGame;  

				_bModeMoves = _scrLevelData.moveMode;
				_bModeTimeDown = _scrLevelData.timeMode;
				_bModeBlocks = _scrLevelData.blocksMode;   
				_bModeDownfall = _scrLevelData.fallMode;  
				_bModeEscape = _scrLevelData.escapeMode;   

				_bGameObjIsDefine = _scrLevelData.defineBalloons;
				_bDefineDownfallObjCount = _scrLevelData.defineFallObj;   

				_bWrapMode = _scrLevelData.wrap;

				_iTOTAL_ROWS = _scrLevelData.maxRow;
				_iTOTAL_COLS = _scrLevelData.maxCol;

				_iColors = _scrLevelData.color;

				_iMoves = _scrLevelData.move;    
				_iSeconds = _scrLevelData.time;   

				_iBlocksCount = _scrLevelData.blocksCount;     
				_iEscapeObjCount = _scrLevelData.escOrFallCount;  

				_iDownfallObjCount = _scrLevelData.sandwich + _scrLevelData.croissant;

				_iMinScore = _scrLevelData.minScore;
				_iMidScore = _scrLevelData.midScore;        
				_iMaxScore = _scrLevelData.maxScore;     
		
				_iWorld = new int[_scrLevelData.world.Length];  
				_iWorldBlocks = new int[_scrLevelData.block.Length];  
				_iWorldEscapeGenerator  = new int[_scrLevelData.vir.Length];
		
				_iGameObj = new int[_scrLevelData.balloons.Length];
				_iGameObjBonus = new int[_scrLevelData.balloonsBonus.Length];
				_iGameObjExtra = new int[_scrLevelData.balloonsExtra.Length];
		
				// Only world cells are walked, so parallel arrays longer than world are copied
				// only up to world's length. For example, with 20 world cells and 25 block codes,
				// block entries 20 to 24 stay 0.
				for(int i=0; i<_iWorld.Length; i++)
				{
						if(isBlankTile(_scrLevelData.world[i]))
								_iWorld[i] = _scrConfGame._iStartValue;
						else
								_iWorld[i] = _scrConfGame._iDefIntVal;

						if (i < _iWorldBlocks.Length) {          
								_iWorldBlocks [i] = _scrLevelData.block [i];     
						}
			
						if (i < _iWorldEscapeGenerator.Length) {
								_iWorldEscapeGenerator[i] = _scrLevelData.vir[i]; 
						}
			
						if (i < _iGameObj.Length) {
								_iGameObj [i] = _scrLevelData.balloons [i];
						}
			
						if (i < _iGameObjBonus.Length) {
								_iGameObjBonus [i] = _scrLevelData.balloonsBonus [i];
						}
			
						if (i < _iGameObjExtra.Length) {
								_iGameObjExtra [i] = _scrLevelData.balloonsExtra [i];
						}

						// Reset to null on each pass, so a loaded level never keeps tutorial data.
						_iTutorial = null;
				}

				// Always true at this point, since both false paths return earlier.
				return _bLevelWasLoaded;
		}

		/// <summary>
		/// Builds a fresh Level ScriptableObject and overwrites its serialized fields from the JSON
		/// with JsonUtility, then runs the asset loader on it. Fields absent from the JSON keep the
		/// Level defaults.
		/// </summary>
		[SerializeField]
		public bool loadLevelFromJson(string _sLevelData, GameConfig _scrConfGame)
		{
				Level _scrLevel = ScriptableObject.CreateInstance<Level>();
				JsonUtility.FromJsonOverwrite(_sLevelData, _scrLevel);
				return loadLevelFromAssetData(_scrLevel, _scrConfGame);
		}

		/// <summary>
		/// Treats the string as a file path, reads the whole file as text and passes it to
		/// loadLevelFromJson. A missing file throws from File.ReadAllText rather than returning
		/// false.
		/// </summary>
		[SerializeField]
		public bool loadLevelFromFile(string _sLevelData, GameConfig _scrConfGame)
		{
				return loadLevelFromJson(System.IO.File.ReadAllText(_sLevelData), _scrConfGame);
		}

		/// <summary>
		/// Membership test over fixed single codes and inclusive ranges: 20 to 33, -56 to -40, -62
		/// to -60 and -68 to -66. The loader maps every code that matches to _iStartValue.
		/// </summary>
		private bool isBlankTile(int _type)
		{
				if (_type == 0 || _type == 36 || 
						_type == 41 || _type == 46 ||
						_type == 47 ||
						_type == 48 ||
						_type == -11 ||
						_type == -9 ||
						_type == 40 ||
						_type == 42 || 
						(_type >= 20 && _type <= 33) || 
						(_type <= -40 && _type >= -56) ||
						 (_type <= -60 && _type >= -62)||
						 (_type <= -66 && _type >= -68)
				) {     
						return true;
				}                               

				return false;
		}

		//__________________________________
		//! init the game world                  
		public void initLevel(GameObject _goGameStatic, GameObject _goGameStaticShadow, tk2dSpriteCollectionData _tk2dCollection)
		{
				// Must follow a successful load, since it reads the stored counts and _confGame.
				// The batcher arrays hold exactly one slot per cell, matching the flat index the
				// create methods write to.
				_iLevelWorld            = new int[_iTOTAL_COLS, _iTOTAL_ROWS];

				_goGameWorldStatic         = _goGameStatic;     
				_goGameWorldStaticShadow         = _goGameStaticShadow;     

				_v3AllGameObjectPosition   = new Vector3[_iTOTAL_COLS + _confGame._iDefIntVal, _iTOTAL_ROWS + _confGame._iDefIntVal];
				_v3AllStaticObjectPosition = new Vector3[_iTOTAL_COLS + _confGame._iDefIntVal, _iTOTAL_ROWS + _confGame._iDefIntVal];

				int _iWorldSize = _iTOTAL_COLS * _iTOTAL_ROWS;
				// Both layer objects must carry a tk2dStaticSpriteBatcher component.
				_tk2dStaticBatcher = _goGameWorldStatic.GetComponent<tk2dStaticSpriteBatcher>();
				_tk2dStaticBatcherShadow = _goGameWorldStaticShadow.GetComponent<tk2dStaticSpriteBatcher>();
		
				_tk2dStaticBatcher.batchedSprites  = new tk2dBatchedSprite[_iWorldSize];
				_tk2dStaticBatcherShadow.batchedSprites  = new tk2dBatchedSprite[_iWorldSize];
				
				_tk2dSpriteCollection = _tk2dCollection;

				// Positions must exist before createLevel or any layer builder runs, because every
				// sprite is placed from _v3AllStaticObjectPosition.
				initAllPositions();     
		}          

		//__________________________________
		//! init all grid positions               
		private void initAllPositions()
		{
				// Fills both tables with the same x and y for each cell; only z differs.
				for(int i=_confGame._iStartValue; i<_iTOTAL_COLS; i++)
				{
						for(int j=_confGame._iStartValue; j<_iTOTAL_ROWS; j++)
						{
								_v3AllGameObjectPosition[i,j]     = new Vector3(getPositionX(i), getPositionY(j), _confGame._fIndexZ);        
								_v3AllStaticObjectPosition[i,j]   = new Vector3(getPositionX(i), getPositionY(j), _confGame._iDefNegIntVal);           
						}
				}
      
		}       

		//__________________________________
		//! create level blocks layer           
		public void createLevelBlocksLayer(GameObject _goBlockLayer,  tk2dSpriteCollectionData _tk2dCollection)
		{
				// Overwrites the shared sprite collection field, so the collection passed here is
				// used by every sprite created afterwards, including those from createLevel.
				_goGameWorldBlocksStatic         = _goBlockLayer;     

				int _iWorldSize = _iTOTAL_COLS * _iTOTAL_ROWS;
				_tk2dStaticBlocksBatcher = _goBlockLayer.GetComponent<tk2dStaticSpriteBatcher>();
				_tk2dStaticBlocksBatcher.batchedSprites  = new tk2dBatchedSprite[_iWorldSize];
				_tk2dSpriteCollection = _tk2dCollection;
				
				int _iCounter = _confGame._iStartValue;
				// The flat counter walks the data in scan order. With 2 columns, 3 rows and a
				// start value of 0, counter 0 is cell (0,2), 1 is (1,2), 2 is (0,1) and 5 is
				// (1,0). _iWorldBlocks must hold at least TOTAL_COLS × TOTAL_ROWS entries.
				for(int i=_iTOTAL_ROWS-1; i>=0; i--)
				{
						for(int j=_confGame._iStartValue; j<_iTOTAL_COLS; j++)
						{                               
								createStaticBlockGameWorldObject(j, i, _iWorldBlocks[_iCounter], _iCounter);
								_iCounter++;
						}
				}
				
				buildStaticBlockBactch();
		}

		//__________________________________
		//! create level escape layer           
		public void createLevelEscapeLayer(GameObject _goEscapeLayer,  tk2dSpriteCollectionData _tk2dCollection)
		{
				// Stores this layer in the same fields the blocks layer uses. After this call, the
				// block layer object and batcher refer to the escape layer, and this layer is the
				// one built at the end.
				_goGameWorldBlocksStatic         = _goEscapeLayer;     

				int _iWorldSize = _iTOTAL_COLS * _iTOTAL_ROWS;
				_tk2dStaticBlocksBatcher = _goEscapeLayer.GetComponent<tk2dStaticSpriteBatcher>();
				_tk2dStaticBlocksBatcher.batchedSprites  = new tk2dBatchedSprite[_iWorldSize];
				_tk2dSpriteCollection = _tk2dCollection;
				
				int _iCounter = _confGame._iStartValue;
				for(int i=_iTOTAL_ROWS-1; i>=0; i--)
				{
						for(int j=_confGame._iStartValue; j<_iTOTAL_COLS; j++)
						{                               
								// Same scan order and sprite rule as the blocks layer, with escape
								// generator codes in place of block codes.
								createStaticBlockGameWorldObject(j, i, _iWorldEscapeGenerator[_iCounter], _iCounter);
								_iCounter++;
						}
				}
				
				buildStaticBlockBactch();
		}

		//__________________________________
		//! create level Downfall layer           
		public void createLevelDownfallLayer(GameObject _goEscapeLayer, tk2dSpriteCollectionData _tk2dCollection)
		{
		}

		//__________________________________
		//! create filled layer              
		public void createFilledLayer(GameObject _goJewelLayer, tk2dSpriteCollectionData _tk2dCollection)
		{
				// _iGameObj, _iGameObjBonus and _iWorld must each hold one entry per cell, since
				// the flat counter reads all three.
				_goGameWorldJewelStatic         = _goJewelLayer;     

				int _iWorldSize = _iTOTAL_COLS * _iTOTAL_ROWS;
				_tk2dStaticJewelBatcher = _goJewelLayer.GetComponent<tk2dStaticSpriteBatcher>();
				_tk2dStaticJewelBatcher.batchedSprites  = new tk2dBatchedSprite[_iWorldSize];
				_tk2dSpriteCollection = _tk2dCollection;
				
				int _iCounter = _confGame._iStartValue;
				for(int i=_iTOTAL_ROWS-1; i>=0; i--)
				{
						for(int j=_confGame._iStartValue; j<_iTOTAL_COLS; j++)
						{                               
								createStaticJewelGameWorldObject(j, i, _iGameObj[_iCounter],_iGameObjBonus[_iCounter], _iCounter);
								_iCounter++;
						}
				}
				
				buildStaticJewelBactch();
		}

		//__________________________________
		//! Create new level                
		public void createLevel()
		{               
				// Requires initLevel first, because it writes _iLevelWorld and the base and shadow
				// batchers that initLevel allocated. Each cell gets its shadow and base sprite at
				// the same flat index, then both batches are built.
				int _iCounter = _confGame._iStartValue;
				for(int i=_iTOTAL_ROWS-1; i>=0; i--)
				{
						for(int j=_confGame._iStartValue; j<_iTOTAL_COLS; j++)
						{                               
								_iLevelWorld[j, i] = _iWorld[_iCounter];      
								createStaticGameWorldObjectShadow(j, i, _iWorld[_iCounter], _iCounter);
								createStaticGameWorldObject(j, i, _iWorld[_iCounter], _iCounter);
								_iCounter++;
						}
				}
				
				buildStaticBactch();
		}        

		//____________________________
		//! clean all the data    
		public void clearAllData()
		{
				// Destroys only the base and shadow layer objects; the block and jewel layers
				// stay.
				Destroy(_goGameWorldStatic);
				Destroy(_goGameWorldStaticShadow);
		}


		//__________________________________
		//! create Static game world            
		private void createStaticGameWorldObject(int _iX, int _iY, int _iType, int _iPosition)
		{
				// Base tile sprite for one cell, named "x_y". A cell whose type equals
				// _iStartValue gets _v3ScaleInv as its scale; every other cell adds one to
				// _iTotalEnabledGamePosition.
				tk2dBatchedSprite _tk2dSprite = new tk2dBatchedSprite();

				var _v3Position = _v3AllStaticObjectPosition[_iX, _iY];
				_tk2dSprite.spriteCollection = _tk2dSpriteCollection;
				// Every base tile uses the same configured sprite name; only the scale varies.
				_tk2dSprite.spriteId = _tk2dSpriteCollection.GetSpriteIdByName(_confGame._sStaticGameObjName);
				_tk2dSprite.name = _iX + "_" + _iY;
				_tk2dSprite.relativeMatrix.SetTRS(_v3AllStaticObjectPosition[_iX, _iY], Quaternion.identity, Vector3.one);

				if (_confGame._iStartValue == _iType) {
						_tk2dSprite.localScale = _confGame._v3ScaleInv;
						_tk2dSprite.baseScale = _confGame._v3ScaleInv;
				} else {
						_iTotalEnabledGamePosition++;
				}

				// The slot index is the flat counter, so the batcher keeps scan order.
				_tk2dStaticBatcher.batchedSprites[_iPosition] = _tk2dSprite;

				_tk2dStaticBatcher.batchedSprites[_iPosition].position = _v3AllStaticObjectPosition[_iX, _iY];
		}

		/// <summary>
		/// Like the base tile but with the shadow sprite name, named by its flat index. It does not
		/// count enabled positions, so the base layer counts each cell once.
		/// </summary>
		private void createStaticGameWorldObjectShadow(int _iX, int _iY, int _iType, int _iPosition) {
				tk2dBatchedSprite _tk2dSprite = new tk2dBatchedSprite();

				var _v3Position = _v3AllStaticObjectPosition[_iX, _iY];
				_tk2dSprite.spriteCollection = _tk2dSpriteCollection;
				_tk2dSprite.spriteId = _tk2dSpriteCollection.GetSpriteIdByName(_confGame._sWorldSpriteNameS);
				_tk2dSprite.name = _iPosition + "";
				_tk2dSprite.relativeMatrix.SetTRS(_v3Position, Quaternion.identity, Vector3.one);

				if (_confGame._iStartValue == _iType) {
						_tk2dSprite.localScale = _confGame._v3ScaleInv;
						_tk2dSprite.baseScale = _confGame._v3ScaleInv;
				}

				_tk2dStaticBatcherShadow.batchedSprites[_iPosition] = _tk2dSprite;

				_tk2dStaticBatcherShadow.batchedSprites[_iPosition].position = _v3Position;
		}

		//__________________________________
		//! create Static block game world object
		private void createStaticBlockGameWorldObject(int _iX, int _iY, int _iType, int _iPosition)
		{
				tk2dBatchedSprite _tk2dSprite = new tk2dBatchedSprite();

				Vector3 _v3Position = _v3AllStaticObjectPosition[_iX, _iY];
				_tk2dSprite.spriteCollection = _tk2dSpriteCollection;

				// Codes of 2 and above select a sprite: code 5 gives the block name, the separator
				// and 3, while code 100 uses a fixed escape generator sprite. Codes below 2 are
				// forced to 0 and use suffix 0.
				if (_iType - 2 >= 0) {
						if (_iType == 100) {
								_tk2dSprite.spriteId = _tk2dSpriteCollection.GetSpriteIdByName("SprGameObjectEscapeGenerator2");
				}else{
				_tk2dSprite.spriteId = _tk2dSpriteCollection.GetSpriteIdByName(_confGame._sWorldBlockName + _confGame._sSeparator + (_iType - 2));
				}
				} else {
						// Forcing to 0 also feeds the scale check below, so codes below 2 count as
						// the start value whenever _iStartValue is 0.
						_iType = 0;
						_tk2dSprite.spriteId = _tk2dSpriteCollection.GetSpriteIdByName(_confGame._sWorldBlockName + _confGame._sSeparator + 0);
				}

				_tk2dSprite.name = _iX + "_" + _iY;
				_tk2dSprite.relativeMatrix.SetTRS(_v3AllStaticObjectPosition[_iX, _iY], Quaternion.identity, Vector3.one);

				if (_confGame._iStartValue == _iType) {
						_tk2dSprite.localScale = _confGame._v3ScaleInv;
						_tk2dSprite.baseScale = _confGame._v3ScaleInv;
				} else {
						_iTotalEnabledGamePosition++;
				}

				_tk2dStaticBlocksBatcher.batchedSprites[_iPosition] = _tk2dSprite;

				_tk2dStaticBlocksBatcher.batchedSprites[_iPosition].position = _v3AllStaticObjectPosition[_iX, _iY];
		}



		//__________________________________
		//! create Static jewel                  
		private void createStaticJewelGameWorldObject(int _iX, int _iY, int _iType,int _iBonus, int _iPosition)
		{
				// Jewel sprite for one cell. Its scale follows the base world cell at the same
				// index, not the jewel type.
				tk2dBatchedSprite _tk2dSprite = new tk2dBatchedSprite();

				Vector3 _v3Position = _v3AllStaticObjectPosition[_iX, _iY];
				_tk2dSprite.spriteCollection = _tk2dSpriteCollection;

				// Types up to _iColors are used as they are. Larger types are replaced by a random
				// type from 0 to _iColors - 1, since the int Range excludes its maximum. The new
				// type is redrawn until it differs from the previously placed jewel, so two
				// neighbours in scan order never repeat.
				if (_iType <= _iColors) {                                   
						_tk2dSprite.spriteId = _tk2dSpriteCollection.GetSpriteIdByName(_confGame._sGameObjectName + _iType);
						_iLastJewelType = _iType;
				} else {
						_iType = UnityEngine.Random.Range(0, _iColors);
						while (_iType == _iLastJewelType)
								_iType = UnityEngine.Random.Range(0, _iColors);
						_iLastJewelType = _iType;
						_tk2dSprite.spriteId = _tk2dSpriteCollection.GetSpriteIdByName(_confGame._sGameObjectName + _iType);
				}
				// In downfall mode, a nonzero bonus code replaces whichever jewel sprite was
				// picked, while _iLastJewelType still records the replaced type.
				if (_iBonus != 0 && _bModeDownfall) {                                   
						_tk2dSprite.spriteId = _tk2dSpriteCollection.GetSpriteIdByName(_confGame._sGameObjectDownfall + 7);
				}

				_tk2dSprite.name = _iX + "_" + _iY;
				_tk2dSprite.relativeMatrix.SetTRS(_v3AllStaticObjectPosition[_iX, _iY], Quaternion.identity, Vector3.one);

				// Cells that hold _iStartValue in _iWorld get _v3ScaleInv, so jewels on those
				// cells match their base tile.
				if (_iWorld[_iPosition] == _confGame._iStartValue) {
						_tk2dSprite.localScale = _confGame._v3ScaleInv;
						_tk2dSprite.baseScale = _confGame._v3ScaleInv;
				} else {
						_iTotalEnabledGamePosition++;
				}

				_tk2dStaticJewelBatcher.batchedSprites[_iPosition] = _tk2dSprite;

				 _tk2dStaticJewelBatcher.batchedSprites[_iPosition].position = _v3AllStaticObjectPosition[_iX, _iY];
		}

		//__________________________________
		//! Builds the data dor static batch  
		private void buildStaticBactch()
		{
				// Places the base layer at depth _iDefNegIntVal and the shadow at _iStartValue,
				// and turns collider generation off for both before Build bakes the batched
				// sprites.
				_goGameWorldStatic.transform.position = new Vector3(_confGame._iStartValue, _confGame._iStartValue, _confGame._iDefNegIntVal);
				_goGameWorldStatic.transform.localScale = Vector3.one;
				_goGameWorldStatic.GetComponent<tk2dStaticSpriteBatcher>().SetFlag(tk2dStaticSpriteBatcher.Flags.GenerateCollider, false);
				_goGameWorldStatic.GetComponent<tk2dStaticSpriteBatcher>().Build();

				_goGameWorldStaticShadow.transform.position = new Vector3(_confGame._iStartValue, _confGame._iStartValue, _confGame._iStartValue);
				_goGameWorldStaticShadow.transform.localScale = Vector3.one;
				_goGameWorldStaticShadow.GetComponent<tk2dStaticSpriteBatcher>().SetFlag(tk2dStaticSpriteBatcher.Flags.GenerateCollider, false);
				_goGameWorldStaticShadow.GetComponent<tk2dStaticSpriteBatcher>().Build();
		}

		//__________________________________
		//! Builds the data dor static block batch  
		private void buildStaticBlockBactch()
		{
				// Builds whichever layer the blocks or escape builder stored last.
				_goGameWorldBlocksStatic.transform.position = new Vector3(_confGame._iStartValue, _confGame._iStartValue, _confGame._iDefNegIntVal);
				_goGameWorldBlocksStatic.transform.localScale = Vector3.one;
				_goGameWorldBlocksStatic.GetComponent<tk2dStaticSpriteBatcher>().SetFlag(tk2dStaticSpriteBatcher.Flags.GenerateCollider, false);
				_goGameWorldBlocksStatic.GetComponent<tk2dStaticSpriteBatcher>().Build();
		}

		//__________________________________
		//! Builds the data dor static Jewel batch
		private void buildStaticJewelBactch()
		{
				_goGameWorldJewelStatic.transform.position = new Vector3(_confGame._iStartValue, _confGame._iStartValue, _confGame._iDefNegIntVal);
				_goGameWorldJewelStatic.transform.localScale = Vector3.one;
				_goGameWorldJewelStatic.GetComponent<tk2dStaticSpriteBatcher>().SetFlag(tk2dStaticSpriteBatcher.Flags.GenerateCollider, false);
				_goGameWorldJewelStatic.GetComponent<tk2dStaticSpriteBatcher>().Build();
		}

		//__________________________________
		//! Gets the Gem activate position       
		public Vector3 getActivateVector(int _iX, int _iY)
		{
				// Returns the cell centre raised by a random 0.1 to 1.99 on y, both ends inclusive
				// for the float Range, at depth _fIndexZ. Each call gives a different height.
				return new Vector3(getPositionX(_iX), getPositionY(_iY) + UnityEngine.Random.Range(0.1f, 1.99f), _confGame._fIndexZ);
		}

		//____________________________
		//! get the position x
		public float getPositionX(int _iX)
		{
				// The grid is centred on the origin. When the column count divides evenly by
				// _iMultiplicator, the offset uses the whole count plus a part-tile correction.
				// Otherwise it uses the count minus _iDefIntVal. All divisions are integer
				// divisions. The result is scaled by _v3Scale.x, as getPositionY scales by
				// _v3Scale.y.
				if(_iTOTAL_COLS % _confGame._iMultiplicator == _confGame._iStartValue)
						return ((-(_iTOTAL_COLS/_confGame._iMultiplicator) + _iX)*_confGame._fTileWidth + _confGame._fTileWidth/_confGame._iMultiplicator) * _confGame._v3Scale.x;        
	
				// Example with assumed config values. With 8 columns, a multiplicator of 2 and a
				// start value of 0, the first branch gives (-4 + x)·w + w/2, so column 0 sits at
				// -3.5w and column 7 at 3.5w. With 7 columns and _iDefIntVal of 1, this branch
				// gives (-3 + x)·w, from -3w to 3w. Here w/2 is a float division.
				return (-((_iTOTAL_COLS- _confGame._iDefIntVal) /_confGame._iMultiplicator) + _iX) * _confGame._fTileWidth * _confGame._v3Scale.x;                
		}
		/// <summary>
		/// Same formula with a fractional index, so positions between columns are possible; the
		/// column-count term is still an integer division.
		/// </summary>
		private float getPositionX(float _iX, int oi)
		{
				if(_iTOTAL_COLS % _confGame._iMultiplicator == _confGame._iStartValue)
						return ((-(_iTOTAL_COLS/_confGame._iMultiplicator) + _iX)*_confGame._fTileWidth + _confGame._fTileWidth/_confGame._iMultiplicator) *  _confGame._v3Scale.x;             

				return (-((_iTOTAL_COLS- _confGame._iDefIntVal) /_confGame._iMultiplicator) + _iX) * _confGame._fTileWidth * _confGame._v3Scale.x;    
		}
		//____________________________
		//! get the position y                 
		public float getPositionY(int _iY)
		{
				// Mirrors getPositionX over rows, tile height and _v3Scale.y. With 4 rows, a
				// multiplicator of 2 and a start value of 0, row 0 lands at -1.5h and row 3 at
				// 1.5h.
				if(_iTOTAL_ROWS % _confGame._iMultiplicator == _confGame._iStartValue)
						return ((-(_iTOTAL_ROWS/_confGame._iMultiplicator) + _iY)*_confGame._fTileHeight + _confGame._fTileHeight/_confGame._iMultiplicator) * _confGame._v3Scale.y;      

				// The minus applies before the division here, which gives the same result because
				// C# integer division truncates toward zero: -(6)/2 and -(6/2) are both -3.
				return (-(_iTOTAL_ROWS-_confGame._iDefIntVal)/_confGame._iMultiplicator + _iY) * _confGame._fTileHeight * _confGame._v3Scale.y;               
		}
		/// <summary>
		/// Public float-index form of getPositionY, for positions between rows.
		/// </summary>
		public float getPositionY(float _iY, int oi)
		{
				if(_iTOTAL_ROWS % _confGame._iMultiplicator == _confGame._iStartValue)
						return ((-(_iTOTAL_ROWS/_confGame._iMultiplicator) + _iY)*_confGame._fTileHeight + _confGame._fTileHeight/_confGame._iMultiplicator) * _confGame._v3Scale.y;      

				return (-(_iTOTAL_ROWS-_confGame._iDefIntVal)/_confGame._iMultiplicator + _iY) * _confGame._fTileHeight * _confGame._v3Scale.y;               
		}
}
