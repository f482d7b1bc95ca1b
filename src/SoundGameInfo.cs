using System;

/// <summary>
/// Sound group of the game scene; nothing reads it.
/// </summary>
[Serializable]
public class SoundGameInfo
{
}
