using UnityEngine;

/// <summary>
/// One fireball of the FireballController grid: flies from start to end over game time, then hands
/// its cell and bonus back to the controller and hides until it is played again.
/// </summary>
public class Fireball : MonoBehaviour
{
	private bool _bAlive;
	private bool _bHappy;
	private int _iX;
	private int _iY;
	private int _iBonus;
	private float _fStartTime;
	private float _fFlyTime = 0.35f;
	private Vector3 _v3Start;
	private Vector3 _v3End;
	private FireballController _controller;

	void Update()
	{
		if (!_bAlive) return;

		float _fFrac = (Time.time - _fStartTime) / _fFlyTime;
		transform.position = Vector3.Lerp(_v3Start, _v3End, _fFrac);
		if (_fFrac < 1f) return;

		// Landing: the count drops before the controller queues the jewel, so the board may update
		// on the next frame.
		_bAlive = false;
		_controller.updateFireballsCount(-1);
		if (_bHappy) _controller.prepareToHappyMoment(_iX, _iY, _iBonus);
		else _controller.prepareToDestroy(_iX, _iY, _iBonus);
		gameObject.SetActive(false);
	}

	public void init(FireballController _fireballController)
	{
		_controller = _fireballController;
		gameObject.SetActive(false);
	}

	public bool isAlive()
	{
		return _bAlive;
	}

	public void Play(int _ix, int _iy, int _ibonus, Vector3 _v3StartPos, Vector3 _v3EndPos, bool _bHappyMoment)
	{
		_iX = _ix;
		_iY = _iy;
		_iBonus = _ibonus;
		_v3Start = _v3StartPos;
		_v3End = _v3EndPos;
		_bHappy = _bHappyMoment;
		_fStartTime = Time.time;

		gameObject.SetActive(true);
		transform.position = _v3Start;
		_bAlive = true;
		_controller.updateFireballsCount(1);
	}
}
