/*
 * Every interval seconds since level load, checks whether any registered animal has a closest
 * enemy, and plays battle music only while a battle is in progress and such an enemy exists.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SandBoxBattleMusic : MonoBehaviour
{

    public AudioSourceControl battleMusicScript;
    public AudioSourceControl natureMusicScript;
    public float interval;

    private float nextTimeToCheck = 0;

    void Update()
    {
        if (Time.timeSinceLevelLoad > this.nextTimeToCheck)
        {

            this.nextTimeToCheck = Time.timeSinceLevelLoad + this.interval;

            bool anyEnemyClose = false;
            foreach (IAnimal animal in IAnimal.getAnimalRegister())
            {
                if (animal.enemySearcher.getClosestEnemy() != null)
                {
                    anyEnemyClose = true;
                    break;
                }
            }


            // Music is switched only when its current state differs, so repeated checks don't
            // restart it.
            if (SandboxMainScript.BATTLE_IN_PROGRESS & anyEnemyClose)
            {
                if (!this.battleMusicScript.isAudioOn()) { this.battleMusicScript.turnAudioOn(); };
            }
            else
            {
                if (this.battleMusicScript.isAudioOn()) { this.battleMusicScript.turnAudioOff(); };
            }
        }

    }

}
