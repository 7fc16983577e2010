/*
 * On enable, locks each of map buttons 2 to 9 unless mapWon reports the map before it,
 * DEAD_RISING1 to DEAD_RISING8. It sets the DEAD_RISING_1 Steam achievement once DEAD_RISING9 is
 * won.
 */
using UnityEngine;

public class DeadRisingCampaign : ICampaign
{
    private static string ACHIEVEMENT_KEY1 = "DEAD_RISING_1";

    public Transform map2Button;
    public Transform map3Button;
    public Transform map4Button;
    public Transform map5Button;
    public Transform map6Button;
    public Transform map7Button;
    public Transform map8Button;
    public Transform map9Button;

    private void OnEnable()
    {
        // Button n is gated by key n-1, so the chain unlocks one map at a time, and map 1 is never
        // locked here.
        if (!mapWon("DEAD_RISING1"))
        {
            deactivateButton(map2Button);
        }

        if (!mapWon("DEAD_RISING2"))
        {
            deactivateButton(map3Button);
        }

        if (!mapWon("DEAD_RISING3"))
        {
            deactivateButton(map4Button);
        }

        if (!mapWon("DEAD_RISING4"))
        {
            deactivateButton(map5Button);
        }

        if (!mapWon("DEAD_RISING5"))
        {
            deactivateButton(map6Button);
        }

        if (!mapWon("DEAD_RISING6"))
        {
            deactivateButton(map7Button);
        }

        if (!mapWon("DEAD_RISING7"))
        {
            deactivateButton(map8Button);
        }

        if (!mapWon("DEAD_RISING8"))
        {
            deactivateButton(map9Button);
        }

        if (mapWon("DEAD_RISING9"))
        {
            // setAchievement runs only if the achievement is not already reported as set.
            if (!SteamMaster.getAchievementStatus(ACHIEVEMENT_KEY1))
            {
                SteamMaster.setAchievement(ACHIEVEMENT_KEY1);
            }
        }
    }
}
