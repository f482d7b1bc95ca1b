/*
 * Plays one cell's explosion: sprite frames, particle systems, an optional animation clip and a
 * floating score, then hides itself. init caches the components and deactivates the object.
 * playExplosion activates it, raises the game's running-explosion count and starts the effects,
 * and each Update then shows one sprite frame while fading the sprite and score alpha. When the
 * frames run out, resetExplosion lowers the count and flags deactivation, and updateDeactiveSeq
 * waits for the classic particles, stars and clip to stop before calling Deactive.
 */
using UnityEngine;

[System.Serializable] 
public class ParticlesColor
{
    public Color _defaultColor;
    public Color[] _particleColor;

    /// <summary>
    /// Falls back to the default colour for types past the array end: with five colours, type 4
    /// gets _particleColor[4] and type 5 gets _defaultColor.
    /// </summary>
    public Color getParticlesColor(int _iType)
    {
        if(_iType > (_particleColor.Length-1))
        {
            return _defaultColor;
        }
        
        return _particleColor[_iType];
    }
}

public class JewelExplosion : MonoBehaviour 
{    
    /// <summary>
    /// playExplosion handles downfall, cross, around, cross_classic and cross_cross specially; the
    /// other types take the plain path that disables the clip.
    /// </summary>
    public enum ExplosionType 
    {
        classic,   
        cross,      
        around,  

        spectrum, 
        escaper,  

        downfall, 

        cross_classic,
        cross_cross
    }; 
    
    public AnimExplInfo _animations;
    public ParticlesColor _colors;
    
    public GameObject _goExplosion;
    public GameObject _goShockWave;
    public GameObject _goStars;
    public GameObject _goExplosionPS;
    public GameObject _goExplosionClassic;
    public GameObject _goScore;

    public bool _bIsInited;
    /// <summary>
    /// True while the frame sequence plays; a second playExplosion on an enabled instance is
    /// ignored.
    /// </summary>
    public bool _bEnable;
    public int _iActualFrame;

    public GameObject _GameObject;
    
    private tk2dSprite _sprExplosion;
    private MeshRenderer _renderer;
    private EasyFontTextMesh _fntScore;
    private ParticleSystem _psShockWave;
    private ParticleSystem _psExplosion;
    private ParticleSystem _psStars;
    private ParticleSystem _psExplosionClassic;
    private Animation _animation;
    private Animation _animationScore;
    
    private Game _scrGame;
    private GameConfig _confGame;
   
    private Color _cNewColor;
    private Color _cOldColor;
    private Color _cNewScoreColor;
    
    /// <summary>
    /// Set once the sequence ends. While it is set, updateAnimation stops and updateDeactiveSeq
    /// polls until the lingering effects have stopped.
    /// </summary>
    private bool _bDeactivateWasCalled;
    
    private float _fAlpha;
    private float _fDiff;    

    private bool _bRepaint
    {
        get;
        set;
    }

    void Start ()
    {
    }
    
    // Update is called once per frame
    void Update () 
    {
        // Runs before the _bEnable check because deactivation becomes pending only after
        // resetExplosion has cleared _bEnable.
        updateDeactiveSeq();
        
        if(!_bEnable) return;

        updateAnimation();
    }
    
    public void updateDeactiveSeq()
    {
        if(_bDeactivateWasCalled)
        {
            if(_psExplosionClassic.isPlaying)
            {
                return;
            }
            
            if(_psStars.isPlaying)
            {
                return;
            }

            if(_animation.isPlaying)
            {
                return;
            }
            
            _bDeactivateWasCalled = false;
            // Once the object is inactive, Unity sends it no more Update calls until playExplosion
            // activates it again.
            Deactive();       
        }
    }
    
    public void init(Game _game, GameConfig _configGame)
    {
        _scrGame         = _game;
        _confGame        = _configGame;
        
        // _fAlpha and _fDiff drive the fade in updateAnimation, and resetExplosion returns _fDiff
        // to the start value.
        _fAlpha          = _confGame._iDefIntVal;
        _fDiff           = _confGame._iStartValue;
        _iActualFrame    = _confGame._iStartValue;
        
        _animation   = GetComponent<Animation>();
        _animationScore = _goScore.GetComponent<Animation>();
        _fntScore   = _goScore.GetComponent<EasyFontTextMesh>();
        
        _sprExplosion    = _goExplosion.GetComponent<tk2dSprite>();            
        _renderer        = _goExplosion.GetComponent<MeshRenderer>();
        
        _psShockWave     = _goShockWave.GetComponent<ParticleSystem>();
        _psExplosion     = _goExplosionPS.GetComponent<ParticleSystem>();
        _psStars         = _goStars.GetComponent<ParticleSystem>();
        _psExplosionClassic = _goExplosionClassic.GetComponent<ParticleSystem>();
        
        // Keeps the sprite's original colour so that resetExplosion can restore it after the fade.
        _cOldColor       = _cNewColor = _sprExplosion.color;
        
        _renderer.enabled = false;
        _bIsInited = true;
        _GameObject = this.transform.gameObject;
        
        Deactive();
    }
    
