using UnityEngine;
using Xunit;

// Every unit family of the game fights in the sandbox: two units of the family, of two teams, placed and set fighting
// as the player does, find each other, and one's attack lands on the other.
public class UnitFamiliesTests : GameTest
{
    public UnitFamiliesTests()
    {
        ResetBattleStatics();
    }

    [Theory]
    [InlineData(UnitPrefabs.WYVERN)]
    [InlineData(UnitPrefabs.PTERANODON)]
    [InlineData(UnitPrefabs.FLYING_BUG)]
    [InlineData(UnitPrefabs.DRAGON_RIDE)]
    public void TwoUnitsOfTheFamilyFindEachOtherAndOnesAttackLands(int prefabIndex)
    {
        open();
        SaveManager.Instance.MakeItemAvailable(prefabIndex); // in case the maze's shop sells it: bought
        IAnimal attacker = place(prefabIndex, 1, new Vector3(0f, 0f, 0f));
        IAnimal victim = place(prefabIndex, 2, new Vector3(0f, 0f, 3f));
        Assert.Equal(prefabIndex, attacker.getPrefabIndex());
        Assert.Equal(prefabIndex, victim.getPrefabIndex());
        startBattle();
        for (int frame = 0; frame < 300 && attacker.getCurrentAIMode() != AIMode.FIGHT; frame++) Engine.Step();
        Assert.Equal(AIMode.FIGHT, attacker.getCurrentAIMode());
        Assert.Same(victim.animalInfo, attacker.enemySearcher.getClosestEnemy());

        // The physics engine's part: the attacker's jaws and claws touch the enemy's flesh.
        Collider flesh = Battlefield.flesh(victim);
        foreach (ClawHook attack in attacker.GetComponentsInChildren<ClawHook>()) Battlefield.touch(attack, flesh);
        press("h");
        Engine.RunSeconds(1f);

        Assert.InRange(victim.animalStats.green.localScale.x, 0f, 0.99f);
        Assert.Empty(exceptions);
    }
}
