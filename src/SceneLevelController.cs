using System.Collections;
using UnityEngine;

/// <summary>
/// The level list ("4.SceneLevel"); its buttons register themselves on start, and each later Show
/// reloads them so new best scores and unlocked levels appear.
/// </summary>
public class SceneLevelController : MonoBehaviour
{
	private ArrayList _alButtons = new ArrayList();

	public void init()
	{
		_alButtons.Clear();
	}

	public void Show()
	{
		gameObject.SetActive(true);

		for (int i = 0; i < _alButtons.Count; i++)
		{
			(_alButtons[i] as ButtonLevelController).reload();
		}
	}

	public void Deactivate()
	{
		gameObject.SetActive(false);
	}

	public void registerButton(ButtonLevelController _button)
	{
		if (!_alButtons.Contains(_button)) _alButtons.Add(_button);
	}
}
