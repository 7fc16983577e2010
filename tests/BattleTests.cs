using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

// The battle: units of two teams find each other and fight until one dies; the sandbox's rule names the winner.
public class BattleTests : GameTest
{
    [Fact]
    public void UnitsOfTwoTeamsFightUntilOneDiesAndTheDeathMatchRuleNamesTheWinner()
    {
        Battlefield field = Battlefield.Open();
        IAnimal spider = UnitPrefabs.Create(UnitPrefabs.SABRE_TOOTHED_SPIDER, 1, new Vector3(0f, 0f, 0f), field.mainScript);
        IAnimal piranha = UnitPrefabs.Create(UnitPrefabs.PIRANHA, 2, new Vector3(0f, 0f, 2.5f), field.mainScript);
        Engine.Step();
        Assert.Equal(new[] { spider, piranha }, IAnimal.getAnimalRegister());
        Assert.Equal(500f, spider.getDamageProcessor().getHealth());
        Assert.Equal(240f, piranha.getDamageProcessor().getHealth());

        // The battle starts: AI on, as StartSandBoxBattle does for every registered unit.
        spider.turnOnAI();
        piranha.turnOnAI();
        ClawHook jaw = ((Piranha)piranha).jawBite;
        VenomInjector fangs = ((SaberToothedSpider)spider).venomInjector;
        Collider spiderBody = Battlefield.flesh(spider), piranhaBody = Battlefield.flesh(piranha);
        bool piranhaBit = false, spiderBit = false;
        for (int frame = 0; frame < 600 && IAnimal.getAnimalRegister().Count == 2; frame++)
        {
            Engine.Step();
            // The physics engine's part: the units stand within reach, so a jaw that attacks touches the enemy's body.
            if (piranha.getCurrentAIMode() == AIMode.FIGHT && !jaw.isPiercing())
            {
                Battlefield.touch(jaw, spiderBody);
                piranhaBit |= jaw.isPiercing();
            }
            if (spider.getCurrentActivityMode() == ActivityMode.ATTACK && !fangs.isItPiercing())
            {
                Battlefield.touch(fangs, piranhaBody);
                spiderBit |= fangs.isItPiercing();
            }
        }
        Engine.RunSeconds(1f); // the survivor's next search finds nobody

        Assert.True(piranhaBit && spiderBit);
        Assert.Equal(new[] { spider }, IAnimal.getAnimalRegister());
        Assert.False(piranha.isAlive());
        Assert.True(piranha == null); // its IAnimal component is gone, its body stays as a corpse
        Assert.InRange(spider.getDamageProcessor().getHealth(), 1f, 499f);
        Assert.Equal(AIMode.ENEMY_SEARCH, spider.getCurrentAIMode());
        Assert.True(SandboxVictoryChecker.playerHasAnArmy());
        Assert.True(SandboxVictoryChecker.enemyArmiesDefeated());
        Assert.Empty(field.exceptions);
    }
}

// What a battle needs around its units: the game's statics as a fresh process has them, the ground, the audio manager
// that plays the units' sounds, a sandbox main script (never started: only the map's rules are read through it), the
// unit prefabs, and a record of the exceptions.
public sealed class Battlefield
{
    public SandboxMainScript mainScript;
    public GameObject ground;
    public readonly List<string> exceptions = new List<string>();

    public static Battlefield Open(bool withGround = true)
    {
        const BindingFlags statics = BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;
        GameTest.ResetSandboxStatics();
        Spawner.spawners.Clear();
        typeof(EnemySearcher).GetField("detectionSeparation", statics).SetValue(null, 0f);
        typeof(IAnimal).GetField("nextTimeToCheckForGroundTimeSeparator", statics).SetValue(null, 0f);
        HotKeysScript.showAnimalHP = false;
        HotKeysScript.showAnimalProps = false;
        HotKeysScript.showTeamColours = true;

        Battlefield field = new Battlefield();
        GameTest.watchExceptions(field.exceptions);
        if (withGround)
        {
            field.ground = new GameObject("Ground");
            field.ground.layer = UnitPrefabs.GROUND_LAYER;
            BoxCollider box = field.ground.AddComponent<BoxCollider>();
            box.center = new Vector3(0f, -0.5f, 0f);
            box.size = new Vector3(200f, 1f, 200f);
        }
        AudioManager audio = new GameObject("AudioManager").AddComponent<AudioManager>();
        for (int i = 1; i <= 30; i++)
        {
            typeof(AudioManager).GetField("audioSource" + i)
                .SetValue(audio, new GameObject("AudioSource" + i).AddComponent<AudioSource>());
        }
        GameObject main = new GameObject("SandboxMainScript");
        main.SetActive(false);
        field.mainScript = main.AddComponent<SandboxMainScript>();
        typeof(SandboxMainScript).GetField("sandBoxMap", BindingFlags.Instance | BindingFlags.NonPublic)
            .SetValue(field.mainScript, new SandBoxMap("Battle"));
        UnitPrefabs.Register();
        return field;
    }

    // The physics engine's part where a trigger collider touches another: its OnTriggerEnter message.
    public static void touch(MonoBehaviour trigger, Collider other)
    {
        trigger.GetType().GetMethod("OnTriggerEnter", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
            .Invoke(trigger, new object[] { other });
    }

    // The collider of a unit's first body part that takes damage.
    public static Collider flesh(IAnimal animal)
    {
        return animal.GetComponentInChildren<DamageTaker>().GetComponent<Collider>();
    }
}
