/*
 * Runs one menu button: init, called once from Start, finds the outline renderer and icon sprite,
 * adds a quiet AudioSource and sets the sound-toggle icon. Callers report presses and releases
 * through playAnimation, which toggles the outline and plays a clip and a sound. The GameObject's
 * name picks the special cases: "1.BtnPlay" pulses in Update instead of playing press clips, and
 * "3.BtnSounds" shows the saved "music" preference, where 0 means sound is on.
 */
using UnityEngine;

public class ButtonController : MonoBehaviour
{
    public const int BTN_PRESSED = 0x0;
    public const int BTN_RELEASED = 0x1;

    /// <summary>
    /// Set first thing in init; Update skips all work until it is true.
    /// </summary>
    bool _bInited = false;

    bool _bIsSelected;
    bool _bEnableMusic;

    //GameObject
    public GameObject _goForeground;
    public GameObject _goOutline;

    //tk2dSprite
    tk2dSprite _sprOutline;
    tk2dSprite _sprIcon;

    //MeshRenderer
    MeshRenderer _redererOutline;

    //BoxCollider
    BoxCollider _colliderBtn;

    //Animation
    Animation _animation;

    //Audio
    AudioSource _audioSource;

    // Use this for initialization
    void Start() {
        if(!_bInited)
            init();
    }

    // Update is called once per frame
    void Update() {
        if(!_bInited)
            return;

        updateBtnPlayAnim();
    }

    void updateBtnPlayAnim() {
        // A play button scaled to zero counts as hidden; otherwise the pulse restarts whenever no
        // clip is playing, so it keeps looping.
        if(name.Equals("1.BtnPlay")) {
            if(this.transform.localScale == Vector3.zero)
                return;

            if(!_animation.isPlaying && !_animation.IsPlaying("menuBtnPulse"))
                _animation.Play("menuBtnPulse");
        }
    }

    void init() {
        _bInited = true;

        if(_goOutline != null) {
            _redererOutline = _goOutline.GetComponentInChildren<MeshRenderer>();
        }

        if(_goForeground != null) {
            _sprIcon = _goForeground.GetComponentInChildren<tk2dSprite>();
        }

        gameObject.AddComponent<AudioSource>();
        _audioSource = GetComponent<AudioSource>();
        _audioSource.volume = 0.25f;
        _audioSource.playOnAwake = false;

        _animation = GetComponent<Animation>();

        initMusicButton();
    }

    void initMusicButton()
    {
        // This button needs _goForeground assigned, since _sprIcon is used here without a check.
        if(name.Equals("3.BtnSounds")) {
            if(PlayerPrefs.GetInt("music") == 0){
                _sprIcon.SetSprite("bigbut_items/2");
            } else {
                _sprIcon.SetSprite("bigbut_items/3");
            }
        }
    }

    public void showButton()
    {
    }

    public void hideButton()
    {
    }

    /// <summary>
    /// The sound flag is reread on every call, so a toggle applies from the next press; a release
    /// plays its clip and sound only after a press has set _bIsSelected.
    /// </summary>
    public void playAnimation(bool _bPress = true, AudioClip _clip = null) {
        if(PlayerPrefs.GetInt("music") == 0){
            _bEnableMusic = true;
        } else {
            _bEnableMusic = false;
        }

        if(_bPress) {
            if(_goOutline != null) {
                _redererOutline.enabled = true;
            }

            if(!name.Equals("1.BtnPlay")){
                transform.GetComponent<Animation>().Play("menuBtnPress");
            }

            _bIsSelected = true;
            playButtonSoud(_clip);

        } else {
            if(_goOutline != null) {
                _redererOutline.enabled = false;
            }

            if (_bIsSelected) {
                _bIsSelected = false;

                if(!name.Equals("1.BtnPlay")){
                    transform.GetComponent<Animation>().Play("menuBtnRelease");
                }

                playButtonSoud(_clip);
            }
        }
    }

    public void changeIcon(bool _bPress = true) {
        if(_sprIcon == null)
            return;

        if(_bPress) {
            _sprIcon.SetSprite("bigbut_items/3");
        } else {
            _sprIcon.SetSprite("bigbut_items/2");
        }
    }

    public void stopAnimation(int _iType) {

    }

    void pulse() {
    }

    public void reload() {
        // For the sounds button, true here means music != 0 and picks "/3", as initMusicButton
        // does; other buttons keep the flag from their last playAnimation.
        if(name.Equals("3.BtnSounds")) {
            _bEnableMusic = (PlayerPrefs.GetInt("music") != 0);
        }

        changeIcon(_bEnableMusic);
    }

    public void playButtonSoud(AudioClip _clip) {
        if(!_bEnableMusic)
            return;

        _audioSource.clip = _clip;
        _audioSource.Play();
    }

    public bool isAnimated() {
        return _animation.isPlaying;
    }
}
