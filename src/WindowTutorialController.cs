/*
 * Drives the window that shows the rules for the level's mode. init caches its parts, disables the
 * collider and deactivates the object. Show activates it, sets the title and the rules text for
 * the first mode flag that is true, and plays "windowShow". Hide plays "windowHide", and Update
 * deactivates the object once that clip stops.
 */
using UnityEngine;

public class WindowTutorialController : MonoBehaviour
{
    public GameObject _goRulesTitle;
    public GameObject _goRulesTxt;
    public AnimationClip _show;
    public AnimationClip _hide;

    private Animation _animation;
    private BoxCollider _collider;
    private EasyFontTextMesh _fntRulesTitle;
    private EasyFontTextMesh _fntRulesTxt;
    private SceneMenuController _sceneController;
    public bool _bHided;

    private void Start()
    {
    }

    private void Update()
    {
        // Waits for the hide clip to end, so the window is not switched off in the middle of the
        // animation.
        if (_bHided && !_animation.isPlaying)
        {
            Deactivate();
        }
    }

    public void init(SceneMenuController _controller)
    {
        _sceneController = _controller;
        _collider = GetComponent<BoxCollider>();
        _animation = GetComponent<Animation>();
        // The window starts hidden and cannot be clicked until Show turns the collider on.
        _collider.enabled = false;
        _fntRulesTitle = _goRulesTitle.GetComponent<EasyFontTextMesh>();
        _fntRulesTxt = _goRulesTxt.GetComponent<EasyFontTextMesh>();
        Deactivate();
    }

    public void Show(ConfigManager _config, LevelConfig _configLevel)
    {
        Activate();
        _bHided = false;
        _collider.enabled = true;
        prepareRules(_configLevel, _config._confText);
        _animation.Play("windowShow");
    }

    public void Hide()
    {
        _bHided = true;
        _collider.enabled = false;
        _animation.Play("windowHide");
    }

    private void prepareRules(LevelConfig _level, TextConfig _texts)
    {
        _fntRulesTitle.Size = _texts.getTextHeight(29);
        _fntRulesTitle.Text = _texts.getString(29);

        // Modes are checked in a fixed order and only the first flag that is true sets the text.
        // With no flag set, the previous rules text stays.
        if (_level._bModeDownfall)
        {
            _fntRulesTxt.Size = _texts.getTextHeight(27);
            _fntRulesTxt.Text = _texts.getString(27);
        }
        else if (_level._bModeEscape)
        {
            _fntRulesTxt.Size = _texts.getTextHeight(28);
            _fntRulesTxt.Text = _texts.getString(28);
        }
        else if (_level._bModeBlocks)
        {
            _fntRulesTxt.Size = _texts.getTextHeight(26);
            _fntRulesTxt.Text = _texts.getString(26);
        }
        else if (_level._bModeTimeDown)
        {
            _fntRulesTxt.Size = _texts.getTextHeight(25);
            _fntRulesTxt.Text = _texts.getString(25);
        }
        else if (_level._bModeMoves)
        {
            _fntRulesTxt.Size = _texts.getTextHeight(24);
            _fntRulesTxt.Text = _texts.getString(24);
        }
    }

    private void Activate()
    {
        gameObject.SetActive(true);
    }

    private void Deactivate()
    {
        _bHided = false;
        // Clearing _bHided here keeps Update from deactivating the window again right after it is
        // reactivated.
        gameObject.SetActive(false);
    }
}
