/*
 * Each test opens a fresh sandbox, places units as the player does and then either calls a unit's
 * damage processor directly or plays the physics engine's part with touch() on a trigger and the
 * victim's flesh collider. Time moves only through Engine.RunSeconds and Engine.Step, so every
 * wait is part of what is checked. The engine and the battle statics are reset before each test,
 * and every test ends by asserting that no watched script logged an exception.
 */
using System;
using UnityEngine;
using Xunit;

// The rules a battle rests on: damage and death, the sandbox's multipliers, venom and immunity, the enemy search.
public class DamageRulesTests : GameTest
{
    [Fact]
    public void HitsFromOneHitterLandOncePerQuarterSecondAndTurnTheVictimOnItsAttacker()
    {
        open();
        // Team 1 at the origin and team 2 at 150 on x, which is outside the piranha's detection
        // range.
        IAnimal piranha = place(UnitPrefabs.PIRANHA, 1, new Vector3(0f, 0f, 0f));
        IAnimal spider = place(UnitPrefabs.SABRE_TOOTHED_SPIDER, 2, new Vector3(150f, 0f, 0f));
        // The same 0.6 s wait the enemy-search test uses before it asks the searcher.
        Engine.RunSeconds(0.6f);
        IDamageTakerProcessor health = piranha.getDamageProcessor();
        Assert.Null(piranha.enemySearcher.getClosestEnemy()); // out of detection range

        // The first hit from hitter 1 lands (240 to 210), the repeat from hitter 1 in the same
        // instant is dropped, and hitter 2 lands (210 to 180).
        health.processDamage(30f, 1, spider);
        health.processDamage(30f, 1, spider);
        health.processDamage(30f, 2, spider);
        Assert.Equal(180f, health.getHealth());
        // Being hit makes the attacker the closest enemy, even though it is out of range.
        Assert.Same(spider.animalInfo, piranha.enemySearcher.getClosestEnemy());

        // 0.3 s is past the quarter second, so hitter 1 lands again: 180 - 30 = 150.
        Engine.RunSeconds(0.3f);
        health.processDamage(30f, 1, spider);
        Assert.Equal(150f, health.getHealth());
        // 150 / 240 = 0.625, compared to 4 decimal places.
        Assert.Equal(150f / 240f, piranha.getMainHealthRatio(), 4);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void DeathTakesTheUnitOutOfTheBattleAndDecidesTheDeathMatch()
    {
        open();
        IAnimal player = place(UnitPrefabs.SABRE_TOOTHED_SPIDER, 1, new Vector3(0f, 0f, 0f));
        IAnimal enemy = place(UnitPrefabs.PIRANHA, 2, new Vector3(5f, 0f, 0f));
        Assert.False(SandboxVictoryChecker.enemyArmiesDefeated());
        // Taken before the kill, because the unit's own reference reads as null once Unity
        // destroys it.
        GameObject enemyBody = ((Piranha)enemy).mainRigidBody.gameObject;
        GameObject enemyJaw = ((Piranha)enemy).jawBite.gameObject;

        enemy.kill();
        // Damage after death must leave health at 0 and must not throw.
        enemy.getDamageProcessor().processDamageExtra(10f);
        // One frame for the destruction to take effect.
        Engine.Step();

        Assert.Equal(0f, enemy.getDamageProcessor().getHealth());
        Assert.Equal(new[] { player }, IAnimal.getAnimalRegister());
        // The unit script and the jaw are destroyed by Unity's overloaded ==, while the body
        // object remains.
        Assert.True(enemy == null && enemyJaw == null && enemyBody != null);
        Assert.Null(enemyBody.GetComponentInChildren<DamageTaker>());
        Assert.True(SandboxVictoryChecker.enemyArmiesDefeated());
        Assert.True(SandboxVictoryChecker.playerHasAnArmy());

        // 600 is more than the spider's 500 health, and the player's army is gone without waiting
        // a frame.
        player.getDamageProcessor().processDamageExtra(600f);
        Assert.False(SandboxVictoryChecker.playerHasAnArmy());
        Assert.Empty(exceptions);
    }

    [Fact]
    public void SandboxMultipliersScaleHealthAndAttack()
    {
        open();
        // The multipliers are read when a unit is placed, so they are set back to 1 before the
        // spider is placed and the spider keeps its normal health.
        type(scene.unitPropertiesPopUp.hpMultiplierInput, "2");
        type(scene.unitPropertiesPopUp.attackMultiplierInput, "3");
        IAnimal piranha = place(UnitPrefabs.PIRANHA, 1, new Vector3(0f, 0f, 0f));
        type(scene.unitPropertiesPopUp.hpMultiplierInput, "1");
        type(scene.unitPropertiesPopUp.attackMultiplierInput, "1");
        IAnimal spider = place(UnitPrefabs.SABRE_TOOTHED_SPIDER, 2, new Vector3(0f, 0f, 2.5f));
        // 2 × 240 = 480, and the ratio of 1 shows that the maximum was scaled as well.
        Assert.Equal(480f, piranha.getDamageProcessor().getHealth());
        Assert.Equal(1f, piranha.getMainHealthRatio());

        touch(((Piranha)piranha).jawBite, flesh(spider));
        Engine.RunSeconds(0.1f);
        // 3 × 100 / 5 = 60, so the bite leaves 500 - 60 = 440.
        Assert.Equal(500f - 3f * 100f / 5f, spider.getDamageProcessor().getHealth());
        Assert.Empty(exceptions);
    }

    [Fact]
    public void AUnitPlacedNotToChaseIdlesUntilAnEnemyComesWithinRange()
    {
        open();
        // Only the piranha is placed in this mode, because the value is set back to 0 before the
        // spider is placed.
        scene.unitPropertiesPopUp.aiModeInput.value = 1; // "Do not chase"
        IAnimal piranha = place(UnitPrefabs.PIRANHA, 1, new Vector3(0f, 0f, 0f));
        scene.unitPropertiesPopUp.aiModeInput.value = 0;
        IAnimal spider = place(UnitPrefabs.SABRE_TOOTHED_SPIDER, 2, new Vector3(150f, 0f, 0f)); // out of detection range
        // The AI runs only once the battle starts.
        startBattle();
        Engine.RunSeconds(1f);

        Assert.Equal(AIMode.IDLE, piranha.getCurrentAIMode());
        Assert.Equal(AIMode.ENEMY_SEARCH, spider.getCurrentAIMode());
        Assert.Empty(exceptions);
    }

    [Theory]
    [InlineData(UnitPrefabs.SABRE_TOOTHED_SPIDER, null, true)] // the spider's own immunity to its venom
    [InlineData(UnitPrefabs.PIRANHA, null, false)]
    [InlineData(UnitPrefabs.PIRANHA, typeof(KomodoDragonVenomImmunities), false)] // immune to another venom only
    public void VenomKillsUnlessTheVictimIsImmune(int victimIndex, Type immunity, bool survives)
    {
        open();
        IAnimal spider = place(UnitPrefabs.SABRE_TOOTHED_SPIDER, 1, new Vector3(0f, 0f, 0f));
        IAnimal victim = place(victimIndex, 2, new Vector3(0f, 0f, 2.5f));
        // The immunity component is added by its type, before the bite.
        if (immunity != null) victim.gameObject.AddComponent(immunity);
        float fullHealth = victim.getDamageProcessor().getHealth();

        touch(((SaberToothedSpider)spider).venomInjector, flesh(victim));
        // The venom's child object is attached in every case, even to an immune victim.
        Assert.NotNull(victim.transform.Find("VenomInflicter"));
        Engine.RunSeconds(3f);

        Assert.Equal(survives, victim.isAlive());
        // The value is clamped at 0, so the case holds whether the venom leaves health at zero or
        // below it.
        Assert.Equal(survives ? fullHealth : 0f, Math.Max(0f, victim.getDamageProcessor().getHealth()));
        // The victim is team 2's only unit, so its death alone decides this.
        Assert.Equal(!survives, SandboxVictoryChecker.enemyArmiesDefeated());
        Assert.Empty(exceptions);
    }

    [Fact]
    public void OnlyUnitsOfAnotherTeamAreEnemiesAndTheClosestIsKeptWhileAlive()
    {
        open();
        IAnimal searcher = place(UnitPrefabs.SABRE_TOOTHED_SPIDER, 1, new Vector3(0f, 0f, 0f));
        IAnimal ally = place(UnitPrefabs.SABRE_TOOTHED_SPIDER, 1, new Vector3(2f, 0f, 0f));
        IAnimal far = place(UnitPrefabs.PIRANHA, 2, new Vector3(0f, 0f, 20f));
        IAnimal near = place(UnitPrefabs.PIRANHA, 3, new Vector3(0f, 0f, 10f));
        Engine.RunSeconds(0.6f);
        // Team 3 counts as an enemy too; near, at 10 on z, beats far at 20.
        Assert.Same(near.animalInfo, searcher.enemySearcher.getClosestEnemy());
        VenomInjector fangs = ((SaberToothedSpider)searcher).venomInjector;
        // An ally's flesh must not be pierced.
        touch(fangs, flesh(ally));
        Assert.False(fangs.isItPiercing());

        // Near is at 10, beyond the new range of 5, yet it stays chosen while it lives.
        searcher.GetComponent<AnimalPropsOverride>().setMaxDetectionRange(5f);
        Engine.RunSeconds(0.6f);
        Assert.Same(near.animalInfo, searcher.enemySearcher.getClosestEnemy());

        near.kill();
        Engine.RunSeconds(0.6f);
        // Far, at 20, is outside the range of 5, so nothing replaces near.
        Assert.Null(searcher.enemySearcher.getClosestEnemy());
        Assert.True(far.isAlive());
        Assert.Empty(exceptions);
    }

    [Theory]
    [InlineData(true, AIMode.FIGHT)]
    [InlineData(false, AIMode.ENEMY_SEARCH)] // nothing beneath: the unit is falling and its AI waits
    public void AGroundUnitFightsOnlyWithGroundBeneathIt(bool ground, AIMode expected)
    {
        open();
        IAnimal spider = place(UnitPrefabs.SABRE_TOOTHED_SPIDER, 1, new Vector3(0f, 0f, 0f));
        IAnimal piranha = place(UnitPrefabs.PIRANHA, 2, new Vector3(0f, 0f, 2.5f));
        // In the false case the ground object is switched off, leaving nothing under the spider.
        scene.ground.gameObject.SetActive(ground);
        Engine.RunSeconds(0.5f); // the ground checks run before the battle too, with the AI off
        startBattle();
        Engine.RunSeconds(1f);

        Assert.Equal(expected, spider.getCurrentAIMode());
        Assert.Equal(AIMode.FIGHT, piranha.getCurrentAIMode()); // a fish needs no ground
        Assert.Empty(exceptions);
    }
}
