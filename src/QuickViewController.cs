/*
 * Shows a level preview. init caches the text mesh and the three star sprites from the assigned
 * objects. ShowView then activates the view and fills in the localized level label and the star
 * frames for the given count. init must run before ShowView, because the cached components stay
 * null until then.
 */
using UnityEngine;

/// <summary>
/// Level preview opened from the level list: "Level N" and the stars already earned, drawn as the
/// level buttons draw them.
/// </summary>
public class QuickViewController : MonoBehaviour
{
	public GameObject _goLevelNum;
	public GameObject _goStar1;
	public GameObject _goStar2;
	public GameObject _goStar3;

	private ConfigManager _confManager;
	private EasyFontTextMesh _fntLevelNum;
	private tk2dSprite _tk2dSprStar1;
	private tk2dSprite _tk2dSprStar2;
	private tk2dSprite _tk2dSprStar3;

	public void init(ConfigManager _config)
	{
		_confManager = _config;
		_fntLevelNum = _goLevelNum.GetComponent<EasyFontTextMesh>();
		_tk2dSprStar1 = _goStar1.GetComponent<tk2dSprite>();
		_tk2dSprStar2 = _goStar2.GetComponent<tk2dSprite>();
		_tk2dSprStar3 = _goStar3.GetComponent<tk2dSprite>();
	}

	public void ShowView(int _iLevelId, int _iEarnedStars)
	{
		gameObject.SetActive(true);

		// The label is the localized level word, a space, then the id; id 7 gives the word
		// followed by " 7".
		_fntLevelNum.Text = _confManager._confText.getString(TextConfig._TEXT_LEVEL) + " " + _iLevelId;
		// Star k is lit when at least k stars were earned. With 2, stars 1 and 2 are lit and star
		// 3 stays empty; zero or a negative count lights none, and any count above 3 lights all
		// three.
		setStarSprite(_tk2dSprStar1, _iEarnedStars >= 1);
		setStarSprite(_tk2dSprStar2, _iEarnedStars >= 2);
		setStarSprite(_tk2dSprStar3, _iEarnedStars >= 3);
	}

	public void HideHiew(int _iLevelId)
	{
		gameObject.SetActive(false);
	}

	void setStarSprite(tk2dSprite _sprite, bool _bEarn)
	{
		// Frame 0 of stars_level marks an earned star and frame 1 an empty one.
		if (_bEarn) _sprite.SetSprite("stars_level/0");
		else _sprite.SetSprite("stars_level/1");
	}
}
