/*
 * Fires a two-rocket volley from the backpack on a fixed timeline. shoot plays the arm-up sound
 * and animation and shows both dummy rockets. At 2.35 s and 2.65 s, each dummy is hidden and a
 * real Rocket prefab is spawned at the dummy's pose. Each new rocket gets the target, the owning
 * animal and the current damage multiplier, and is parented under rocky. At 3.5 s the arm goes
 * back down.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RocketsBackpack : DetachableWeapon {

    public Transform rocky;
    public IAnimal rockyScript;
    public Animator backpackAnimator;
    public GameObject rocketRef1;
    public GameObject rocketRef2;
    public GameObject rocketPrefab;
    public AudioClip rocketBackpackArmUpSound;
    public AudioClip rocketBackpackArmDownSound;
    /// <summary>
    /// Read when each rocket spawns rather than when shoot is called, so a change made during the
    /// 2.35 s wind-up still applies.
    /// </summary>
    float damageMultiplier = 1.0f;

    public void shoot(GameObject targetPos) {
        AudioManager.addAudioJob(new AudioJob(rocketBackpackArmUpSound, transform.position, 0.5f, 0.7f));
        backpackAnimator.Play("BackpackArmUp");
        rocketRef1.SetActive(true);
        rocketRef2.SetActive(true);
        StartCoroutine(launchRocket1(2.35f, targetPos));
        StartCoroutine(launchRocket2(2.65f, targetPos));
        StartCoroutine(backpackArmDown(3.5f));
    }

    public void setDamageMultiplier(float multiplier) {
        damageMultiplier = multiplier;
    }

    IEnumerator launchRocket1(float waitTime, GameObject target) {
        yield return new WaitForSeconds(waitTime);
        rocketRef1.SetActive(false);
        GameObject newRocket = Instantiate(rocketPrefab, rocketRef1.transform.position, rocketRef1.transform.rotation);
        Rocket rocket = newRocket.GetComponent<Rocket>();
        rocket.setTarget(target);
        rocket.setAnimal(rockyScript);
        rocket.overrideDamage(damageMultiplier);
        // The target is the object passed to shoot, captured at that moment.
        newRocket.transform.parent = rocky;
    }

    IEnumerator launchRocket2(float waitTime, GameObject target) {
        yield return new WaitForSeconds(waitTime);
        rocketRef2.SetActive(false);
        GameObject newRocket = Instantiate(rocketPrefab, rocketRef2.transform.position, rocketRef2.transform.rotation);
        Rocket rocket = newRocket.GetComponent<Rocket>();
        rocket.setTarget(target);
        rocket.setAnimal(rockyScript);
        rocket.overrideDamage(damageMultiplier);
        newRocket.transform.parent = rocky;
    }

    IEnumerator backpackArmDown(float waitTime) {
        yield return new WaitForSeconds(waitTime);
        AudioManager.addAudioJob(new AudioJob(rocketBackpackArmDownSound, transform.position, 0.5f, 0.7f));
        backpackAnimator.Play("BackpackArmDown");
    }
}
