/*
 * On enable, casts a ray straight down up to 50 units onto groundLayers and, on a hit, schedules
 * nine blood decals: one at the hit point and eight around it on the axes and diagonals. Each
 * decal appears after a delay of sqrt(2 × distance / 4.9) plus random jitter, so a hit 9.8 units
 * below spawns after 2 s plus up to timeVariance. Decals are parented to this object and removed
 * after 7 to 10 s, and the object destroys itself 11 s after enabling, taking any remaining
 * children with it. With no ground hit, only the self-destroy runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class BloodExplosion : MonoBehaviour {
  
  public BloodType bloodType;
  public LayerMask groundLayers;
  public GameObject redBloodPrefab;
  public GameObject insectBloodPrefab;
  public float bloodSeparation;
  public float timeVariance;
  RaycastHit hit;

  void OnEnable() {
    if (Physics.Raycast(transform.position, Vector3.down, out hit, 50, groundLayers)) {
     
      StartCoroutine(createBlood(Mathf.Sqrt(2f*hit.distance/4.9f)+Random.Range(0, timeVariance), hit.point + new Vector3(0, 0.1f, 0)));

      // Each offset axis is 0.5 to 1 times bloodSeparation, 0.1 above the hit point.
      StartCoroutine(createBlood(Mathf.Sqrt(2f*hit.distance/4.9f)+Random.Range(0, timeVariance), hit.point + new Vector3(bloodSeparation * Random.Range(.5f, 1), .1f, 0)));
      StartCoroutine(createBlood(Mathf.Sqrt(2f*hit.distance/4.9f)+Random.Range(0, timeVariance), hit.point + new Vector3(-bloodSeparation * Random.Range(.5f, 1), .1f, 0)));
      StartCoroutine(createBlood(Mathf.Sqrt(2f*hit.distance/4.9f)+Random.Range(0, timeVariance), hit.point + new Vector3(0, .1f, bloodSeparation * Random.Range(.5f, 1))));
      StartCoroutine(createBlood(Mathf.Sqrt(2f*hit.distance/4.9f)+Random.Range(0, timeVariance), hit.point + new Vector3(0, .1f ,-bloodSeparation * Random.Range(.5f, 1))));

      StartCoroutine(createBlood(Mathf.Sqrt(2f*hit.distance/4.9f)+Random.Range(0, timeVariance), hit.point + new Vector3(bloodSeparation * Random.Range(.5f, 1), .1f, bloodSeparation * Random.Range(.5f, 1))));
      StartCoroutine(createBlood(Mathf.Sqrt(2f*hit.distance/4.9f)+Random.Range(0, timeVariance), hit.point + new Vector3(bloodSeparation * Random.Range(.5f, 1), .1f, -bloodSeparation * Random.Range(.5f, 1))));
      StartCoroutine(createBlood(Mathf.Sqrt(2f*hit.distance/4.9f)+Random.Range(0, timeVariance), hit.point + new Vector3(-bloodSeparation * Random.Range(.5f, 1), .1f, bloodSeparation * Random.Range(.5f, 1))));
      StartCoroutine(createBlood(Mathf.Sqrt(2f*hit.distance/4.9f)+Random.Range(0, timeVariance), hit.point + new Vector3(-bloodSeparation * Random.Range(.5f, 1), .1f, -bloodSeparation * Random.Range(.5f, 1))));
    }

    // Coroutines stop with the object, so a decal whose delay exceeds 11 s never appears.
    StartCoroutine(selfDestroy(11f));

  }

  IEnumerator createBlood(float waitTime, Vector3 position) {
    yield return new WaitForSeconds(waitTime);

    // NONE skips spawning, though the delay still elapses.
    if (bloodType != BloodType.NONE){

      GameObject blood = null;
      if (bloodType == BloodType.RED_BLOOD){
        // The integer overload of Random.Range gives a whole-degree spin from 0 to 179 about the
        // decal's axis after the 90-degree tilt.
        blood = Instantiate(redBloodPrefab, position, Quaternion.Euler(90, 0, (float)Random.Range(0, 180)));        
      }else if (bloodType == BloodType.INSECT_BLOOD){
        blood = Instantiate(insectBloodPrefab, position, Quaternion.Euler(90, 0, (float)Random.Range(0, 180)));        
      }

      // Scales each decal by a random 1 to 2 times its prefab scale.
      blood.transform.localScale = blood.transform.localScale * Random.Range(1f, 2f);
      blood.transform.parent = transform;

      StartCoroutine(removeBlood(7f + Random.Range(0, 3f), blood));

    }

  }

  IEnumerator removeBlood(float waitTime, GameObject blood){
    yield return new WaitForSeconds(waitTime);

    Destroy(blood);
  }

  IEnumerator selfDestroy(float waitTime) {
    yield return new WaitForSeconds(waitTime);
    Destroy(gameObject);
  }

}
