/*
 * A grid block that can take several hits and is reused rather than destroyed. Each destroyBlock
 * call lowers its type and plays the particle explosion. While the type stays at 2 or above, the
 * block switches to a damaged sprite. Once the type drops below 2, it hides its renderer, reports
 * the kill to Game and flags itself for deactivation. Update deactivates it only after the
 * particles stop. createBlock must run first so that the component references are cached.
 */
using UnityEngine;

public class Block : MonoBehaviour
{
	public int _iX;
	public int _iY;
	public int _iType;
	public int _iBonus { get; set; }
	public int _iExtra { get; set; }
	public bool _enable;
	public bool _bIsActive;
	public bool _bDestroy;
	public bool _bWillDeactived;
	private bool _bCallDeactivate;
	public GameObject _goExplosion;
	public Color[] _cBlock;
	private Transform _transform;
	private tk2dSprite _tk2dBlockSprite;
	private Game _gameController;
	private MeshRenderer _renderer;
	private ParticleSystem _psBlockExplosion;
	private bool _bIsInited { get; set; }

	void Start()
	{

	}

	void Update()
	{
		if (_bCallDeactivate)
			if (!_psBlockExplosion.isPlaying)
				Deactivate();
	}

	public void createBlock(Game _game)
	{
		// Activating before the lookups lets GetComponentInChildren, which skips inactive objects
		// by default, find the child sprite and renderer; the block is then hidden again.
		Activate();

		_gameController = _game;
		_tk2dBlockSprite = GetComponentInChildren<tk2dSprite>();
		_renderer = GetComponentInChildren<MeshRenderer>();
		_psBlockExplosion = _goExplosion.GetComponent<ParticleSystem>();
		Deactivate();
		DeactivateExplosion();
	}

	public void activeBlock(int _ix, int _iy, int _itype)
	{
		Activate();
		DeactivateExplosion();

		_iX = _ix;
		_iY = _iy;
		_iType = _itype;
		setSprite(_iType);
	}

	public bool destroyBlock()
	{
		if (!_bIsActive) return false;

		_iType--;

		playBlockExplosion();

		// A type of 2 or more still has hits left: type 4 hit once becomes 3, shows
		// "break_blocks/1" and returns false.
		if (_iType >= 2) { setSprite(_iType); return false; }
		
		// Guards against a second hit before deactivation, which would count the same block twice.
		if (!_bCallDeactivate)
		{
			setSprite(_iType);
			_gameController.incAllBlockDestroy();
			_bCallDeactivate = true;
		}

		return true;
	}

	private void playBlockExplosion()
	{
		ActivateExplosion();
		_psBlockExplosion.Stop();
		_psBlockExplosion.Play();
	}

	private void setSprite(int _itype)
	{
		if (_itype - 2 >= 0)
		{
			_tk2dBlockSprite.SetSprite("break_blocks/" + (_itype - 2));
		}
		if (_iType < 2)
		{ if (_renderer.enabled) _renderer.enabled = false; }
		else
			if (!_renderer.enabled) _renderer.enabled = true;
	}

	public void Activate()
	{
		_bIsActive = true;
		_bCallDeactivate = false;
		gameObject.SetActive(true);
	}

	public void Deactivate()
	{
		_bIsActive = false;
		_bCallDeactivate = false;
		gameObject.SetActive(false);
	}

	private void ActivateExplosion() { }
	private void DeactivateExplosion() { }
}
