using System;
using UnityEngine;
using Xunit;

// The rules a battle rests on: damage and death, the sandbox's multipliers, venom and immunity, the enemy search.
public class DamageRulesTests : GameTest
{
    [Fact]
    public void HitsFromOneHitterLandOncePerQuarterSecondAndTurnTheVictimOnItsAttacker()
    {
        Battlefield field = Battlefield.Open();
        IAnimal piranha = UnitPrefabs.Create(UnitPrefabs.PIRANHA, 1, new Vector3(0f, 0f, 0f), field.mainScript);
        IAnimal spider = UnitPrefabs.Create(UnitPrefabs.SABRE_TOOTHED_SPIDER, 2, new Vector3(150f, 0f, 0f), field.mainScript);
        Engine.RunSeconds(0.6f);
        IDamageTakerProcessor health = piranha.getDamageProcessor();
        Assert.Null(piranha.enemySearcher.getClosestEnemy()); // out of detection range

        health.processDamage(30f, 1, spider);
        health.processDamage(30f, 1, spider);
        health.processDamage(30f, 2, spider);
        Assert.Equal(180f, health.getHealth());
        Assert.Same(spider.animalInfo, piranha.enemySearcher.getClosestEnemy());

        Engine.RunSeconds(0.3f);
        health.processDamage(30f, 1, spider);
        Assert.Equal(150f, health.getHealth());
        Assert.Equal(150f / 240f, piranha.getMainHealthRatio(), 4);
        Assert.Empty(field.exceptions);
    }

    [Fact]
    public void DeathTakesTheUnitOutOfTheBattleAndDecidesTheDeathMatch()
    {
        Battlefield field = Battlefield.Open();
        IAnimal player = UnitPrefabs.Create(UnitPrefabs.SABRE_TOOTHED_SPIDER, 1, new Vector3(0f, 0f, 0f), field.mainScript);
        IAnimal enemy = UnitPrefabs.Create(UnitPrefabs.PIRANHA, 2, new Vector3(5f, 0f, 0f), field.mainScript);
        Engine.Step();
        Assert.False(SandboxVictoryChecker.enemyArmiesDefeated());
        GameObject enemyBody = ((Piranha)enemy).mainRigidBody.gameObject;
        GameObject enemyJaw = ((Piranha)enemy).jawBite.gameObject;

        enemy.kill();
        enemy.getDamageProcessor().processDamageExtra(10f);
        Engine.Step();

        Assert.Equal(0f, enemy.getDamageProcessor().getHealth());
        Assert.Equal(new[] { player }, IAnimal.getAnimalRegister());
        Assert.True(enemy == null && enemyJaw == null && enemyBody != null);
        Assert.Null(enemyBody.GetComponentInChildren<DamageTaker>());
        Assert.True(SandboxVictoryChecker.enemyArmiesDefeated());
        Assert.True(SandboxVictoryChecker.playerHasAnArmy());

        player.getDamageProcessor().processDamageExtra(600f);
        Assert.False(SandboxVictoryChecker.playerHasAnArmy());
        Assert.Empty(field.exceptions);
    }

    [Fact]
    public void SandboxMultipliersScaleHealthAndAttack()
    {
        Battlefield field = Battlefield.Open();
        IAnimal piranha = UnitPrefabs.Create(UnitPrefabs.PIRANHA, 1, new Vector3(0f, 0f, 0f), field.mainScript);
        IAnimal spider = UnitPrefabs.Create(UnitPrefabs.SABRE_TOOTHED_SPIDER, 2, new Vector3(0f, 0f, 2.5f), field.mainScript);
        AnimalPropsOverride props = piranha.GetComponent<AnimalPropsOverride>();
        props.setHPMultiplier(2f);
        props.setDamageMultiplier(3f);
        Engine.RunSeconds(0.2f);
        Assert.Equal(480f, piranha.getDamageProcessor().getHealth());
        Assert.Equal(1f, piranha.getMainHealthRatio());

        Battlefield.touch(((Piranha)piranha).jawBite, Battlefield.flesh(spider));
        Engine.RunSeconds(0.1f);
        Assert.Equal(500f - 3f * 100f / 5f, spider.getDamageProcessor().getHealth());
        Assert.Empty(field.exceptions);
    }

