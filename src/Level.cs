using UnityEngine;

/// <summary>
/// Level asset (Resources/Levels/&lt;stage&gt;/levels&lt;n&gt;); cell arrays are flat, row-major, top row
/// first, and LevelConfig.loadLevelFromAssetData reads every field.
/// </summary>
public class Level : ScriptableObject
{
	public bool moveMode;
	public bool timeMode;
	public bool blocksMode;
	public bool fallMode;
	public bool escapeMode;
	public bool defineBalloons;
	public bool defineFallObj;
	public bool wrap;

	public int maxRow;
	public int maxCol;
	public int color;
	public int move;
	public int time;
	public int blocksCount;
	public int escOrFallCount;
	public int sandwich;
	public int croissant;
	public int minScore;
	public int midScore;
	public int maxScore;

	public int[] world;
	public int[] block;
	public int[] vir;
	public int[] balloons;
	public int[] balloonsBonus;
	public int[] balloonsExtra;
}
