using UnityEngine;

/// <summary>
/// About screen; shown and hidden by the root scene controller.
/// </summary>
public class ScebeAboutController : MonoBehaviour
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
