/*
 * Decides each frame where motionTargetEffective goes. It is either copied straight onto
 * motionTarget, or moved by its NavMeshAgent toward motionTarget. The direct copy happens in
 * REPLAY mode, when disabled, when no main script has been set or it reports pathfinding mode 1,
 * when the animal is under FPS control, and when within minDistance. Otherwise the agent is
 * repositioned and given a new destination once per interval. setMainScript must be called before
 * any agent pathing happens.
 */
using UnityEngine;
using UnityEngine.AI;

public class Pathfinding : MonoBehaviour {

    public Transform positionRef;
    public Transform motionTarget;
    public Transform motionTargetEffective;

    public float agentOffset;
    public float agentSpeed;
    public float minDistance;

    public bool disabled;

    float interval = 0.2f;

    public GameObject animalObject;
    IAnimal animalScript;
    IFPSAnimControl fpsAnimControl;

    NavMeshAgent navMeshAgent;
    SandboxMainScript mainScript;

    float nextTimeFindPath;
    bool justPathed;

    void Start() {
        animalScript = animalObject.GetComponent<IAnimal>();
        fpsAnimControl = animalObject.GetComponent<IFPSAnimControl>();
        navMeshAgent = motionTargetEffective.GetComponent<NavMeshAgent>();
        navMeshAgent.speed = agentSpeed;
        // Starts each instance at a random point between 0 and interval, so many agents spread
        // their path requests over time.
        nextTimeFindPath = Random.Range(0, interval);
    }

    void Update() {

        if (animalScript.getCurrentActivityMode() != ActivityMode.REPLAY) {
            if (disabled || mainScript == null || mainScript.getPathFinding() == 1 || (fpsAnimControl != null && fpsAnimControl.checkIsFPS())) {
                motionTargetEffective.position = motionTarget.position;
                return;
            }
            if (Vector3.Distance(positionRef.position, motionTarget.position) > minDistance) {
                // On the frame after a repath, if the agent is more than 1 unit away horizontally
                // from the point agentOffset ahead of positionRef, it is warped there and the
                // destination is set again. Example: with agentOffset 2, that point lies 2 units
                // along forwardDirection.
                if (justPathed) {
                    justPathed = false;
                    if (Util.getDistance2D(navMeshAgent.transform.position, positionRef.position + (animalScript.forwardDirection() * agentOffset)) > 1.0f) {
                        navMeshAgent.Warp(positionRef.position + (animalScript.forwardDirection() * agentOffset));
                        navMeshAgent.destination = motionTarget.position;
                    }
                }
                if (Time.timeSinceLevelLoad > nextTimeFindPath) {
                    nextTimeFindPath = Time.timeSinceLevelLoad + interval;
                    // Every 0.2 s, snaps the agent's transform to the offset point ahead of the
                    // animal and re-targets it. It also flags the next frame for the distance
                    // check.
                    navMeshAgent.transform.position = positionRef.position + (animalScript.forwardDirection() * agentOffset);
                    navMeshAgent.destination = motionTarget.position;
                    justPathed = true;
                }
            } else {
                motionTargetEffective.position = motionTarget.position;
            }
        } else {
            motionTargetEffective.position = motionTarget.position;
        }
    }

    public void enableAgent() {
        // Enabling is refused under the same main-script conditions that make Update bypass the
        // agent.
        if (navMeshAgent != null && mainScript != null && mainScript.getPathFinding() != 1) {
            navMeshAgent.enabled = true;
        }
    }

    public void disableAgent() {
        if (navMeshAgent != null) {
            navMeshAgent.enabled = false;
        }
    }

    public SandboxMainScript getMainScript() {
        return mainScript;
    }

    public void setMainScript(SandboxMainScript script) {
        mainScript = script;
    }

}
