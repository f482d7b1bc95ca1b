using System;
using UnityEngine;

/// <summary>
/// Sounds a jewel picks from at random when it is destroyed or becomes a bomb.
/// </summary>
[Serializable]
public class JewelSounds
{
	public AudioClip[] _destroyJewel;
	public AudioClip[] _createBomb;
}
