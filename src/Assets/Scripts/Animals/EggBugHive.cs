/*
 * An animal that hatches bugs once its AI is turned on. It plays a crush animation and sound, then
 * 2.5 s later plays the hatch sound, particles and animation. One second after that it spawns six
 * copies of swarmBugPre at born1 through born6, and each spawn's AI starts 0.1 s later. A separate
 * coroutine calls kill 4 s after activation. Each spawn takes this hive's team, its pathfinding
 * main script and the AI mode, detection range, HP and damage multipliers from
 * masterOverrideScript.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EggBugHive : IAnimal {
    public IAnimal swarmBug1;
    public IAnimal swarmBug2;
    public IAnimal swarmBug3;
    public IAnimal swarmBug4;
    public IAnimal swarmBug5;
    public IAnimal swarmBug6;
    public IAnimal swarmBugPre;
    public Transform born1;
    public Transform born2;
    public Transform born3;
    public Transform born4;
    public Transform born5;
    public Transform born6;
    public AnimalPropsOverride masterOverrideScript;
    public ParticleSystem bornParticle;
    public Animator start;

    public AudioClip egg1;
    public AudioClip egg2;

    protected override void extraStartProcessing() {
    }

    /// <summary>
    /// Creates the spawn at the marker's position and rotation, sets its scale to 1 and parents it
    /// beside the hive. AI is turned off before setup, and the delayed coroutine turns it back on
    /// once the overrides are in place.
    /// </summary>
    private void createUnit(Transform pos) {
        IAnimal ob = (IAnimal)Instantiate(swarmBugPre, pos.position, pos.rotation);
        ob.transform.localScale = new Vector3(1, 1, 1);
        ob.transform.parent = transform.parent;
        IAnimal animalScript = (IAnimal)ob;
        animalScript.setTeam(getTeam());
        animalScript.turnOffAI();
        animalScript.pathFindingScript.setMainScript(pathFindingScript.getMainScript());
        animalScript.rigidBodyControlScript.setPrefabManager(null);
        animalScript.rigidBodyControlScript.init();
        AnimalPropsOverride animalOverrideScript = animalScript.GetComponent<AnimalPropsOverride>();
        
        animalOverrideScript.forceInit();
        animalOverrideScript.setAIMode(masterOverrideScript.getAIOverride());
        animalOverrideScript.setMaxDetectionRange(masterOverrideScript.getMaxDetectionRange());
        animalOverrideScript.setHPMultiplier(masterOverrideScript.getHPMultiplier());
        animalOverrideScript.setDamageMultiplier(masterOverrideScript.getDamageMultiplier());
        animalOverrideScript.setScale(1f);
        StartCoroutine(turnOnAIAndMoveAnim(0.1f, animalScript));
    }

    /// <summary>
    /// Applies the same team, pathfinding and override setup as createUnit to an existing animal,
    /// but leaves its AI off.
    /// </summary>
    private void initAnimal(IAnimal animalScript) {
        animalScript.transform.parent = transform.parent;
        animalScript.setTeam(getTeam());
        animalScript.turnOffAI();

        animalScript.pathFindingScript.setMainScript(pathFindingScript.getMainScript());
        animalScript.rigidBodyControlScript.setPrefabManager(null);
        animalScript.rigidBodyControlScript.init();
        AnimalPropsOverride animalOverrideScript = animalScript.GetComponent<AnimalPropsOverride>();
        animalOverrideScript.forceInit();
        animalOverrideScript.setAIMode(masterOverrideScript.getAIOverride());
        animalOverrideScript.setMaxDetectionRange(masterOverrideScript.getMaxDetectionRange());
        animalOverrideScript.setHPMultiplier(masterOverrideScript.getHPMultiplier());
        animalOverrideScript.setDamageMultiplier(masterOverrideScript.getDamageMultiplier());
        animalOverrideScript.setScale(1f);
    }

    /// <summary>
    /// Starts two independent timers: hatching and spawning finish at 3.5 s, spawned AI starts at
    /// about 3.6 s, and kill is called at 4 s.
    /// </summary>
    protected override void turnOnAIExtra() {
        start.CrossFade("Eggscrusher", 0.2f);
        AudioManager.addAudioJob(new AudioJob(egg1, born1.position, 0.8f, 0.7f));
        StartCoroutine(born(2.5f));
        StartCoroutine(kill(4f));
    }

    /// <summary>
    /// Both the sound and the spawns use the marker positions, and the six createUnit calls run in
    /// the same frame one second after the hatch effects.
    /// </summary>
    IEnumerator born(float waitTime) {
        yield return new WaitForSeconds(waitTime);
        AudioManager.addAudioJob(new AudioJob(egg2, born1.position, 0.8f, 0.7f));
        bornParticle.Play();
        start.CrossFade("EggsB", 0.2f);
        yield return new WaitForSeconds(1f);
        createUnit(born1);
        createUnit(born2);
        createUnit(born3);
        createUnit(born4);
        createUnit(born5);
        createUnit(born6);
    }

    /// <summary>
    /// Starts the spawn's AI and makes it scan for enemies immediately instead of waiting for its
    /// own scan.
    /// </summary>
    IEnumerator turnOnAIAndMoveAnim(float waitTime, IAnimal animalScript) {
        yield return new WaitForSeconds(waitTime);
        animalScript.turnOnAI();
        animalScript.enemySearcher.scanForEnemies();
    }

    /// <summary>
    /// Delayed wrapper around the inherited kill, started from turnOnAIExtra.
    /// </summary>
    IEnumerator kill(float waitTime) {
        yield return new WaitForSeconds(waitTime);
        kill();
    }

    /// <summary>
    /// The alive-count hooks are empty, so this hive changes no alive count through them.
    /// </summary>
    public override void decreaseAliveCount() {
    }

    protected override void extraFixedUpdateProcessing() {
    }

    public override float forcedMoveFinalDestinationSeparation() {
        return 0f;
    }

    public override int getPrefabIndex() {
        return 181;
    }

    public override float getPrice() {
        return 80f;
    }

    public override void increaseAliveCount() {
    }

    protected override float heightConsideredOffGround() {
        return 10000f;
    }

    protected override void hitTheGroundExtraProcessing() {
    }

    protected override void offTheGroundExtraProcessing() {
    }

    protected override void processingFallingExtraProcessing() {
    }

    /// <summary>
    /// Returns a zero direction and a zero height position, and getHeightReference below returns
    /// null.
    /// </summary>
    public override Vector3 forwardDirection() {
        return new Vector3(0f, 0f, 0f);
    }

    public override Vector3 getHeightReferencePos() {
        return new Vector3(0f, 0f, 0f);
    }

    public override Transform getHeightReference() {
        return null;
    }
}
