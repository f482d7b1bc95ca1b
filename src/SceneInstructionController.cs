/*
 * init caches the title and controls text meshes. Show records its opening flag, activates the
 * screen and fills both texts from the text config. isGame hands that flag back to the caller, and
 * init must run before Show.
 */
using UnityEngine;

/// <summary>
/// Instructions screen; remembers whether the pause menu opened it, so back returns there.
/// </summary>
public class SceneInstructionController : MonoBehaviour
{
	public GameObject _goTitle;
	public GameObject _goControls;

	private bool _bIsGame;
	private ConfigManager _confManager;
	private EasyFontTextMesh _fntTitle;
	private EasyFontTextMesh _fntControls;

	public void init(ConfigManager _config)
	{
		_confManager = _config;
		_fntTitle = _goTitle.GetComponent<EasyFontTextMesh>();
		_fntControls = _goControls.GetComponent<EasyFontTextMesh>();
	}

	public void Show(bool _bFromGame)
	{
		// The flag is overwritten on every Show, so it reflects only the latest opening;
		// Deactivate leaves it unchanged.
		_bIsGame = _bFromGame;
		gameObject.SetActive(true);

		_fntTitle.Text = _confManager._confText.getString(TextConfig._TEXT_INSTRUCTIONS);
		_fntControls.Text = _confManager._confText.getString(TextConfig._TEXT_CONTROLS_TOUCH);
		// The font size is looked up by the same text id, so the controls block uses the height
		// the text config gives that string.
		_fntControls.Size = _confManager._confText.getTextHeight(TextConfig._TEXT_CONTROLS_TOUCH);
	}

	public bool isGame()
	{
		return _bIsGame;
	}

	public void Deactivate()
	{
		gameObject.SetActive(false);
	}
}
