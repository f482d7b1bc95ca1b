/*
 * Keeps one pooled fireball per board cell and passes their results back to the Game. init must
 * run first: it sizes both grids from the level's column and row counts and instantiates every
 * fireball, handing each one this controller. The Play methods launch a cell's fireball only when
 * it is not already alive. The prepare methods either queue the cell for destruction or run a
 * happy-moment bonus with explosion and score. A running total, changed through
 * updateFireballsCount, tells whether fireballs are still in progress.
 */
using UnityEngine;

public class FireballController : MonoBehaviour
{    
    public GameObject _goPrefFireball;
    /// <summary>
    /// Indexed [column, row], parallel to _scrFireballs, which holds the Fireball component of the
    /// same object.
    /// </summary>
    public GameObject[,] _goPrefFireballs;
    
    private Game _gameController;
    private Fireball[,] _scrFireballs;
    private int _iTotalPlayingFireball = 0;
    
    void Start () 
    {
    }    
    
    void Update () 
    {
    }
    
    public void init(Game _game)
    {
        _gameController  = _game;
                
        if(_gameController.getLevelProp() == null)
        {
            Debug.Log("_gameController.getLevelProp() is null");   
        }
        
        _goPrefFireballs = new GameObject[_gameController.getLevelProp()._iTOTAL_COLS, _gameController.getLevelProp()._iTOTAL_ROWS];
        _scrFireballs = new Fireball[_gameController.getLevelProp()._iTOTAL_COLS, _gameController.getLevelProp()._iTOTAL_ROWS];
        
        createFireballs();         
    }
    
    private void createFireballs()
    {   
        // Names are numbered upward from the config's default value, one per cell, in column-major
        // order: every row of the first column before the next column.
        int _iNameInt = _gameController.getGameProp()._iDefIntVal;
        
        for(int _iAx = _gameController.getGameProp()._iStartValue; _iAx < _gameController.getLevelProp()._iTOTAL_COLS; _iAx++)
        {
            for(int _iAy = _gameController.getGameProp()._iStartValue; _iAy < _gameController.getLevelProp()._iTOTAL_ROWS; _iAy++)
            {
                _goPrefFireballs[_iAx, _iAy] = (GameObject)Instantiate(_goPrefFireball, Vector3.zero, transform.rotation);
                _goPrefFireballs[_iAx, _iAy].transform.parent = transform;
                _goPrefFireballs[_iAx, _iAy].name = "fireball" + _iNameInt;
                _scrFireballs[_iAx, _iAy] = _goPrefFireballs[_iAx, _iAy].GetComponent<Fireball>();
                _scrFireballs[_iAx, _iAy].init(this);
                _iNameInt++;
            }
        }
    }
    
    public void PlayFireball(int _iX, int _iY, int _iBonus, Vector3 _v3Start, Vector3 _v3End)
    {
        // A request for a cell whose fireball is still alive is ignored, so at most one fireball
        // per cell runs at a time.
        if(!_scrFireballs[_iX,_iY].isAlive())
        {
            _scrFireballs[_iX,_iY].Play(_iX,_iY,_iBonus,_v3Start,_v3End,false);
        }
    }
    
    public void PlayFireBallHappyMoment(int _iX, int _iY, int _iBonus, Vector3 _v3Start, Vector3 _v3End)
    {
        if(!_scrFireballs[_iX,_iY].isAlive())
        {
            // Same as PlayFireball except that the last Play flag is true.
            _scrFireballs[_iX,_iY].Play(_iX,_iY,_iBonus,_v3Start,_v3End,true);
        }
    }
    
    public void prepareToDestroy(int _iX, int _iY, int _iBonus)
    {
        // A zero bonus skips the bomb setup, but the jewel is queued for destruction either way.
        if(_iBonus != 0)
        {
            _gameController.getAllJewels()[_iX,_iY].setBombByBonus(_iBonus,false);
        }
        
        _gameController.addJewelToDestroy(_iX, _iY);
    }
    
    public void prepareToHappyMoment(int _iX, int _iY, int _iBonus)
    {
        // Unlike prepareToDestroy, nothing is queued for destruction here, and a zero bonus makes
        // the call do nothing.
        if(_iBonus != 0)
        {
            _gameController.getAllJewels()[_iX,_iY].setBombByBonus(_iBonus,true);
            
            // The last argument picks the explosion's score clip from the column parity: column 4
            // gives true, column 3 gives false.
            _gameController.getAllExplosions()[_iX,_iY].playExplosion(JewelExplosion.ExplosionType.downfall,
                                                                      _gameController.getAllJewels()[_iX,_iY]._iType,                                                                         
                                                                      true,
                                                                      _gameController.getScoreSystem()._iScoreHappyMmnt,
                                                                      _iX % 2 == 0);
            
            _gameController.getSceneController().incScore(_gameController.getScoreSystem()._iScoreHappyMmnt);
        }
    }
    
    public void updateFireballsCount(int _iValue)
    {
        _iTotalPlayingFireball += _iValue;
    }
    
    public bool isFireballsInProgress()
    {
        // Any nonzero total counts as in progress, including a negative one.
        return _iTotalPlayingFireball == 0 ? false : true;
    }
}
