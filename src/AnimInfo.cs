using System;
using UnityEngine;

/// <summary>
/// Jewel animation clips, assigned in the Unity inspector.
/// </summary>
[Serializable]
public class AnimInfo
{
	public AnimationClip _Touchdown;
	public AnimationClip _Select;
	public AnimationClip _Hide;
	public AnimationClip _Create;
	public AnimationClip _Fall;
	public AnimationClip _Hint;
	public AnimationClip _EscapeStep1;
	public AnimationClip _EscapeStep2;
}
