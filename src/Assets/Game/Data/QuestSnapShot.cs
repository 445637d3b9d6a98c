/*
 * Plain data holder of seventeen int counters and two fixed-length int arrays (nine and five
 * slots), all zero on construction; it has no methods, so callers give the values their meaning.
 */
using UnityEngine;

public class QuestSnapShot
{
	public int	nPlayCnt;
	public int	nPlayTime;
	public int	nLCellAcq;
	public int	nLCellUse;
	public int	nRCoinAcq;
	public int	nRCoinUse;
	public int	nCardExp;
	public int	nCardCombine;
	public int	nCardUpgrade;
	public int	nCardUpgradeSucc;
	public int	nEnemyKill;
	public int	nBossKill;
	public int	nAttrUse;
	public int	nSkillUse;
	public int	nRecvHelp;
	public int	nSendHeart;
	public int	nCardAcq;

	public int[]	nRobotPlayCnt	= new int[9];
	public int[]	nCardGradeCnt	= new int[5];
}
