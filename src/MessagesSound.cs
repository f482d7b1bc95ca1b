using System;
using UnityEngine;

/// <summary>
/// Praise and happy-moment sounds of the message controller, assigned in the Unity inspector.
/// </summary>
[Serializable]
public class MessagesSound
{
	public AudioClip _acExcellent;
	public AudioClip _acGreat;
	public AudioClip _acPerfect;
	public AudioClip _acHappyMoment;
}
