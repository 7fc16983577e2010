/*
 * Holds twelve preassigned bug actors and turns them into independent actors at start. Each bug is
 * reparented to the hive's parent, put on the hive's team with its AI off, and linked to the
 * hive's path-finding main script. It also gets a freshly initialized rigid body control and a
 * copy of the master override settings. Turning the hive's AI on schedules the hive's own kill 0.2
 * seconds later, and decreaseAliveCount destroys all twelve bug objects rather than counting
 * anything.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SwarmBugHive : IAnimal
{
    public IAnimal swarmBug1;
    public IAnimal swarmBug2;
    public IAnimal swarmBug3;
    public IAnimal swarmBug4;
    public IAnimal swarmBug5;
    public IAnimal swarmBug6;
    public IAnimal swarmBug7;
    public IAnimal swarmBug8;
    public IAnimal swarmBug9;
    public IAnimal swarmBug10;
    public IAnimal swarmBug11;
    public IAnimal swarmBug12;

    /// <summary>
    /// Source of the AI mode, detection range, HP multiplier and damage multiplier copied into
    /// every bug's own override script.
    /// </summary>
    public AnimalPropsOverride masterOverrideScript;

    protected override void extraStartProcessing() {
        initAnimal(swarmBug1);
        initAnimal(swarmBug2);
        initAnimal(swarmBug3);
        initAnimal(swarmBug4);
        initAnimal(swarmBug5);
        initAnimal(swarmBug6);
        initAnimal(swarmBug7);
        initAnimal(swarmBug8);
        initAnimal(swarmBug9);
        initAnimal(swarmBug10);
        initAnimal(swarmBug11);
        initAnimal(swarmBug12);
    }

    private void initAnimal(IAnimal animalScript) {
        // Moving the bug up to the hive's parent takes it out from under the hive, so it no longer
        // follows the hive's transform and is not destroyed with the hive object.
        animalScript.transform.parent = this.transform.parent;
        animalScript.setTeam(getTeam());
        animalScript.turnOffAI();

        animalScript.pathFindingScript.setMainScript(this.pathFindingScript.getMainScript());

        animalScript.rigidBodyControlScript.setPrefabManager(null);
        animalScript.rigidBodyControlScript.init();

        AnimalPropsOverride op = animalScript.GetComponent<AnimalPropsOverride>();
        // forceInit is called first so the override is initialized before the master values are
        // copied into it.
        op.forceInit();

        op.setAIMode(masterOverrideScript.getAIOverride());
        op.setMaxDetectionRange(masterOverrideScript.getMaxDetectionRange());
        op.setHPMultiplier(masterOverrideScript.getHPMultiplier());
        op.setDamageMultiplier(masterOverrideScript.getDamageMultiplier());

        // Scale is fixed at 1 whatever scale the master override holds.
        op.setScale(1.0f);
    }

    /// <summary>
    /// Any switch of the hive's AI to on ends the hive 0.2 seconds later; the wait runs as a
    /// coroutine in scaled game time and stops if the hive object is deactivated first.
    /// </summary>
    protected override void turnOnAIExtra() {
        StartCoroutine(kill(0.2f));
    }

    IEnumerator kill(float waitTime) {
        yield return new WaitForSeconds(waitTime);
        kill();
    }

    public override void decreaseAliveCount() {
        Destroy(swarmBug1.gameObject);
        Destroy(swarmBug2.gameObject);
        Destroy(swarmBug3.gameObject);
        Destroy(swarmBug4.gameObject);
        Destroy(swarmBug5.gameObject);
        Destroy(swarmBug6.gameObject);
        Destroy(swarmBug7.gameObject);
        Destroy(swarmBug8.gameObject);
        Destroy(swarmBug9.gameObject);
        Destroy(swarmBug10.gameObject);
        Destroy(swarmBug11.gameObject);
        Destroy(swarmBug12.gameObject);
    }

    protected override void extraFixedUpdateProcessing() { }

    public override float forcedMoveFinalDestinationSeparation() {
        return 0;
    }

    public override int getPrefabIndex() {
        return 86;
    }

    public override float getPrice() {
        return 0;
    }

    public override void increaseAliveCount() {
    }

    protected override float heightConsideredOffGround() {
        return 10000.0f;
    }

    protected override void hitTheGroundExtraProcessing() { }

    protected override void offTheGroundExtraProcessing() { }

    protected override void processingFallingExtraProcessing() { }

    public override Vector3 forwardDirection() {
        return new Vector3(0.0f, 0.0f, 0.0f);
    }

    public override Vector3 getHeightReferencePos() {
        return new Vector3(0.0f, 0.0f, 0.0f);
    }

    public override Transform getHeightReference() {
        return null;
    }
}
