/*
 * On enable, locks each FPS map button whose gating FPS_MAPS key mapWon does not report; no
 * achievement is handled here.
 */
using UnityEngine;

public class FPSMapsCampaign : ICampaign
{
    public Transform map6Button;
    public Transform map7Button;
    public Transform map8Button;
    public Transform map9Button;
    public Transform map10Button;
    public Transform map14Button;
    public Transform map19Button;
    public Transform map20Button;
    public Transform map12Button;
    public Transform map13Button;
    public Transform map17Button;
    public Transform map18Button;

    private void OnEnable()
    {
        // Button numbers do not track key numbers: buttons 6 to 10 follow keys 5 to 9, and button
        // 14 follows key 10.
        if (!mapWon("FPS_MAPS_5")) // necro deck
        {
            deactivateButton(map6Button);
        }

        if (!mapWon("FPS_MAPS_6")) // neon luxury
        {
            deactivateButton(map7Button);
        }

        if (!mapWon("FPS_MAPS_7")) // snow shell
        {
            deactivateButton(map8Button);
        }

        if (!mapWon("FPS_MAPS_8")) // ammortus gate
        {
            deactivateButton(map9Button);
        }

        if (!mapWon("FPS_MAPS_9")) // keewazu spire
        {
            deactivateButton(map10Button);
        }

        if (!mapWon("FPS_MAPS_10")) // forgotten tomb
        {
            deactivateButton(map14Button);
        }

        // From here the order departs from the numbering: key 11 opens button 19, 19 opens 20, 20
        // opens 12 and 12 opens 13, so the chain runs 11, 19, 20, 12, 13.
        if (!mapWon("FPS_MAPS_11"))
        {
            deactivateButton(map19Button);
        }

        if (!mapWon("FPS_MAPS_19"))
        {
            deactivateButton(map20Button);
        }
            
        if (!mapWon("FPS_MAPS_20"))
        {
            deactivateButton(map12Button);
        }
            
        if (!mapWon("FPS_MAPS_12"))
        {
            deactivateButton(map13Button);
        }

        // A separate pair follows: key 16 opens button 17, and key 17 opens button 18.
        if (!mapWon("FPS_MAPS_16"))
        {
            deactivateButton(map17Button);
        }

        if (!mapWon("FPS_MAPS_17"))
        {
            deactivateButton(map18Button);
        }
    }
}
