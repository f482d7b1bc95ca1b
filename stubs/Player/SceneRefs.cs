// Stand-in host doing the Unity player's part: the objects of the built scene that the host reads
// to show the screen and to find the board (the scene builder fills them).
using UnityEngine;

public class SceneRefs
{
	public Camera Camera;
	public GameObject ConfigManager;
	public GameObject Controller;
	public GameObject Menu;
	public GameObject MenuLogo;
	public GameObject[] MenuButtons;
	public GameObject Levels;
	public GameObject QuickView;
	public GameObject Instructions;
	public GameObject About;
	public GameObject GameScene;
	public GameObject Board;
	public GameObject GoalWindow;
	public GameObject RulesWindow;
	public GameObject Pause;
	public GameObject EndWindow;
}
