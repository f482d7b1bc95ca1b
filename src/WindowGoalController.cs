/*
 * Drives the window that shows the level goal. init caches the collider, animation and both text
 * meshes. Show activates the object, enables the collider, fills the goal text and icon for the
 * level's mode, and plays the _show clip. Hide disables the collider and plays the _hide clip, and
 * Update deactivates the object once that clip stops.
 */
using UnityEngine;

public class WindowGoalController : MonoBehaviour
{
    public GameObject _goTitle;
    public GameObject _goGoals;
    public GameObject _goIconBlock;
    public GameObject _goIconEscape;
    public GameObject _goIconDownfall;
    public GameObject _goIconTime;
    public GameObject _goIconMoves;
    public AnimationClip _show;
    public AnimationClip _hide;

    private Animation _animation;
    private BoxCollider _collider;
    private EasyFontTextMesh _fntGoalTitle;
    private EasyFontTextMesh _fntGoalTxt;
    private SceneMenuController _sceneController;
    private LevelConfig _configLevel;
    public bool _bHided;

    private void Start()
    {
    }

    /// <summary>
    /// Deactivates once hidden and the hide animation ends.
    /// </summary>
    private void Update()
    {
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
        _fntGoalTitle = _goTitle.GetComponent<EasyFontTextMesh>();
        _fntGoalTxt = _goGoals.GetComponent<EasyFontTextMesh>();
    }

    public void Show(ConfigManager _config, LevelConfig _configLevel)
    {
        Activate();
        _bHided = false;
        // The collider is on only while the window is shown; Hide turns it off as soon as the hide
        // animation starts.
        _collider.enabled = true;
        prepareGoals(_configLevel, _config._confText);
        _animation.clip = _show;
        _animation.Play();
    }

    public void Hide()
    {
        _bHided = true;
        _collider.enabled = false;
        _animation.clip = _hide;
        _animation.Play();
    }

    private void prepareGoals(LevelConfig _level, TextConfig _texts)
    {
        // All icons are turned off first, so only the icon for the current mode shows after an
        // earlier Show.
        _goIconBlock.SetActive(false);
        _goIconEscape.SetActive(false);
        _goIconDownfall.SetActive(false);
        _goIconMoves.SetActive(false);
        _goIconTime.SetActive(false);

        _fntGoalTitle.Text = _texts.getString(21);
        _fntGoalTitle.Size = _texts.getTextHeight(21);

        // Only the first mode flag that is true is used, in this order. With no flag set, the goal
        // text keeps its earlier content and no icon shows.
        if (_level._bModeDownfall)
        {
            _fntGoalTxt.Size = _texts.getTextHeight(18);
            // The goal is built as phrase, space, count, space, phrase; a count of 12 gives
            // "<phrase> 12 <phrase>".
            string goal = _texts.getString(18) + " " + _level._iDownfallObjCount + " ";
            goal += _texts.getString(20);
            _fntGoalTxt.Text = goal;
            _goIconDownfall.SetActive(true);
        }
        else if (_level._bModeEscape)
        {
            _fntGoalTxt.Size = _texts.getTextHeight(23);
            string goal = _texts.getString(23) + " " + _level._iEscapeObjCount + " ";
            goal += _texts.getString(19);
            _fntGoalTxt.Text = goal;
            _goIconEscape.SetActive(true);
        }
        else if (_level._bModeBlocks)
        {
            _fntGoalTxt.Size = _texts.getTextHeight(17);
            _fntGoalTxt.Text = _texts.getString(17);
            _goIconBlock.SetActive(true);
        }
        else if (_level._bModeTimeDown)
        {
            _fntGoalTxt.Size = _texts.getTextHeight(16);
            string goal = _texts.getString(16) + " " + _level._iMinScore + " ";
            goal += _texts.getString(22);
            _fntGoalTxt.Text = goal;
            _goIconTime.SetActive(true);
        }
        else if (_level._bModeMoves)
        {
            // Uses the same text as time-down with the minimum score; only the icon differs.
            _fntGoalTxt.Size = _texts.getTextHeight(16);
            string goal = _texts.getString(16) + " " + _level._iMinScore + " ";
            goal += _texts.getString(22);
            _fntGoalTxt.Text = goal;
            _goIconMoves.SetActive(true);
        }
    }

    private void Activate()
    {
        gameObject.SetActive(true);
    }

    private void Deactivate()
    {
        // Clearing the flag keeps a later activation from hiding at once before Show sets it
        // again.
        _bHided = false;
        gameObject.SetActive(false);
    }
}
