/*
 * A panel holding an anchor transform and four arrow objects, with no logic.
 */
using UnityEngine;

public class DlgNoticeArrow : DlgPanel {
	public Transform _anchorRoot;
	
	public GameObject _targetArrow;
	public GameObject _enemyArrow;
	public GameObject _enemyBossArrow;
	public GameObject _teamMemArrow;

}
