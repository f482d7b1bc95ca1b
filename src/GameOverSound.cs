/*
 * Serializable holder for five audio clips: a win, a loss and three stars.
 */
using System;
using UnityEngine;

[Serializable]
public class GameOverSound
{
	public AudioClip						_Win;
	public AudioClip						_Lost;
	public AudioClip						_Star1;
	public AudioClip						_Star2;
	public AudioClip						_Star3;
}