    public void playExplosion(ExplosionType _eType, 
                              int _iType, 
                              bool _bPlayScore = true,  
                              int _iScore = 80,
                              bool _bDown = false)
    {
        if(!_bIsInited) return;
        
        if(_bEnable)
        {
            return;
        }
        
 
        _bDeactivateWasCalled = false;
        
        Active();
        
        // Paired with the decrement in resetExplosion, so the game's total counts explosions that
        // have started but not yet finished their frames.
        _scrGame._iTotalRunningExplosion ++;        
        
        _iActualFrame = _confGame._iStartValue;
        _bEnable = true;
                
        // A downfall explosion keeps the sprite hidden and skips the coloured particles, while
        // stars and shock wave still play.
        if(_eType != ExplosionType.downfall)
        {
            _renderer.enabled = true;
            _psExplosion.startColor = _colors.getParticlesColor(_iType);
            _psExplosion.Play();
        }
        
        _psStars.Play();
        _psShockWave.Play();
        
        // The score appears only when requested and positive, so a score of 0 shows no number.
        if(_bPlayScore && _iScore > 0)
        {
            playScore(_iType, _iScore, _bDown);    
        }
        
        if(_eType == ExplosionType.cross)
        {
            playAnimationClip(_animations._ExplosionCross);
        }
        else if(_eType == ExplosionType.around)
        {
            _psExplosionClassic.Play();
        }
        else if(_eType == ExplosionType.cross_classic)
        {
            playAnimationClip(_animations._ExplosionCross);
            _psExplosionClassic.Play();
        }
        else if(_eType == ExplosionType.cross_cross)
        {
            playAnimationClip(_animations._ExplosionCross2x);
        }
        else
        {
            // classic, spectrum, escaper and downfall disable the Animation component instead of
            // playing a clip.
            clearAnimationClip();
        }
    }
    
    public void resetExplosion()
    {
        _scrGame._iTotalRunningExplosion --;
        
        _iActualFrame = _confGame._iStartValue;
        _fDiff = _confGame._iStartValue;
        _bEnable = false;
        _renderer.enabled = false;

        _bDeactivateWasCalled = false;

        _sprExplosion.color = _cNewColor = _cOldColor;
        
        _bDeactivateWasCalled = true;
    }
    
    private void updateAnimation()
    {
        if(_bDeactivateWasCalled)
        {
            return;
        }
        
        // Frames are read at index _iActualFrame, which steps by the config's default value; past
        // the end the explosion resets instead of drawing.
        if(_iActualFrame >= _confGame._iGameObjExplosionSequence.Length)
        {
            resetExplosion();
            return;
        }
        
        setSprite(_confGame._iGameObjExplosionSequence[_iActualFrame]);
        
        // With S as the start value and D as the default value, _fDiff after the k-th call is S +
        // 0.0325·k, so MoveTowards gets the step D − S − 0.0325·k. When D exceeds S, this gives
        // alpha D − 0.0325·k, a fade of 0.0325 per frame for both sprite and score.
        _fDiff += 0.0325f;
        _cNewColor.a = Mathf.MoveTowards(_confGame._iStartValue, _confGame._iDefIntVal, _fAlpha - _fDiff);
        _cNewScoreColor.a = Mathf.MoveTowards(_confGame._iStartValue, _confGame._iDefIntVal, _fAlpha - _fDiff);
        
        _sprExplosion.color = _cNewColor;
        _fntScore.FontColorTop = _cNewScoreColor;
        _fntScore.FontColorBottom = _cNewScoreColor;
        _fntScore.SetColor(_cNewScoreColor);
        
        _iActualFrame += _confGame._iDefIntVal;
    }
    
    private void setSprite(int _iIdx)
    {
        _sprExplosion.SetSprite(_confGame._sGameObjectExplosion + _iIdx);
    }
    
    public void Active()
    {
        _GameObject.SetActive(true);
    }
    
    public void Deactive()
    {
        clearAnimationClip();
        
        _GameObject.SetActive(false);
    }
    
    public void playScore(int _iType, int _iValue, bool _bDown)
    {
        // updateAnimation later changes only the alpha, so the score keeps this type colour while
        // it fades.
        _cNewScoreColor = _colors.getParticlesColor(_iType);
        _fntScore.FontColorTop = _cNewScoreColor;
        _fntScore.FontColorBottom = _cNewScoreColor;
        _fntScore.SetColor(_cNewScoreColor);
        
        _fntScore.Text = string.Empty + _iValue;
        
        _animationScore.Stop();
        
        // FireballController passes true here for even columns.
        if(_bDown)
        {
            _animationScore.Play("explosionScore2");
        }
        else
        {
            _animationScore.Play("explosionScore");
        }
    }
    
    private void playAnimationClip(AnimationClip _clip)
    {
        // The component has to be enabled again because clearAnimationClip and Deactive leave it
        // disabled.
        _animation.enabled = true;
        _animation.clip = _clip;
        _animation.Play();
    }
    
    private void clearAnimationClip()
    {
        _animation.enabled = false;
    }
}
