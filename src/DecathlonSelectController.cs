/*
 * Drives the decathlon select canvas, which Menu opens once the difficulty is set. Picking a run of
 * 3, 5 or 12 events starts it: the first events in Loading's numbering make the play list, each is
 * filed in DecathlonDictionary under that number with its scene label, each label's score starts at
 * -1 (not played yet) in play order, and the Loading scene opens the first event.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class DecathlonSelectController : MonoBehaviour {

	// Loading の番号（1〜12）ごとのシーンラベル
	private static readonly string[] sceneLabels = {
		"", "RendaBattleScene", "JumpBattleScene", "ArcheryBattleScene", "JavelinBattleScene",
		"CurlingBattleScene", "TrippleJumpBattleScene", "HammerBattleScene", "HurdleBattleScene",
		"PoleVaultBattleScene", "CanoeBattleScene", "ShootingBattleScene", "TrampolineBattleScene"
	};

	public void DecathlonStart(int count) {
		AllGameDifinition.playList = new int[count];
		AllGameDifinition.DecathlonDictionary = new Dictionary<int, string>();
		AllGameDifinition.DecathlonScoreDictionary = new Dictionary<string, int>();
		for (int stage = 1; stage <= count; stage++) {
			AllGameDifinition.playList[stage - 1] = stage;
			AllGameDifinition.DecathlonDictionary[stage] = sceneLabels[stage];
			AllGameDifinition.DecathlonScoreDictionary[sceneLabels[stage]] = -1;
		}
		AllGameDifinition.playListCount = count;
		AllGameDifinition.playListCurrentNum = 1;
		AllGameDifinition.totalPoint = 0;
		AllGameDifinition.isDecathlon = true;
		SceneManager.LoadScene("Loading");
	}
}
