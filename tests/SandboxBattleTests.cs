using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

// Starting, watching and ending a sandbox battle, and the rules that decide it.
public class SandboxBattleTests : GameTest
{
    // Places a unit as GameTest.place does, then the pointer leaves the placing area.
    new IAnimal place(int prefabIndex, int team, Vector3 where)
    {
        IAnimal unit = base.place(prefabIndex, team, where);
        scene.unitPlacer.OnPointerExit(new PointerEventData());
        return unit;
    }

    // The same for what another icon makes (a flag, a spawner).
    void placeWith(IPointerDownHandler icon, int team, Vector3 where)
    {
        place(icon, team, where);
        scene.unitPlacer.OnPointerExit(new PointerEventData());
    }

    static bool aiOn(IAnimal animal)
    {
        // Reads a private field by name; if it is renamed, GetField returns null and the test
        // fails with a NullReferenceException.
        return (bool)typeof(IAnimal).GetField("isAIOn", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(animal);
    }

    // The physics engine's part in a fight between the team-1 spider and the team-2 piranha standing within reach: an
    // attacking jaw or fang touches the enemy's body.
    static void fightUntilOneDies(IAnimal spider, IAnimal piranha)
    {
        ClawHook jaw = ((Piranha)piranha).jawBite;
        VenomInjector fangs = ((SaberToothedSpider)spider).venomInjector;
        Collider spiderBody = flesh(spider), piranhaBody = flesh(piranha);
        // At most 1200 frames, so the loop ends even if neither dies; callers then assert who did.
        for (int frame = 0; frame < 1200 && spider.isAlive() && piranha.isAlive(); frame++)
        {
            Engine.Step();
            // A bite already piercing is not touched again, so each bite is one contact.
            if (piranha.isAlive() && piranha.getCurrentAIMode() == AIMode.FIGHT && !jaw.isPiercing()) touch(jaw, spiderBody);
            // The spider goes by its activity mode and the piranha by its AI mode.
            if (spider.isAlive() && spider.getCurrentActivityMode() == ActivityMode.ATTACK && !fangs.isItPiercing()) touch(fangs, piranhaBody);
        }
    }

    [Fact]
    public void ABattleStartsIsWonShowsItsPopUpAndEndingItRestoresTheMap()
    {
        open();
        IAnimal spider = place(UnitPrefabs.SABRE_TOOTHED_SPIDER, 1, new Vector3(0f, 0f, 0f));
        // 2.5 units apart, within reach of each other.
        IAnimal piranha = place(UnitPrefabs.PIRANHA, 2, new Vector3(0f, 0f, 2.5f));
        // Kept to check that ending the battle puts the piranha back where it was.
        Vector3 piranhaPlace = piranha.transform.position;
        Assert.False(aiOn(spider) || aiOn(piranha));

        startBattle();
        Assert.True(SandboxMainScript.BATTLE_IN_PROGRESS);
        Assert.Equal("MenuMoveOut", scene.mainMenuAnimator.currentState);
        Assert.True(scene.victoryCheckerObject.activeSelf);
        Assert.True(scene.unitSelector.enabled);
        Assert.True(aiOn(spider) && aiOn(piranha));
        Assert.False(scene.victoryTimer.activeSelf || scene.defeatTimer.activeSelf); // no timers on this map

        fightUntilOneDies(spider, piranha);
        Assert.False(piranha.isAlive());
        Engine.RunSeconds(1f);
        Assert.False(scene.victoryPopUpSandBox.activeSelf); // shown 1.5 s after the checker sees the end
        Engine.RunSeconds(1.6f);
        // 1 + 1.6 = 2.6 s after the death, past the 1.5 s delay.
        Assert.True(scene.victoryPopUpSandBox.activeSelf);
        Assert.False(scene.defeatPopUpSandBox.activeSelf);
        Assert.False(scene.victoryCheckerObject.activeSelf);
        Assert.True(Cursor.visible);

        // Keep watching, then end the battle from the back button's pop-up.
        click(scene.victoryContinueButton);
        Assert.False(scene.victoryPopUpSandBox.activeSelf);
        click(scene.backButton);
        Assert.True(scene.endBattlePopUp.activeSelf);
        click(scene.endBattleButton);
        // The map is restored over the following frames.
        Engine.RunSeconds(0.2f);

        Assert.False(SandboxMainScript.BATTLE_IN_PROGRESS);
        Assert.False(scene.endBattlePopUp.activeSelf);
        Assert.False(scene.unitSelector.enabled);
        Assert.Equal("MenuMoveIn", scene.mainMenuAnimator.currentState);
        Assert.Equal(new Vector3(-40f, 24.5f, 1.7f), scene.player.transform.position);
        // The map as it was before the battle: both units back, whole, in place, AI off.
        List<IAnimal> units = IAnimal.getAnimalRegister();
        Assert.Equal(new[] { 1, 2 }, units.Select(a => a.getTeam()).OrderBy(t => t));
        IAnimal restored = units.Single(a => a.getTeam() == 2);
        Assert.True(restored.isAlive());
        Assert.Equal(240f, restored.getDamageProcessor().getHealth());
        Assert.Equal(piranhaPlace, restored.transform.position);
        Assert.False(aiOn(restored));
        // Exactly two animals: no dead or battle copies are left behind.
        Assert.Equal(2, scene.animals.childCount);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void ABattleDoesNotStartWithoutAPlayerArmyAnEnemyOrACaptureFlag()
    {
        open();
        click(scene.startBattleButton);
        Assert.True(scene.playerNeedsAnArmyPopUp.activeSelf);
        closePopUp(scene.playerNeedsAnArmyPopUp);
        Assert.False(scene.playerNeedsAnArmyPopUp.activeSelf);

        place(UnitPrefabs.PIRANHA, 1, new Vector3(0f, 0f, 0f));
        click(scene.startBattleButton);
        Assert.True(scene.needAtLeastTwoArmiesPopUp.activeSelf);
        closePopUp(scene.needAtLeastTwoArmiesPopUp);

        // Capture the flag needs no enemy, but a flag.
        scene.mainScript.setWinCondition(2);
        click(scene.startBattleButton);
        Assert.True(scene.needACaptureFlagPopUp.activeSelf);
        Assert.False(SandboxMainScript.BATTLE_IN_PROGRESS);
        Assert.False(scene.victoryCheckerObject.activeSelf);

        scene.mainScript.setWinCondition(1);
        place(UnitPrefabs.PIRANHA, 2, new Vector3(0f, 0f, 10f));
        startBattle();
        Assert.True(SandboxMainScript.BATTLE_IN_PROGRESS);
        Assert.Empty(exceptions);
    }

    // Gore as the settings screen saved it: the bites spray blood and drop it on the ground only while it is on.
    [Theory]
    [InlineData(1)]
    [InlineData(0)]
    public void BitesShowBloodOnlyWithGoreOn(int gore)
    {
        // Set before open(), as a saved setting is there before the scene starts.
        PlayerPrefs.SetInt("GORE_KEY", gore);
        open();
        IAnimal spider = place(UnitPrefabs.SABRE_TOOTHED_SPIDER, 1, new Vector3(0f, 0f, 0f));
        IAnimal piranha = place(UnitPrefabs.PIRANHA, 2, new Vector3(0f, 0f, 2.5f));
        startBattle();
        ClawHook jaw = ((Piranha)piranha).jawBite;
        touch(jaw, flesh(spider));
        touch(((SaberToothedSpider)spider).venomInjector, flesh(piranha));
        Engine.RunSeconds(1f);

        // The bite must land in both cases, so no blood means gore is off, not a miss.
        Assert.True(spider.getDamageProcessor().getHealth() < 500f);
        Assert.Equal(gore == 1, jaw.blood.blood.isPlaying);
        // Dropped blood is found by its object name.
        Assert.Equal(gore == 1, Object.FindObjectsOfType<Transform>().Any(t => t.name.StartsWith("BloodDrop")));
        Assert.Empty(exceptions);
    }

    [Fact]
    public void ThePlayerLosesWhenHisArmyIsGone()
    {
        open();
        IAnimal mine = place(UnitPrefabs.PIRANHA, 1, new Vector3(0f, 0f, 0f));
        place(UnitPrefabs.PIRANHA, 2, new Vector3(0f, 0f, 10f));
        startBattle();

        mine.kill(); // the outcome of a lost fight (fought out in the test above)
        Engine.RunSeconds(3f);

        Assert.True(scene.defeatPopUpSandBox.activeSelf);
        Assert.False(scene.victoryPopUpSandBox.activeSelf);
        Assert.Empty(exceptions);
    }

    [Theory]
    [InlineData(5, 100000000, true)] // win after 5 s
    [InlineData(100000000, 5, false)] // lose after 5 s
    public void TheMapsTimersEndTheBattle(int winAfter, int loseAfter, bool victory)
    {
        open();
        place(UnitPrefabs.PIRANHA, 1, new Vector3(0f, 0f, 0f));
        place(UnitPrefabs.PIRANHA, 2, new Vector3(0f, 0f, 30f));
        scene.mainScript.setWinAfterTime(winAfter);
        scene.mainScript.setLoseAfterTime(loseAfter);
        startBattle();
        GameObject timer = victory ? scene.victoryTimer : scene.defeatTimer;
        // Only the timer with the short time is shown; the other's 100000000 s never runs out
        // here.
        Assert.True(timer.activeSelf);
        Engine.RunSeconds(2f);
        // Remaining seconds: 5 − 2 = 3.
        Assert.Equal("3", (victory ? scene.victoryTime : scene.defeatTime).text);

        // 2 + 5 = 7 s, past the 5 s limit.
        Engine.RunSeconds(5f);

        Assert.Equal(victory, scene.victoryPopUpSandBox.activeSelf);
        Assert.Equal(!victory, scene.defeatPopUpSandBox.activeSelf);
        Assert.False(timer.activeSelf);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void AFlagCapturedByTheTeam1WinsACaptureTheFlagBattle()
    {
        open();
        IAnimal mine = place(UnitPrefabs.PIRANHA, 1, new Vector3(0f, 0f, 0f));
        scene.mainScript.setWinCondition(2);
        placeWith(scene.captureFlagIcon, 1, new Vector3(10f, 0f, 0f));
        // The flag is placed among the building block items.
        Assert.Contains(scene.buildingBlockItems.Cast<Transform>(), t => t.name.Contains("CaptureFlag"));
        startBattle();
        Engine.RunSeconds(2f);
        // No enemy on the map, yet no victory until the flag is taken.
        Assert.False(scene.victoryPopUpSandBox.activeSelf);

        // The physics engine's part: the unit reaches the flag and enters its trigger.
        CaptureTheFlag flag = scene.buildingBlockItems.GetComponentInChildren<CaptureTheFlag>();
        // The unit's animalInfo collider is what enters the flag's trigger.
        touch(flag, mine.animalInfo.GetComponent<Collider>());
        Engine.RunSeconds(3f);

        Assert.True(scene.victoryPopUpSandBox.activeSelf);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void AnEnemySpawnerFightsOnUntilItHasSpawnedAllItsUnits()
    {
        open();
        place(UnitPrefabs.PIRANHA, 1, new Vector3(0f, 0f, 0f));
        pick(scene.spawnerProperties.animalInput, "Piranha");
        scene.spawnerProperties.totalCount.text = "2";
        // One enemy at a time, two in all, the next one second after.
        scene.spawnerProperties.maxSimultaneously.text = "1";
        scene.spawnerProperties.delay.text = "1";
        placeWith(scene.spawnerIcon, 2, new Vector3(20f, 0f, 0f));

        // The enemy is only a spawner: the battle starts all the same.
        startBattle();
        Assert.True(SandboxMainScript.BATTLE_IN_PROGRESS);
        Engine.RunSeconds(0.5f);
        IAnimal first = IAnimal.getAnimalRegister().Single(a => a.getTeam() == 2);
        first.kill(); // the outcome of a lost fight
        Engine.RunSeconds(3f);
        // No victory while the spawner still has a unit to make.
        Assert.False(scene.victoryPopUpSandBox.activeSelf);

        IAnimal second = IAnimal.getAnimalRegister().Single(a => a.getTeam() == 2);
        Assert.NotSame(first, second);
        second.kill();
        Engine.RunSeconds(3f);
        Assert.True(scene.victoryPopUpSandBox.activeSelf);
        Assert.Empty(exceptions);
    }
}
