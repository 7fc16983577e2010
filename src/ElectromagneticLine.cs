/*
 * Draws the beam as a two-point line from beamStart to beamEnd and switches the effect script on
 * and off together with it. While the beam is shooting, LateUpdate redraws the line every frame,
 * so it follows ends that moved during Update.
 */
using UnityEngine;

public class ElectromagneticLine : MonoBehaviour
{
    public Transform beamStart;
    public Transform beamEnd;
    public ElectromagneticBeamEffect beamEffectScript;

    private bool isShooting;

    public void ResetBeam()
    {
        StopBeam();
        // Putting the end on the start leaves a zero-length beam for the next shot.
        beamEnd.position = beamStart.position;
        beamEffectScript.ignoreAnimal = null;
    }

    public void ShootBeam()
    {
        isShooting = true;
        GetComponent<LineRenderer>().enabled = true;
        beamEffectScript.enabled = true;
        updateLine();
    }

    public void StopBeam()
    {
        isShooting = false;
        GetComponent<LineRenderer>().enabled = false;
        beamEffectScript.enabled = false;
    }

    public void SetBeamStart(Vector3 position)
    {
        beamStart.position = position;
        updateLine();
    }

    public void SetBeamEnd(Vector3 position)
    {
        beamEnd.position = position;
        updateLine();
    }

    private void LateUpdate()
    {
        if (isShooting)
        {
            updateLine();
        }
    }

    private void updateLine()
    {
        LineRenderer lineRenderer = GetComponent<LineRenderer>();
        lineRenderer.positionCount = 2;
        lineRenderer.SetPosition(0, beamStart.position);
        lineRenderer.SetPosition(1, beamEnd.position);
    }
}
