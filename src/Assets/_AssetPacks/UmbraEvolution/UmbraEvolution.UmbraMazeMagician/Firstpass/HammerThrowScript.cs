/*
 * Throws a hammer body from its held joint toward a point, then pulls it back and re-attaches it.
 * throwHammer frees the configurable joint, makes the body heavy, gravity-free and spinning, and
 * starts a timer. When the timer fires, callBackHammer adds drag and sets the pull-back flag.
 * FixedUpdate acts on that flag each physics step until this object is within 1 unit of
 * hammerConn. There catchHammer relocks the joint and restores the carried settings.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HammerThrowScript : MonoBehaviour
{
    public AudioClip catchSound;
    public Transform hammerConn;
    public GameObject hammerScript;
    public Rigidbody hammerRigidBody;
    public HammerMassScript hammerMassScript;
    public StateCopier hammerScriptStateCopier;
    public ConfigurableJoint hammerConnJoint;
    bool hammerThrown;
    bool hammerPullBack;

    private void FixedUpdate()
    {
        if (hammerPullBack)
        {
            // The force has a fixed strength of 15000 along the line from this object's position
            // to hammerConn. The flag is cleared before catchHammer is called, so the catch
            // happens once.
            hammerRigidBody.AddForce(Vector3.Normalize(hammerConn.position - transform.position) * 15000f);
            float dis = Vector3.Distance(hammerConn.position, transform.position);
            if (dis < 1f)
            {
                hammerPullBack = false;
                catchHammer();
            }
        }
    }

    public bool isHammerThrown()
    {
        return hammerThrown;
    }

    public bool isHammerPullingBack()
    {
        return hammerPullBack;
    }

    public void catchHammer()
    {
        // Restores the carried setup: 0.1 mass, gravity on, no drag, joint fully locked. The body
        // is snapped to hammerConn's position and rotation so the locked joint holds it there.
        AudioJob aj = new AudioJob(catchSound, transform.position, 1f, 0.5f);
        AudioManager.addAudioJob(aj);
        hammerThrown = false;
        hammerMassScript.enabled = true;
        hammerScriptStateCopier.enabled = true;
        hammerScript.SetActive(false);
        hammerRigidBody.mass = 0.1f;
        hammerRigidBody.drag = 0f;
        hammerRigidBody.angularDrag = 0f;
        hammerRigidBody.useGravity = true;
        hammerConnJoint.xMotion = ConfigurableJointMotion.Locked;
        hammerConnJoint.yMotion = ConfigurableJointMotion.Locked;
        hammerConnJoint.zMotion = ConfigurableJointMotion.Locked;
        hammerConnJoint.angularXMotion = ConfigurableJointMotion.Locked;
        hammerConnJoint.angularYMotion = ConfigurableJointMotion.Locked;
        hammerConnJoint.angularZMotion = ConfigurableJointMotion.Locked;
        hammerRigidBody.gameObject.transform.position = hammerConn.position;
        hammerRigidBody.gameObject.transform.eulerAngles = hammerConn.eulerAngles;
    }

    public void throwHammer(Vector3 target)
    {
        hammerThrown = true;
        hammerMassScript.enabled = false;
        hammerScriptStateCopier.enabled = false;
        hammerScript.SetActive(true);
        hammerRigidBody.mass = 150f;
        hammerRigidBody.drag = 0f;
        hammerRigidBody.angularDrag = 0f;
        hammerRigidBody.useGravity = false;
        hammerConnJoint.xMotion = ConfigurableJointMotion.Free;
        hammerConnJoint.yMotion = ConfigurableJointMotion.Free;
        hammerConnJoint.zMotion = ConfigurableJointMotion.Free;
        hammerConnJoint.angularXMotion = ConfigurableJointMotion.Free;
        hammerConnJoint.angularYMotion = ConfigurableJointMotion.Free;
        hammerConnJoint.angularZMotion = ConfigurableJointMotion.Free;
        // Speed is fixed at 35 toward the target, and the return timer is travel time plus 0.5 s.
        // A target 14 units away starts the pull back after 0.9 s.
        hammerRigidBody.angularVelocity = new Vector3(1000f, 0f, 0f);
        hammerRigidBody.velocity = Vector3.Normalize(target - transform.position) * 35f;
        float timeToWait = Vector3.Distance(target, transform.position) / 35f + 0.5f;
        StartCoroutine(callBackHammer(timeToWait));
    }

    /// <summary>
    /// Drag 3 and angular drag 1 slow the flight and the spin before the pull begins.
    /// </summary>
    IEnumerator callBackHammer(float waitTime)
    {

        yield return new WaitForSeconds(waitTime);
        hammerRigidBody.drag = 3f;
        hammerRigidBody.angularDrag = 1f;
        hammerPullBack = true;
    }
}
