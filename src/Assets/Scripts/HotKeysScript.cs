using UnityEngine;

// The battle hot keys stored in GameSettings: pause, show HP bars, show unit properties, show team colours.
public class HotKeysScript : MonoBehaviour
{
    public static bool showAnimalHP;
    public static bool showAnimalProps;
    public static bool showTeamColours = true;

    public TimeSpeedControl timeSpeedControl;

    private bool animalHPForced;

    void Update()
    {
        if (SandboxMainScript.BATTLE_IN_PROGRESS && Input.GetKeyDown(GameSettings.getPauseBattleKey()))
        {
            timeSpeedControl.pauseUnpauseTime();
        }
        if (!animalHPForced && Input.GetKeyDown(GameSettings.getShowHPKey()))
        {
            showAnimalHP = !showAnimalHP;
        }
        if (Input.GetKeyDown(GameSettings.getShowAnimPropsKey()))
        {
            showAnimalProps = !showAnimalProps;
        }
        if (Input.GetKeyDown(GameSettings.getTeamColourToggleKey()))
        {
            showTeamColours = !showTeamColours;
            foreach (IAnimal animal in IAnimal.getAnimalRegister())
            {
                if (animal.teamColourSetter != null)
                {
                    animal.teamColourSetter.setTeamColour(animal.getTeam());
                }
            }
        }
    }

    // The FPS maze keeps the HP bars shown while it runs; the HP key can't hide them then.
    public void showAnimalHPForce(bool show)
    {
        animalHPForced = show;
        showAnimalHP = show;
    }
}
