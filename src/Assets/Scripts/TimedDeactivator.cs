/*
 * Deactivates its own GameObject time seconds after each activation. Deactivating the object stops
 * the running coroutine, so each enable starts a fresh countdown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TimedDeactivator : MonoBehaviour
{
    public float time;

    private void OnEnable()
    {
        StartCoroutine(deactivate(time));
    }

    private IEnumerator deactivate(float waitInSeconds)
    {
        yield return new WaitForSeconds(waitInSeconds);
        gameObject.SetActive(false);
    }
}
