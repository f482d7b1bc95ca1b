/*
 * Searches the board for a move the player can make and records the jewels that show it as a hint.
 * isPossibleMove scans every cell in column-major order. It tries, in this order, three-in-a-row
 * shapes along rows and columns, then two adjacent bomb jewels, then a single spectrum jewel, and
 * the first hit wins. Each hit clears _alHintSequence and refills it with the matching jewels, so
 * the list holds only the latest hit. init must run before any search because it caches the game
 * and both config objects.
 */
using UnityEngine;
using System.Collections;

public class HintController : MonoBehaviour 
{
    private Jewel _jHint1;
    private Jewel _jHint2;
    private Jewel _jHint3;
    
    private Game _game;
    private GameConfig _confGame;
    private LevelConfig _confLevel;
    /// <summary>
    /// Holds three jewels for a line shape, two for a bomb pair, one for a spectrum jewel, or none
    /// when no move exists.
    /// </summary>
    private ArrayList _alHintSequence = new ArrayList();
    
    public void init(Game game)
    {
        _game = game;
        
        _confGame  = _game.getGameProp();
        _confLevel = _game.getLevelProp();
        
        reset();
    }
    
    private void reset()
    {
        _alHintSequence.Clear();
    }
    
    /// <summary>
    /// Returns the internal list itself, not a copy, so a later search clears or refills what the
    /// caller holds; an empty list means no move.
    /// </summary>
    public ArrayList getHintConmbination()
    {
        if(isPossibleMove())
        {
            return _alHintSequence;
        }
        else
        {
            reset();
            return _alHintSequence;
        }
    }
    
    public bool isPossibleMove()
    {
        // Scan order decides which hint is shown when several exist: the lowest column first, then
        // the lowest row within it.
        for(int _iAx = _confGame._iStartValue; _iAx < _confLevel._iTOTAL_COLS; _iAx++)
        {
            for(int _iAy = _confGame._iStartValue; _iAy < _confLevel._iTOTAL_ROWS; _iAy++)
            {
                if(checkAllRowCombinations(_iAx,_iAy))
                {
                    return true;
                }

                if(checkAllColCombinations(_iAx,_iAy))
                {
                    return true;
                }
            }
        }
        
        // Bomb pairs and spectrum jewels are tried only after no line shape was found anywhere on
        // the board.
        if(isPossibleBombCombination())
        {
            return true;
        }
        
        if(isPoosibleSpectrumMove())
        {
            return true;
        }
        
        // Clears a hit left from an earlier search so that a failed search leaves the list empty.
        reset();
        return false;
    }
    
    /// <summary>
    /// Tests eight shapes that end in a horizontal three, with the anchor jewel at (x, y). Each
    /// shape is a call to isPossibleHintGamePosition on one cell plus a same-type test on three
    /// cells, and it counts only when both pass. For example, the first shape needs matching jewels
    /// at x, x+2 and x+3, with the check on x+1, the one-cell gap between them.
    /// </summary>
    private bool checkAllRowCombinations(int _iIdx, int _iIdy)
    {
        
        if(_game.isPossibleHintGamePosition(_iIdx+1,_iIdy))
        {
            if(checkTestedJewels(_iIdx,_iIdy,_iIdx+2, _iIdy, _iIdx+3, _iIdy))
            {
                return true;
            }
        }
        
        if(_game.isPossibleHintGamePosition(_iIdx + 2,_iIdy))
        {
            if(checkTestedJewels(_iIdx, _iIdy, _iIdx + 1, _iIdy, _iIdx + 3, _iIdy ))
            {
                return true;
            }
        }
        
        // Shapes three and four: the anchor sits one row off a pair at x+1 and x+2, above or below
        // it (y−1 or y+1). The checked cell is the one in the pair's row just before the pair.
        if(_game.isPossibleHintGamePosition(_iIdx,_iIdy -1))
        {
            if(checkTestedJewels(_iIdx, _iIdy, _iIdx + 1, _iIdy -1, _iIdx + 2, _iIdy - 1))
            {
                return true;
            }
        }

        if(_game.isPossibleHintGamePosition(_iIdx,_iIdy +1))
        {
            if( checkTestedJewels( _iIdx, _iIdy, _iIdx + 1, _iIdy + 1, _iIdx + 2, _iIdy + 1 ) )
            {
                return true;
            }
        }

        // Shapes five and six: a pair at x and x+1 with the third jewel one row off at x+2,
        // checked on (x+2, y), the cell that would complete the row.
        if(_game.isPossibleHintGamePosition(_iIdx + 2,_iIdy))
        {
            if( checkTestedJewels( _iIdx, _iIdy, _iIdx + 1, _iIdy, _iIdx + 2, _iIdy - 1) )
            {
                return true;
            }
        }

        if(_game.isPossibleHintGamePosition(_iIdx + 2,_iIdy))
        {
            if( checkTestedJewels( _iIdx, _iIdy, _iIdx + 1, _iIdy, _iIdx + 2, _iIdy + 1) )
            {
                return true;
            }
        }

        // Shapes seven and eight: the anchor and x+2 sit in row y with the middle jewel one row
        // off at x+1, checked on the gap (x+1, y).
        if(_game.isPossibleHintGamePosition(_iIdx + 1,_iIdy))
        {
            if( checkTestedJewels( _iIdx, _iIdy, _iIdx + 1, _iIdy + 1, _iIdx + 2, _iIdy) )
            {
                return true;
            }
        }
        
        if(_game.isPossibleHintGamePosition(_iIdx + 1,_iIdy))
        {
            if( checkTestedJewels( _iIdx, _iIdy, _iIdx + 1, _iIdy - 1, _iIdx + 2, _iIdy) )
            {
                return true;
            }
        }        
        
        return false;
    }
    
