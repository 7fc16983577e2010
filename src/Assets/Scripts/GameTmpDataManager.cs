/*
 * A lazily created, process-wide holder for temporary state read across scenes, such as the
 * current sandbox battle type and flags. GetInstance creates the holder on the first call and
 * returns that same object afterwards.
 */
using UnityEngine;

public class GameTmpDataManager
{
	public enum SandboxBattleType
	{
		None,
		Type1,
		Type2,
		Halloween1,
		Thanksgiving,
		LayerBattle,
		ChasmLiveOpsLevel,
        FPSMaze,
        TryBattle,
        CampainUpload

    }

	private static GameTmpDataManager instance;

	public bool IsEnterSandboxBattle = false;

	public bool IsSandboxBattleCreatCountdownOver = false;

    public bool IsSandboxCustomMap = false;

	public SandboxBattleType CurSandboxBattleType = SandboxBattleType.None;

	public SandboxBattleType SandboxBattleTypeToMainScene = SandboxBattleType.None;

	public int PumpkinInBossDroped = 0;

	public static GameTmpDataManager GetInstance()
	{
		if (instance == null)
		{
			instance = new GameTmpDataManager();
		}

		return instance;
	}
	
}
