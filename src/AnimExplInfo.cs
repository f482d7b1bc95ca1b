using System;
using UnityEngine;

/// <summary>
/// Explosion clips for the cross and double cross bombs, assigned in the Unity inspector.
/// </summary>
[Serializable]
public class AnimExplInfo
{
	public AnimationClip _ExplosionCross;
	public AnimationClip _ExplosionCross2x;
}
