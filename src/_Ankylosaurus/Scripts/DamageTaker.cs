/*
 * Receives hits for an animal and forwards them to its damage processor, which holds the team,
 * health and blood type. Trigger contact with a DamageInflictor-tagged collider turns the
 * attacker's speed into damage, while the dealDirectDamage overloads let other code apply amounts
 * directly. Calling deactivate blocks both paths.
 */
using UnityEngine;

public class DamageTaker : MonoBehaviour
{
    public float damageResistance;
    public GameObject damageProcessorObject;
    IDamageTakerProcessor damageProcessor;
    bool active = true;
    float nextTimeCanTakeDamage;
    // Start is called before the first frame update
    void Start()
    {
        damageProcessor = damageProcessorObject.GetComponent<IDamageTakerProcessor>();
    }
    private void OnTriggerEnter(Collider other)
    {
        if (active&&other.tag == "DamageInflictor") {
            DamageInflicter component = other.GetComponent<DamageInflicter>();
            // The 0.2 s lockout counts across all attackers, so a second inflicter touching within
            // that window deals nothing.
            if (component.isAlive() && component.getTeam()!= damageProcessor.getTeam()&&Time.timeSinceLevelLoad> nextTimeCanTakeDamage) {
                nextTimeCanTakeDamage = Time.timeSinceLevelLoad + 0.2f;
                // Linear plus angular speed, divided by resistance and then scaled: speeds 6 and 2
                // with resistance 4 and multiplier 1.5 give (6 + 2) / 4 × 1.5 = 3.
                float totalDamage = other.attachedRigidbody.velocity.magnitude + other.attachedRigidbody.angularVelocity.magnitude;
                totalDamage = totalDamage / damageResistance;
                totalDamage = totalDamage * component.damageMultiplier;
                damageProcessor.processDamage(totalDamage, other.attachedRigidbody.GetHashCode(), component.getAnimal());
            }
        }
    }
    public IAnimal getAnimalScript() {
        return damageProcessor.getAnimalScript();
    }
    public int getTeam() {
        return damageProcessor.getTeam();
    }
    public BloodType getBloodType() {
        return damageProcessor.getBloodType();
    }
    public bool isAnimalAlive() {
        return damageProcessor.getHealth() > 0f;
    }
    public void dealDirectDamage(float totalDamage, Rigidbody damageInflicterRigidBody, IAnimal animal) {
        if (active) {
            damageProcessor.processDamage(totalDamage, damageInflicterRigidBody.GetHashCode(), animal);
        }
    }
    public void dealDirectDamage(float totalDamage, IAnimal animal) {
        if (active) {
            damageProcessor.processDamage(totalDamage, Util.rand(0, 10000), animal);
        }
    }
    public void deactivate() {
        active = false;
    }
}
