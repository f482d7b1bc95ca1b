using UnityEngine;

/// <summary>
/// Resource paths of the configs and levels, set by loadConfig before GameConfig and ConfigManager
/// load from them. The levels path ends in a separator, so "1/levels1" appends to it.
/// </summary>
public class AppConfig : MonoBehaviour
{
	public string _sPathGameConfigDevice;
	public string _sPathGameConfigEditor;
	public string _sPathConfigTextsDevice;
	public string _sPathLevelsDevice;

	public void loadConfig()
	{
		_sPathGameConfigDevice = "Configs/GameConfig";
		_sPathGameConfigEditor = "Assets/Resources/Configs/GameConfig.json";
		_sPathConfigTextsDevice = "Configs/TextsConfig";
		_sPathLevelsDevice = "Levels/";
	}
}
