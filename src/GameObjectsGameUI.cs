/*
 * A serializable holder of scene object references, with no logic. Unity shows it as a foldout of
 * its public fields, and any field left unassigned stays null.
 */
using System;
using UnityEngine;

/// <summary>
/// Game scene objects that SceneGameController and Game reach through _gameObjets, assigned in the
/// Unity inspector.
/// </summary>
[Serializable]
public class GameObjectsGameUI
{
	public GameObject _goScene;
	public GameObject _goGame;
	public GameObject _goGameTopBar;
	public GameObject _goPauseBtn;
	public GameObject _goScore;
	public GameObject _goLevelIndicator;
	public GameObject _goStarBar;
	public GameObject _goStarEffect1;
	public GameObject _goStarEffect2;
	public GameObject _goStarEffect3;
	public GameObject _goMoveLess;
	public GameObject _goHappyMoment;
	public GameObject _goDowngfallTarget;
	public GameObject _goWinGoal;
	public GameObject _goWinRules;

	/// <summary>
	/// Each mode's counters are children of that mode's rules group below. Deactivating a group
	/// hides its counters along with it.
	/// </summary>
	public GameObject _goModeLblMoves;
	public GameObject _goModeLblTime;
	public GameObject _goModeLblBlocksMoves;
	public GameObject _goModeLblBlocksBlocks;
	public GameObject _goModeLblDownfallMoves;
	public GameObject _goModeLblDownfallFalls;
	public GameObject _goModeLblEscapelMoves;
	public GameObject _goModeLblEscapeEscp;

	/// <summary>
	/// One parent object per level mode. Moves and time each hold one counter, while blocks,
	/// downfall and escape each hold a moves counter and a goal counter.
	/// </summary>
	public GameObject _goRulesMoves;
	public GameObject _goRulesTime;
	public GameObject _goRulesBlocks;
	public GameObject _goRulesDownfall;
	public GameObject _goRulesEscape;

	public GameObject _goTimeBg;
	public GameObject _goTimeFg;
}