    [Theory]
    [InlineData(UnitPrefabs.SABRE_TOOTHED_SPIDER, null, true)] // the spider's own immunity to its venom
    [InlineData(UnitPrefabs.PIRANHA, null, false)]
    [InlineData(UnitPrefabs.PIRANHA, typeof(KomodoDragonVenomImmunities), false)] // immune to another venom only
    public void VenomKillsUnlessTheVictimIsImmune(int victimIndex, Type immunity, bool survives)
    {
        Battlefield field = Battlefield.Open();
        IAnimal spider = UnitPrefabs.Create(UnitPrefabs.SABRE_TOOTHED_SPIDER, 1, new Vector3(0f, 0f, 0f), field.mainScript);
        IAnimal victim = UnitPrefabs.Create(victimIndex, 2, new Vector3(0f, 0f, 2.5f), field.mainScript);
        if (immunity != null) victim.gameObject.AddComponent(immunity);
        Engine.Step();
        float fullHealth = victim.getDamageProcessor().getHealth();

        Battlefield.touch(((SaberToothedSpider)spider).venomInjector, Battlefield.flesh(victim));
        Assert.NotNull(victim.transform.Find("VenomInflicter"));
        Engine.RunSeconds(3f);

        Assert.Equal(survives, victim.isAlive());
        Assert.Equal(survives ? fullHealth : 0f, Math.Max(0f, victim.getDamageProcessor().getHealth()));
        Assert.Equal(!survives, SandboxVictoryChecker.enemyArmiesDefeated());
        Assert.Empty(field.exceptions);
    }

    [Fact]
    public void WeakVenomLowersHealthWithoutKilling()
    {
        Battlefield field = Battlefield.Open();
        IAnimal spider = UnitPrefabs.Create(UnitPrefabs.SABRE_TOOTHED_SPIDER, 1, new Vector3(0f, 0f, 0f), field.mainScript);
        IAnimal piranha = UnitPrefabs.Create(UnitPrefabs.PIRANHA, 2, new Vector3(0f, 0f, 2.5f), field.mainScript);
        spider.GetComponent<AnimalPropsOverride>().setDamageMultiplier(0.3f);
        Engine.Step();

        Battlefield.touch(((SaberToothedSpider)spider).venomInjector, Battlefield.flesh(piranha));
        Engine.RunSeconds(5f);

        Assert.True(piranha.isAlive());
        Assert.InRange(piranha.getDamageProcessor().getHealth(), 150f, 200f);
        Assert.Empty(field.exceptions);
    }

    [Fact]
    public void OnlyUnitsOfAnotherTeamAreEnemiesAndTheClosestIsKeptWhileAlive()
    {
        Battlefield field = Battlefield.Open();
        IAnimal searcher = UnitPrefabs.Create(UnitPrefabs.SABRE_TOOTHED_SPIDER, 1, new Vector3(0f, 0f, 0f), field.mainScript);
        IAnimal ally = UnitPrefabs.Create(UnitPrefabs.SABRE_TOOTHED_SPIDER, 1, new Vector3(2f, 0f, 0f), field.mainScript);
        IAnimal far = UnitPrefabs.Create(UnitPrefabs.PIRANHA, 2, new Vector3(0f, 0f, 20f), field.mainScript);
        IAnimal near = UnitPrefabs.Create(UnitPrefabs.PIRANHA, 3, new Vector3(0f, 0f, 10f), field.mainScript);
        Engine.RunSeconds(0.6f);
        Assert.Same(near.animalInfo, searcher.enemySearcher.getClosestEnemy());
        VenomInjector fangs = ((SaberToothedSpider)searcher).venomInjector;
        Battlefield.touch(fangs, Battlefield.flesh(ally));
        Assert.False(fangs.isItPiercing());

        searcher.GetComponent<AnimalPropsOverride>().setMaxDetectionRange(5f);
        Engine.RunSeconds(0.6f);
        Assert.Same(near.animalInfo, searcher.enemySearcher.getClosestEnemy());

        near.kill();
        Engine.RunSeconds(0.6f);
        Assert.Null(searcher.enemySearcher.getClosestEnemy());
        Assert.True(far.isAlive());
        Assert.Empty(field.exceptions);
    }

    [Theory]
    [InlineData(true, AIMode.FIGHT)]
    [InlineData(false, AIMode.ENEMY_SEARCH)] // nothing beneath: the unit is falling and its AI waits
    public void AGroundUnitFightsOnlyWithGroundBeneathIt(bool ground, AIMode expected)
    {
        Battlefield field = Battlefield.Open(ground);
        IAnimal spider = UnitPrefabs.Create(UnitPrefabs.SABRE_TOOTHED_SPIDER, 1, new Vector3(0f, 0f, 0f), field.mainScript);
        IAnimal piranha = UnitPrefabs.Create(UnitPrefabs.PIRANHA, 2, new Vector3(0f, 0f, 2.5f), field.mainScript);
        Engine.RunSeconds(0.5f); // placed before the battle: the ground checks run with the AI off
        spider.turnOnAI();
        piranha.turnOnAI();
        Engine.RunSeconds(1f);

        Assert.Equal(expected, spider.getCurrentAIMode());
        Assert.Equal(AIMode.FIGHT, piranha.getCurrentAIMode()); // a fish needs no ground
        Assert.Empty(field.exceptions);
    }
}