    /// <summary>
    /// Vertical counterpart with eight shapes anchored at (x, y). The first two are the one-gap
    /// column shapes (x, y), (x, y+2), (x, y+3) and (x, y), (x, y+1), (x, y+3), each checked on its
    /// gap. The other six pair the anchor with cells in rows y−1 and y−2, in its own column or a
    /// neighbouring one.
    /// </summary>
    private bool checkAllColCombinations(int _iIdx, int _iIdy)
    {
        if(_game.isPossibleHintGamePosition(_iIdx, _iIdy + 1))
        {
            if(checkTestedJewels( _iIdx, _iIdy, _iIdx, _iIdy + 2, _iIdx, _iIdy + 3) )
            {
                return true;
            }
        }
        
        if(_game.isPossibleHintGamePosition(_iIdx, _iIdy + 2))
        {
            if( checkTestedJewels( _iIdx, _iIdy, _iIdx, _iIdy + 1, _iIdx, _iIdy + 3) )
            {
                return true;
            }
        }
        
        if(_game.isPossibleHintGamePosition(_iIdx - 1, _iIdy ))
        {
            if( checkTestedJewels( _iIdx, _iIdy, _iIdx - 1, _iIdy - 1, _iIdx - 1, _iIdy - 2) )
            {
                return true;
            }
        }
        
        if(_game.isPossibleHintGamePosition(_iIdx + 1, _iIdy ))
        {
            if( checkTestedJewels( _iIdx, _iIdy, _iIdx + 1, _iIdy - 1, _iIdx + 1, _iIdy - 2) )
            {
                return true;
            }
        }
        
        if(_game.isPossibleHintGamePosition(_iIdx, _iIdy - 2 ))
        {
            if( checkTestedJewels( _iIdx, _iIdy, _iIdx, _iIdy - 1, _iIdx + 1, _iIdy - 2) )
            {
                return true;
            }
        }
        
        if(_game.isPossibleHintGamePosition(_iIdx, _iIdy - 2))
        {
            if( checkTestedJewels( _iIdx, _iIdy, _iIdx, _iIdy - 1, _iIdx - 1, _iIdy - 2) )
            {
                return true;
            }
        }

        if(_game.isPossibleHintGamePosition(_iIdx, _iIdy - 1))
        {
            if( checkTestedJewels( _iIdx, _iIdy, _iIdx - 1, _iIdy - 1, _iIdx, _iIdy - 2) )
            {
                return true;
            }
        }

        if(_game.isPossibleHintGamePosition(_iIdx, _iIdy - 1))
        {
            if( checkTestedJewels( _iIdx, _iIdy, _iIdx + 1, _iIdy - 1, _iIdx, _iIdy - 2) )
            {
                return true;
            }
        }
        
        return false;
    }
    
    /// <summary>
    /// If any of the three cells fails the x check, the y check or isPossibleToDestroy, the method
    /// returns before getAllJewels is indexed, so a rejected cell is never looked up. On a type
    /// match it replaces the hint list with the three jewels in argument order.
    /// </summary>
    private bool checkTestedJewels(int _iX_1, int _iY_1, int _iX_2, int _iY_2, int _iX_3, int _iY_3)
    {
        if(!_game.isPossiblePosX(_iX_1)) return false;
        if(!_game.isPossiblePosX(_iX_2)) return false;
        if(!_game.isPossiblePosX(_iX_3)) return false;
        
        if(!_game.isPossiblePosY(_iY_1)) return false;
        if(!_game.isPossiblePosY(_iY_2)) return false;
        if(!_game.isPossiblePosY(_iY_3)) return false;
        
        if(!_game.isPossibleToDestroy(_iX_1,_iY_1,false)) return false;
        if(!_game.isPossibleToDestroy(_iX_2,_iY_2,false)) return false;
        if(!_game.isPossibleToDestroy(_iX_3,_iY_3,false)) return false;
        
        if( _game.getAllJewels()[_iX_1,_iY_1]._iType == _game.getAllJewels()[_iX_2,_iY_2]._iType &&
            _game.getAllJewels()[_iX_2,_iY_2]._iType == _game.getAllJewels()[_iX_3,_iY_3]._iType )
        {

            reset();
            _alHintSequence.Add(_game.getAllJewels()[_iX_1,_iY_1]);
            _alHintSequence.Add(_game.getAllJewels()[_iX_2,_iY_2]);
            _alHintSequence.Add(_game.getAllJewels()[_iX_3,_iY_3]);
            
            return true;
        }        
        
        return false;
    }
    
