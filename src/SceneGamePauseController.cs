using UnityEngine;

/// <summary>
/// Pause menu; shown and hidden by the root scene controller.
/// </summary>
public class SceneGamePauseController : MonoBehaviour
{
	public void init()
	{
	}

	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Deactivate()
	{
		gameObject.SetActive(false);
	}
}
