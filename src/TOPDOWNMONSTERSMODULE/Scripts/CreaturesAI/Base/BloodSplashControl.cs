/*
 * On Start, passes the animal transform to bloodSplash, then starts its flow for bloodType after
 * startTime seconds and stops it after stopTime seconds, both counted from Start; if stopTime is
 * the smaller, the stop call comes first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class BloodSplashControl : MonoBehaviour {

  public Transform animal;
  public BloodType bloodType;
  public float startTime;
  public float stopTime;
  public BloodSplash bloodSplash;

  // Use this for initialization
  void Start() {
    bloodSplash.animal = animal;
    StartCoroutine(startBlood(startTime));
    StartCoroutine(stopBlood(stopTime));
  }
  
    IEnumerator startBlood(float waitTime) {
      yield return new WaitForSeconds(waitTime);
    bloodSplash.startBloodFlow(bloodType);
    }

    IEnumerator stopBlood(float waitTime) {
      yield return new WaitForSeconds(waitTime);
    bloodSplash.stopBloodFlow();
    }

}
