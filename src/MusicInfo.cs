using System;
using UnityEngine;

/// <summary>
/// Music tracks and button sounds of the root scene controller, assigned in the Unity inspector.
/// </summary>
[Serializable]
public class MusicInfo
{
	public AudioClip _acMusicMenu;
	public AudioClip _acMusicGame;
	public AudioClip _acBtnPressed;
	public AudioClip _acBtnReleased;
}
