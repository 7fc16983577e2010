using UnityEngine;
using Xunit;

// Every family of units fights in the sandbox: two units of a family, of two teams, placed within reach the player's
// way (the victim in front of the attacker: units are placed facing -z), find each other once the battle starts, and
// one's attack lands on the other. The CommandoBo's attack is his gun, which he fires by himself (nothing to strike with).
public class UnitFamiliesTests : GameTest
{
    [Theory]
    [InlineData(UnitPrefabs.SALTWATER_CROCODILE)]
    [InlineData(UnitPrefabs.MINOTAUR_NEW)]
    [InlineData(UnitPrefabs.BERSERKER_GORILLA)]
    [InlineData(UnitPrefabs.QUADRIPED_BASE)]
    [InlineData(UnitPrefabs.WATER_BUFFALO)]
    [InlineData(UnitPrefabs.WYVERN)]
    [InlineData(UnitPrefabs.PTERANODON)]
    [InlineData(UnitPrefabs.FLYING_BUG)]
    [InlineData(UnitPrefabs.DRAGON_RIDE)]
    [InlineData(SandboxScene.COMMANDO_BO)]
    public void TwoUnitsOfTheFamilyFindEachOtherAndOnesAttackLands(int prefabIndex)
    {
        open();
        SaveManager.Instance.MakeItemAvailable(prefabIndex); // the maze's shop sells the pteranodon: bought
        IAnimal attacker = place(prefabIndex, 1, new Vector3(0f, 0f, 0f));
        IAnimal victim = place(prefabIndex, 2, new Vector3(0f, 0f, -3f));
        startBattle();
        // The loop waits up to 300 frames for the attacker to reach FIGHT and stops as soon as it
        // does.
        for (int frame = 0; frame < 300 && attacker.getCurrentAIMode() != AIMode.FIGHT; frame++) Engine.Step();
        Assert.Equal(AIMode.FIGHT, attacker.getCurrentAIMode());
        Assert.Same(victim, attacker.enemySearcher.getClosestEnemy().getAnimalScript());

        // Health is read before the strike so that any drop counts as a hit.
        float health = victim.getDamageProcessor().getHealth();
        strike(attacker, victim);
        Engine.RunSeconds(1f);
        for (int frame = 0; frame < 300 && victim.getDamageProcessor().getHealth() == health; frame++) Engine.Step(); // a gun fires after its grenade
        Assert.True(victim.getDamageProcessor().getHealth() < health);

        // Its death: the ragdoll goes limp, the blood pool spreads.
        victim.getDamageProcessor().processDamage(100000f, attacker.GetHashCode(), attacker);
        // Four seconds for the ragdoll and the blood pool to run; any exception they throw fails
        // the test.
        Engine.RunSeconds(4f);
        Assert.False(victim.isAlive());
        Assert.Empty(exceptions);
    }

    // The physics engine's part where the attacker's weapons reach the victim's flesh (its first DamageTaker): a bite or
    // a blade, a trigger of its own, is entered by the flesh; a striking limb (a DamageInflicter) enters the flesh's
    // trigger at the speed of its swing. A weapon whose collider is off reaches nothing.
    static void strike(IAnimal attacker, IAnimal victim)
    {
        Collider body = flesh(victim);
        foreach (Collider weapon in attacker.GetComponentsInChildren<Collider>())
        {
            if (!weapon.enabled) continue;
            if (weapon.GetComponent<DamageInflicter>() != null)
            {
                // A limb's strike is counted by the speed of its swing, so it is given a speed
                // before it touches the flesh.
                weapon.attachedRigidbody.velocity = new Vector3(0f, 0f, 5f);
                touch(body, weapon);
            }
            else if (weapon.isTrigger && weapon.GetComponent<DamageTaker>() == null)
            {
                touch(weapon, body);
            }
        }
    }
}
