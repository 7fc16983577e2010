/*
 * Destroys its whole GameObject time seconds after it is enabled. If the object is disabled first,
 * the coroutine stops and the countdown restarts on the next enable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TimedDestroyer : MonoBehaviour
{
    public float time;

    private void OnEnable()
    {
        StartCoroutine(destroy(time));
    }

    private IEnumerator destroy(float waitInSeconds)
    {
        yield return new WaitForSeconds(waitInSeconds);
        Destroy(gameObject);
    }
}
