/// <summary>
/// Carries the chosen level and its earned stars from the level list to the quick view and the
/// end window.
/// </summary>
public static class TmpData
{
	public static int _iLevelId;
	public static int _iEarnedStars;
}