    /// <summary>
    /// Same column-major scan as the line search, testing each cell against its four orthogonal
    /// neighbours.
    /// </summary>
    private bool isPossibleBombCombination()
    {
        for(int _iAx = _confGame._iStartValue; _iAx < _confLevel._iTOTAL_COLS; _iAx++)
        {
            for(int _iAy = _confGame._iStartValue; _iAy < _confLevel._iTOTAL_ROWS; _iAy++)
            {
                if(checkAllBombCombination(_iAx,_iAy))
                {
                    return true;
                }                
            }
        }
        
        return false;
    }
    
    /// <summary>
    /// Both directions are tried, so an adjacent pair can be reached from either end, and the cell
    /// that comes first in the scan reports it.
    /// </summary>
    private bool checkAllBombCombination(int _iX, int _iY)
    {        
        if(checkTestedJewelsBomb(_iX, _iY, _iX + 1, _iY))
        {
            return true;
        }

        if(checkTestedJewelsBomb(_iX, _iY, _iX - 1, _iY))
        {
            return true;
        }
        
        if(checkTestedJewelsBomb(_iX, _iY, _iX, _iY + 1))
        {
            return true;
        }
        
        if(checkTestedJewelsBomb(_iX, _iY, _iX, _iY - 1))
        {
            return true;
        }
        
        return false;
    }
    
    private bool checkTestedJewelsBomb(int _iX_1, int _iY_1, int _iX_2, int _iY_2)
    {
        if(!_game.isPossiblePosX(_iX_1)) return false;
        if(!_game.isPossiblePosX(_iX_2)) return false;
        
        if(!_game.isPossiblePosY(_iY_1)) return false;
        if(!_game.isPossiblePosY(_iY_2)) return false;
        
        if(!_game.isPossibleToDestroy(_iX_1,_iY_1,false)) return false;
        if(!_game.isPossibleToDestroy(_iX_2,_iY_2,false)) return false;
        
        // Both jewels must carry a bonus that isJewelBomb accepts; their _iType values do not have
        // to match.
        if( isJewelBomb(_game.getAllJewels()[_iX_1,_iY_1]._iBonus) &&
           isJewelBomb(_game.getAllJewels()[_iX_2,_iY_2]._iBonus))
        {

            reset();
            _alHintSequence.Add(_game.getAllJewels()[_iX_1,_iY_1]);
            _alHintSequence.Add(_game.getAllJewels()[_iX_2,_iY_2]);
            
            return true;
        }        
        
        return false;
    }
    
    private bool isPoosibleSpectrumMove()
    {
        for(int _iAx = _confGame._iStartValue; _iAx < _confLevel._iTOTAL_COLS; _iAx++)
        {
            for(int _iAy = _confGame._iStartValue; _iAy < _confLevel._iTOTAL_ROWS; _iAy++)
            {
                if(checkTestedJewelSpectrum(_iAx,_iAy))
                {
                    return true;
                }                
            }
        }
        
        return false;
    }
    
    private bool checkTestedJewelSpectrum(int _iX, int _iY)
    {
        if(!_game.isPossiblePosX(_iX)) return false;
        if(!_game.isPossiblePosY(_iY)) return false;
        // Passes true to isPossibleToDestroy, where the line and bomb checks pass false.
        if(!_game.isPossibleToDestroy(_iX,_iY,true)) return false;
       
        if(isJewelSpectrum(_game.getAllJewels()[_iX,_iY]._iBonus))
        {
            reset();
            _alHintSequence.Add(_game.getAllJewels()[_iX,_iY]);
            
            return true;
        }        
        
        return false;
    }
    
    /// <summary>
    /// Accepts exactly the bonus values 10, 20 and 40. Since 40 is also the spectrum value, a
    /// bonus-40 jewel next to another accepted bomb, with both passing the destroy check, is
    /// reported as a bomb pair before the spectrum search runs.
    /// </summary>
    private bool isJewelBomb(int _iBonus)
    {
        if(_iBonus == 10)
        {
            return true;
        }
        
        if(_iBonus == 20)
        {
            return true;
        }
        
        if(_iBonus == 40)
        {
            return true;
        }
        
        return false;
    }
    
    private bool isJewelSpectrum(int _iBonus)
    {
        if(_iBonus == 40)
        {
            return true;
        }
        
        return false;
    }
}
