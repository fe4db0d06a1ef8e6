/*
 * Player progress and settings with starting values: 300 gold, content, chapter and level indices
 * at 1, and both audio switches on.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerInfo {
	
	public bool bAdsClosed = false;

	// 金币数量
	public int nGoldCounts = 300;
	// 当前Content
	public int nCurContent = 1;
	// 当前章节
	public int nCurChapterIndex = 1;
	// 当前关卡
	public int nCurLevelIndex = 1;

	// 按钮音效开关
	public bool bBTNAudio = true;
	// 背景音乐开关
	public bool bBGMAudio = true;
	// 新手Progress值
	public int newPlayerProgressVal = 1;

	public int extraWordCount = 0;

	public List<string> CompletedLevels = new List<string>();
}
