using System;

/// <summary>
/// Sound group of the game scene; nothing reads it yet.
/// </summary>
[Serializable]
public class SoundGameInfo
{
}
