/*
 * Once given grid coordinates, spins two visuals in opposite directions each frame and keeps a
 * tested flag that callers set, read and reset.
 */
using UnityEngine;

public class EscapeGenerator : MonoBehaviour
{
	public GameObject _goVirBg;
	public GameObject _goVirFg;

	public int _iX, _iY;

	private bool _bIsActive;
	private bool _bTestedToAdd;
	/// <summary>
	/// Degrees added per frame, so the spin speed depends on frame rate.
	/// </summary>
	private Vector3 _v3Left = new Vector3(0f, 0f, 4f);
	private Vector3 _v3Right = new Vector3(0f, 0f, -5.5f);

	void Start()
	{
		
	}
	void Update()
	{
		if (_bIsActive) rotote();
	}

	public void activateEscapeGenerator(int _ix, int _iy)
	{
		_iX = _ix;
		_iY = _iy;
		_bIsActive = true;
	}

	private void rotote()
	{
		_goVirBg.transform.eulerAngles += _v3Left;
		_goVirFg.transform.eulerAngles += _v3Right;
	}

	public void setTested(bool _bTested = true)
	{
		_bTestedToAdd = _bTested;
	}

	public bool isTested()
	{
		return _bTestedToAdd;
	}

	public void resetTested()
	{
		setTested(false);
	}
}
