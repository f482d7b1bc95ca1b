/*
 * Serializable holders that group scene containers and prefab references for the Inspector.
 * GameObjects has only public fields, an empty method and an empty finalizer. JewelArrays has no
 * members.
 */
using UnityEngine;

[System.Serializable]
public class GameObjects
{
	public GameObject _goMainCamera;
	public GameObject _goGameBoard;
	public GameObject _goGameStaticContainer;
	public GameObject _goGameWorldDynamic;
	public GameObject _goGameObjContainer;
	public GameObject _goTileObjContainer;
	public GameObject _goGameObjExplosionContainer;
	public GameObject _goUniversalContainer;
	public GameObject _goFireballContainer;
	public GameObject _goMessageContainer;
	public GameObject _goReshuffleContainer;
	public GameObject _goSceneController;

	public GameObject _goPrefGameObj;
	public GameObject _goPrefGameExplosion;
    public GameObject _goPrefTileObj;
	public GameObject _goPrefSwapEffect;
	public GameObject _goPrefEscapeGenerator;
	public GameObject _goPrefDownfallArrow;

	public void lastResort()
	{
	}

	~GameObjects()
	{
	}
}

[System.Serializable]
public class JewelArrays
{
}
