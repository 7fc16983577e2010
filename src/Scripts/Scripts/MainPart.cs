/*
 * Each time the object becomes active, hides its six buttons and turns them back on one at a time,
 * 0.03 s apart: button1 after no delay and button6 after 0.15 s, so they appear in a staggered
 * order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainPart : MonoBehaviour
{
    public GameObject button1;
    public GameObject button2;
    public GameObject button3;
    public GameObject button4;
    public GameObject button5;
    public GameObject button6;

    void OnEnable()
    {
        // Hiding first matters on re-enable: buttons still active from the last showing would
        // otherwise appear all at once instead of one after another.
        button1.SetActive(false);
        button2.SetActive(false);
        button3.SetActive(false);
        button4.SetActive(false);
        button5.SetActive(false);
        button6.SetActive(false);

        StartCoroutine(this.enable(0.00f, this.button1));
        StartCoroutine(this.enable(0.03f, this.button2));
        StartCoroutine(this.enable(0.06f, this.button3));
        StartCoroutine(this.enable(0.09f, this.button4));
        StartCoroutine(this.enable(0.12f, this.button5));
        StartCoroutine(this.enable(0.15f, this.button6));
    }

    IEnumerator enable(float waitTime, GameObject obiekt)
    {
        yield return new WaitForSeconds(waitTime);
        obiekt.SetActive(true);
    }
}
