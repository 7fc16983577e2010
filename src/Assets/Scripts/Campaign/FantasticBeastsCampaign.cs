/*
 * On enable, locks each Fantastic Beasts map button whose preceding map mapWon does not report. It
 * sets the FANTASTIC_BEASTS Steam achievement when both maps 7 and 17 are won.
 */
using UnityEngine;
using UnityEngine.UI;

public class FantasticBeastsCampaign : ICampaign
{
    private static string ACHIEVEMENT_KEY = "FANTASTIC_BEASTS";

    public Transform map2Button;
    public Transform map3Button;
    public Transform map4Button;
    public Transform map5Button;
    public Transform map6Button;
    public Transform map7Button;
    public Transform map9Button;
    public Transform map10Button;
    public Transform map11Button;
    public Transform map12Button;
    public Transform map13Button;
    public Transform map14Button;
    public Transform map15Button;
    public Transform map16Button;
    public Transform map17Button;

    private void OnEnable()
    {
        // Buttons 2 to 7 are gated by keys 1 to 6, one behind the button number.
        if (!mapWon("FANTASTIC_BEASTS_1"))
        {
            deactivateButton(map2Button);
        }

        if (!mapWon("FANTASTIC_BEASTS_2"))
        {
            deactivateButton(map3Button);
        }

        if (!mapWon("FANTASTIC_BEASTS_3"))
        {
            deactivateButton(map4Button);
        }

        if (!mapWon("FANTASTIC_BEASTS_4"))
        {
            deactivateButton(map5Button);
        }

        if (!mapWon("FANTASTIC_BEASTS_5"))
        {
            deactivateButton(map6Button);
        }

        if (!mapWon("FANTASTIC_BEASTS_6"))
        {
            deactivateButton(map7Button);
        }

        // There is no button 8 field, and button 9 is gated by key 8 rather than 7. From here,
        // button n again follows key n-1, up to button 17.
        if (!mapWon("FANTASTIC_BEASTS_8"))
        {
            deactivateButton(map9Button);
        }

        if (!mapWon("FANTASTIC_BEASTS_9"))
        {
            deactivateButton(map10Button);
        }

        if (!mapWon("FANTASTIC_BEASTS_10"))
        {
            deactivateButton(map11Button);
        }

        if (!mapWon("FANTASTIC_BEASTS_11"))
        {
            deactivateButton(map12Button);
        }

        if (!mapWon("FANTASTIC_BEASTS_12"))
        {
            deactivateButton(map13Button);
        }

        if (!mapWon("FANTASTIC_BEASTS_13"))
        {
            deactivateButton(map14Button);
        }

        if (!mapWon("FANTASTIC_BEASTS_14"))
        {
            deactivateButton(map15Button);
        }

        if (!mapWon("FANTASTIC_BEASTS_15"))
        {
            deactivateButton(map16Button);
        }

        if (!mapWon("FANTASTIC_BEASTS_16"))
        {
            deactivateButton(map17Button);
        }

        // Key 7 gates no button, so it counts only toward this achievement, together with key 17,
        // the map after the last gated button; both must be won. The status is checked first so
        // that setAchievement is called only while the achievement is unset.
        if(mapWon("FANTASTIC_BEASTS_7") && mapWon("FANTASTIC_BEASTS_17"))
        {
            if (!SteamMaster.getAchievementStatus(ACHIEVEMENT_KEY))
            {
                SteamMaster.setAchievement(ACHIEVEMENT_KEY);
            }
        }
    }
}
