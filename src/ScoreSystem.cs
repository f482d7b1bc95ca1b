using System;

/// <summary>
/// Points per event, assigned in the Unity inspector.
/// </summary>
[Serializable]
public class ScoreSystem
{
	public int _iScoreJewel;
	public int _iScoreBlock;
	public int _iScoreEscape;
	public int _iScoreDownFall;
	public int _iScoreHappyMmnt;
}
