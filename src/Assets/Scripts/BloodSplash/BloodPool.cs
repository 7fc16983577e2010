/*
 * Spins pool2 to a random 0 to 179 degrees about Z when enabled, then after 4 seconds freezes the
 * animator and removes this component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BloodPool : MonoBehaviour
{
    public Animator bloodPoolAnimator;
    public Transform pool2;
    
    private void OnEnable()
    {
        pool2.localEulerAngles = new Vector3(0, 0, Random.Range(0, 180));
        StartCoroutine(disableAnimator(4));
    }

    private IEnumerator disableAnimator(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        bloodPoolAnimator.enabled = false;
        Destroy(this);
    }
}
