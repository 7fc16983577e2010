/*
 * Manages the club's availability and its animations, and turns it into a loose physics object
 * once its owner is gone. Each action clears readyForUse and a coroutine sets it back later. A
 * throw blocks for 3 seconds and re-shows the club after 2, while a hit preparation blocks for 1
 * second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DamnedOgreClub: MonoBehaviour
{
    public Transform damnedOgre;
    public DamnedOgre damnedOgreScript;
    public Animator clubAnimator;

    bool readyForUse = true;

    private void Update()
    {
        // When the owner is missing or dead, the club is moved under the given transform and given
        // a Rigidbody of mass 2. This component then removes itself so the change happens only
        // once.
        if (damnedOgreScript == null || !damnedOgreScript.isAlive())
        {
            transform.parent = damnedOgre;
            Rigidbody newRigBody = gameObject.AddComponent<Rigidbody>();
            newRigBody.mass = 2;
            newRigBody.angularDrag = 0.05f;
            
            Destroy(this);
        }
    }
    
    public void throwClub()
    {
        // Calls while not ready are ignored, which is why the owner can call this every frame.
        if (readyForUse)
        {
            readyForUse = false;
            
            clubAnimator.Play("ClubThrow");
            StartCoroutine(recreateClub(2f));
            StartCoroutine(markClubAsReady(3f));
        }
    }

    public void prepareForHit(int type)
    {
        if (readyForUse)
        {
            readyForUse = false;

            if (type == 1)
            {
                clubAnimator.Play("ClubPrepareForHit1");
            }
            else
            {
                clubAnimator.Play("ClubPrepareForHit2");
            }

            StartCoroutine(markClubAsReady(1f));
        }
    }

    public bool ready()
    {
        return readyForUse;
    }
    
    private IEnumerator recreateClub(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        clubAnimator.Play("ClubAppear");
    }

    private IEnumerator markClubAsReady(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        readyForUse = true;
    }
}
