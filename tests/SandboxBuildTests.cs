/*
 * Tests for building in the sandbox editor, each driven through the shared GameTest helpers (open,
 * place, clickAt, type, pick, touch, attach) against the live scene. Each test opens the sandbox,
 * acts through the UI or the input stubs, and checks both the scene objects and the saved map
 * records that getSandBoxMap returns. Battle behaviour is started by hand by calling enableBlock
 * or touch, without a full battle. Every test ends by asserting that no exception was logged.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// Building in the sandbox: blocks (stacked, static, moved with the gizmo), weapons, spawners and capture flags; and the
// unit creator, which attaches parts to an animal.
public class SandboxBuildTests : GameTest
{
    // The spawners and the flag as a fresh process has them.
    [Fact]
    public void BlocksStackOnEachOtherStayStaticAndMoveWithTheGizmo()
    {
        open();
        // Option 1 of the static dropdown is the one whose description is checked next, so every
        // block placed afterwards is expected to be static.
        scene.staticSettingDown.value = 1;
        Assert.Equal("Building blocks are static and cannot be moved by anything.", scene.staticSetting.descriptionText.text);
        place(scene.woodBlockIcon, 1, Vector3.zero);
        // The second click lands on the first block rather than the ground, so the new block sits
        // on top of it with its origin 0.5 higher.
        clickAt(new Vector3(0f, 0.5f, 0f));

        Assert.Equal(2, scene.buildingBlockItems.childCount);
        BuildingBlock top = scene.buildingBlockItems.GetChild(1).GetComponent<BuildingBlock>();
        Assert.Equal(0f, top.transform.position.x, 3);
        Assert.Equal(0.5f, top.transform.position.y, 3);
        Assert.Equal(0f, top.transform.position.z, 3);
        Assert.True(top.isStatic());
        Assert.True(top.snappers.activeSelf);
        // The map's list of building parts is checked only after a frame, once the placing has
        // been recorded.
        Engine.Step();
        Assert.Equal(2, scene.mainScript.getSandBoxMap().buildingParts.Count);

        // Ctrl+click picks the top block and shows the gizmo on it; dragging its X arrow moves the block along X.
        Input.SetKey("left ctrl", true);
        // With Ctrl held, a click at y 0.75 hits the upper block, which spans upward from its
        // origin at 0.5, so that block is the one the gizmo takes.
        clickAt(new Vector3(0f, 0.75f, 0f));
        Assert.True(scene.gizmoArrows.activeSelf);
        Assert.Equal(top.transform.position, scene.gizmoArrows.transform.position);
        // The arrow's collider centre is turned into a screen point so the press starts on the X
        // handle itself.
        Vector3 arrow = scene.gizmo.arrowX.GetComponent<Collider>().bounds.center;
        Input.mousePosition = scene.playerCamera.WorldToScreenPoint(arrow);
        Input.SetMouseButton(0, true);
        Engine.Step();
        // The pointer moves to the screen point of a spot one world unit toward -x, so the block
        // should move from x 0 to about -1; the range below allows for the loss in projecting back
        // from the screen.
        Input.mousePosition = scene.playerCamera.WorldToScreenPoint(arrow + new Vector3(-1f, 0f, 0f));
        Engine.Step();
        Input.SetMouseButton(0, false);
        Engine.Step();
        Input.SetKey("left ctrl", false);

        Assert.InRange(top.transform.position.x, -1.1f, -0.9f);
        Assert.Equal(0.5f, top.transform.position.y, 3);
        Assert.Equal(0f, top.transform.position.z, 3);
        // The lower block must still be at the origin, which shows that the drag moved only the
        // picked block.
        Assert.True(scene.buildingBlockItems.GetChild(0).position.magnitude < 0.001f);
        // One more frame after Ctrl is released is what the hidden gizmo is checked after.
        Engine.Step();
        Assert.False(scene.gizmoArrows.activeSelf);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void ABlockOfALoadedMapIsPickedWithCtrlClickBeforeAnyIconIs()
    {
        open();
        // The current map is deep-copied, given one wood block record at x 2, and restored, so the
        // block comes from a loaded map and not from placing.
        SandBoxMap map = scene.mainScript.getSandBoxMap().getDeepCopy();
        map.buildingParts.Add(new SandBoxMap.MapUnitRecord(SandboxScene.WOOD_BLOCK, new Vector3(2f, 0f, 0f), Quaternion.identity, new Dictionary<int, int>(), 0));
        scene.mainScript.restoreSavedMap(map, false);
        Engine.Step();

        Input.SetKey("left ctrl", true);
        // No icon has been chosen before this Ctrl+click at mid-height of the loaded block, so the
        // click has to pick the block.
        clickAt(new Vector3(2f, 0.25f, 0f));

        Assert.True(scene.gizmoArrows.activeSelf);
        Assert.Equal(new Vector3(2f, 0f, 0f), scene.gizmoArrows.transform.position);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void WeaponsArePlacedForTheTeamWithTheBulletCountOfTheWeaponsBox()
    {
        open();
        // A negative count typed into the box reads back as 0.
        type(scene.weaponProperties.bulletCountInput, "-5");
        Assert.Equal("0", scene.weaponProperties.bulletCountInput.text);
        type(scene.weaponProperties.bulletCountInput, "120");

        place(scene.mineIcon, 1, new Vector3(2f, 0f, 0f));
        place(scene.ammoBoxIcon, 1, new Vector3(-2f, 0f, 0f));

        Assert.Equal(2, scene.weaponItems.childCount);
        AmmoBox ammo = scene.weaponItems.GetComponentInChildren<AmmoBox>();
        Assert.Equal(120, ammo.bulletCount);
        Assert.Equal(1, ammo.getTeam());
        // After two team-1 weapons, the team stats read $20 spent on 2 items.
        Assert.Equal("$20/2", scene.teamStats.text);
        // The saved record of the handgun ammo box keeps the typed bullet count and the team it
        // was placed for.
        SandBoxMap.MapUnitRecord record = scene.mainScript.getSandBoxMap().weaponItems.Single(r => r.unitPrefabIndex == SandboxScene.HANDGUN_AMMO_BOX);
        Assert.Equal(120, MapUnitRecordUtil.getBulletCount(record));
        Assert.Equal(1, record.getTeam());
        Assert.Empty(exceptions);
    }

    [Fact]
    public void ASpawnerTakesItsSettingsFromTheBoxAndSpawnsItsTotalOnceTheBattleEnablesIt()
    {
        open();
        SpawnerPropertiesBox box = scene.spawnerProperties;
        pick(box.animalInput, "Piranha");
        type(box.totalCount, "2");
        type(box.delay, "0.1");
        box.canBeDeactivated.isOn = true;

        // The spawner is placed for team 2, so its team, its light state and its spawned units are
        // all expected to be team 2.
        place(scene.spawnerIcon, 2, new Vector3(4f, 0f, 0f));

        Spawner spawner = scene.buildingBlockItems.GetComponentInChildren<Spawner>();
        Assert.Equal(2, spawner.team);
        Assert.Equal(UnitPrefabs.PIRANHA, spawner.unitPrefabIndex);
        Assert.Equal(2, spawner.maxUnitsToBeSpawned);
        // A typed delay of 0.1 is expected to give a spawn period of 0.2.
        Assert.Equal(0.2f, spawner.spawnPeriod);
        Assert.True(spawner.canBeDeactivated);
        Assert.Equal("Team2", spawner.lightAnimator.currentState);
        SandBoxMap.MapUnitRecord record = scene.mainScript.getSandBoxMap().buildingParts.Single();
        Assert.Equal(UnitPrefabs.PIRANHA, MapUnitRecordUtil.getSpawnerPrefabIndex(record));
        Assert.Equal(2, MapUnitRecordUtil.getSpawnerTeam(record));

        // The battle enables the blocks; the spawner makes its two piranhas for team 2 in front of it, then stops.
        spawner.GetComponent<BuildingBlock>().enableBlock();
        // 1.5 seconds is well beyond two periods of 0.2, so a spawner that did not stop at its
        // total would have made more than two units.
        Engine.RunSeconds(1.5f);

        Assert.Equal(2, scene.spawnedItems.childCount);
        Assert.All(scene.spawnedItems.GetComponentsInChildren<IAnimal>(), a => Assert.Equal(2, a.getTeam()));
        Assert.False(spawner.isSpawnerStillProducing());
        Assert.Empty(exceptions);
    }

    /// <summary>
    /// Cases: a deactivatable team-2 spawner is stopped by a team-1 unit; it is not stopped when
    /// deactivation is off; it is not stopped by a unit of its own team.
    /// </summary>
    [Theory]
    [InlineData(true, 1, false)]
    [InlineData(false, 1, true)]
    [InlineData(true, 2, true)]
    public void ASpawnerIsTurnedOffByAnEnemyWalkingInOnlyIfItCanBeDeactivated(bool canBeDeactivated, int visitorTeam, bool stillProducing)
    {
        open();
        pick(scene.spawnerProperties.animalInput, "Piranha");
        scene.spawnerProperties.canBeDeactivated.isOn = canBeDeactivated;
        place(scene.spawnerIcon, 2, new Vector3(4f, 0f, 0f));
        IAnimal visitor = place(UnitPrefabs.PIRANHA, visitorTeam, new Vector3(4f, 0f, 3f));
        Spawner spawner = scene.buildingBlockItems.GetComponentInChildren<Spawner>();
        spawner.GetComponent<BuildingBlock>().enableBlock();

        // touch calls the deactivator's trigger with the visitor's collider, as if the unit had
        // walked into it.
        touch(spawner.GetComponentInChildren<SpawnerDeactivator>(), visitor.animalInfo.GetComponent<Collider>()); // it walks in

        Assert.Equal(stillProducing, spawner.isSpawnerStillProducing());
        Assert.Empty(exceptions);
    }

    [Theory]
    [InlineData(1, true)]
    [InlineData(2, false)]
    public void TheFlagIsCapturedByATeam1Unit(int team, bool captured)
    {
        open();
        place(scene.captureFlagIcon, 1, new Vector3(6f, 0f, 0f));
        BuildingBlock flag = scene.buildingBlockItems.GetComponentInChildren<BuildingBlock>();
        Assert.Contains("CaptureFlag", flag.name);
        IAnimal animal = place(UnitPrefabs.PIRANHA, team, new Vector3(6f, 0f, 2f));

        touch(flag.GetComponentInChildren<CaptureTheFlag>(), animal.animalInfo.GetComponent<Collider>()); // it walks in

        // The capture is read from a static flag on the victory checker, so the result is checked
        // there and not on the flag object.
        Assert.Equal(captured, SandboxVictoryChecker.capturedTheFlag);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void TheUnitCreatorAttachesAPartToAnAnimalAndTheMapKeepsIt()
    {
        open();
        place(UnitPrefabs.PIRANHA, 1, Vector3.zero);
        IAnimal piranha = IAnimal.getAnimalRegister().Single();
        // The multiplier is typed into the unit creator before attaching, and the attached part is
        // expected to report the same value.
        scene.unitCreatorProperties.damageMultiplier.text = "2";

        attach(scene.piercerIcon, piranha);

        IAttachedWeapon part = piranha.rigidBodyControlScript.getAttachedWeapons().Keys.Cast<IAttachedWeapon>().Single();
        Assert.IsType<Piercer>(part);
        Assert.Equal(2f, part.getDamageMultiplier());
        // The part hangs under an object with a Rigidbody inside the piranha's hierarchy.
        Assert.NotNull(part.transform.parent.GetComponent<Rigidbody>());
        Assert.True(part.transform.IsChildOf(piranha.transform));
        Engine.Step();
        // One unit, and the spent total now includes the part as well as the piranha.
        Assert.Equal("$17/1", scene.teamStats.text);
        AttachedWeaponInfo kept = MapUnitRecordUtil.getAttachedWeapons(scene.mainScript.getSandBoxMap().animals.Single()).Single();
        Assert.Equal(SandboxScene.PIERCER, kept.WeaponPrefabIndex);
        Assert.Equal(2f, kept.DamageMultiplier);

        // Loading the map back gives the new piranha its part again.
        scene.mainScript.restoreSavedMap(scene.mainScript.getSandBoxMap().getDeepCopy(), false);
        Engine.Step();
        IAnimal restored = IAnimal.getAnimalRegister().Single();
        Assert.NotSame(piranha, restored);
        Assert.IsType<Piercer>(restored.rigidBodyControlScript.getAttachedWeapons().Keys.Cast<IAttachedWeapon>().Single());
        Assert.Empty(exceptions);
    }

    [Theory]
    [InlineData(false, 2, true)]
    [InlineData(true, 2, false)]
    [InlineData(true, 1, true)]
    public void InACustomBattleOnlyTheTeam1AnimalsTakeParts(bool customBattle, int team, bool attached)
    {
        open();
        place(UnitPrefabs.PIRANHA, team, Vector3.zero);
        IAnimal piranha = IAnimal.getAnimalRegister().Single();
        // The custom-battle flag is a static field set by reflection, with both public and
        // non-public flags, so the lookup finds it whatever its access.
        typeof(SandBoxCustomBattleInit).GetField("IS_CUSTOM_SANDBOX_BATTLE", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)
            .SetValue(null, customBattle);

        attach(scene.piercerIcon, piranha);

        Assert.Equal(attached ? 1 : 0, piranha.rigidBodyControlScript.getAttachedWeapons().Count);
        Assert.Empty(exceptions);
    }
}
