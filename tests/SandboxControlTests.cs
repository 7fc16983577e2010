using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

// Controlling a sandbox battle: commanding the army, slow motion and pause, taking control of a unit, and the HP bars,
// unit properties and team colours shown by their keys.
public class SandboxControlTests : GameTest
{
    // A mouse click (button 0 left, 1 right) on a point of the world outside the placing area, and a frame after it.
    void clickInBattle(Vector3 where, int button = 0)
    {
        mouseClick(where, button);
        Engine.Step();
    }

    // Places a unit as GameTest.place does, with a frame more after the click; then the pointer leaves the placing area.
    new IAnimal place(int prefabIndex, int team, Vector3 where)
    {
        selectTeam(team);
        chooseUnit(prefabIndex);
        scene.unitPlacer.OnPointerEnter(new PointerEventData());
        mouseClick(where);
        Engine.Step();
        Engine.RunSeconds(0.3f);
        // Letting go of the placing area here keeps later clicks in the battle from being read as
        // placements.
        scene.unitPlacer.OnPointerExit(new PointerEventData());
        // The register's last entry is taken as the unit just placed, so placing must add units at
        // its end.
        return IAnimal.getAnimalRegister().Last();
    }

    [Fact]
    public void ThePlayerSelectsHisUnitsAndOrdersThemToAttackWalkOrRun()
    {
        open();
        IAnimal first = place(UnitPrefabs.PIRANHA, 1, new Vector3(0f, 0f, -4f));
        IAnimal second = place(UnitPrefabs.PIRANHA, 1, new Vector3(0f, 0f, 4f));
        // Out of each other's sight (detection range 100), so only the orders move them.
        IAnimal enemy = place(UnitPrefabs.PIRANHA, 2, new Vector3(150f, 0f, 0f));
        startBattle();

        // A click selects one unit, Ctrl+click adds another; an enemy can't be selected.
        clickInBattle(pickPoint(first));
        Input.SetKey("left ctrl", true);
        clickInBattle(pickPoint(second));
        // Ctrl is still held, so the refused enemy click leaves both units selected instead of
        // replacing them.
        clickInBattle(pickPoint(enemy));
        Input.SetKey("left ctrl", false);
        Assert.Equal(new[] { first, second }, scene.unitSelector.getSelectedAnimals());
        Assert.True(first.selectCircle.activeSelf && second.selectCircle.activeSelf);
        Assert.False(enemy.selectCircle.activeSelf);

        // A right click on an enemy: attack it.
        mouseClick(pickPoint(enemy), 1);
        Assert.True(scene.attackCross.activeSelf);
        Assert.All(new[] { first, second }, a =>
        {
            Assert.Equal(AIMode.FIGHT, a.getCurrentAIMode());
            Assert.Same(enemy.animalInfo, a.enemySearcher.getClosestEnemy());
        });
        // Time passes before the next right click so it counts as a single one; two close right
        // clicks on the ground make a run order below.
        Engine.RunSeconds(0.5f);

        // A right click on the ground: walk there, side by side; a double right click: run.
        Vector3 destination = new Vector3(10f, 0f, 0f);
        clickInBattle(destination, 1);
        Assert.True(scene.moveCross.activeSelf);
        Assert.Equal(AIMode.FORCE_WALK_TO_DESTINATION, first.getCurrentAIMode());
        // Two units sent to one point spread along x: with spacing s and destination x 10, they
        // head for 10 − s/2 and 10 + s/2.
        float spacing = first.forcedMoveFinalDestinationSeparation();
        Assert.Equal(destination.x - spacing / 2, first.motionTarget.position.x, 3);
        Assert.Equal(destination.x + spacing / 2, second.motionTarget.position.x, 3);
        // The same point again soon after: the double click that makes them run.
        clickInBattle(destination, 1);
        Assert.Equal(AIMode.FORCE_RUN_TO_DESTINATION, first.getCurrentAIMode());
        Assert.Equal(AIMode.FORCE_RUN_TO_DESTINATION, second.getCurrentAIMode());

        // A click on the ground alone clears the selection.
        clickInBattle(new Vector3(0f, 0f, 20f));
        Assert.Empty(scene.unitSelector.getSelectedAnimals());
        Assert.False(first.selectCircle.activeSelf);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void TheMiddleButtonSlowsTimeDownAndThePauseKeyStopsIt()
    {
        open();
        place(UnitPrefabs.PIRANHA, 1, new Vector3(0f, 0f, 0f));
        place(UnitPrefabs.PIRANHA, 2, new Vector3(0f, 0f, 30f));

        // Not in the editor: the pause key works during a battle only.
        press("p");
        // Before startBattle the key is ignored, so the scale stays at 1.
        Assert.Equal(1f, Time.timeScale);
        startBattle();

        Input.SetMouseButton(2, true);
        Engine.Step();
        Assert.Equal(0.5f, Time.timeScale);
        // The fixed step shrinks with the time scale, 0.02 × 0.5 = 0.01 s, and the audio pitch
        // follows the scale.
        Assert.Equal(0.01f, Time.fixedDeltaTime, 5);
        Assert.Equal(0.5f, scene.timeSpeedControl.audioSource17.pitch);
        Assert.Equal(0.5f, scene.timeSpeedControl.backgroundAudioSource.pitch);
        Input.SetMouseButton(2, false);
        Engine.Step();
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0.02f, Time.fixedDeltaTime, 5);
        Assert.Equal(1f, scene.timeSpeedControl.generalAudioSource.pitch);

        press("p");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(AudioListener.pause);
        // Paused, a second of frames leaves the level's clock where it was.
        float before = Time.timeSinceLevelLoad;
        Engine.RunSeconds(1f);
        Assert.Equal(before, Time.timeSinceLevelLoad);
        // Paused, the middle button changes nothing.
        Input.SetMouseButton(2, true);
        Engine.Step();
        Input.SetMouseButton(2, false);
        Assert.Equal(0f, Time.timeScale);
        press("p");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(AudioListener.pause);

        // The end-battle pop-up's resume button unpauses too.
        press("p");
        // Back opens the end-battle pop-up over the paused game; closing it must put the scale
        // back to 1.
        click(scene.backButton);
        click(scene.closeEndBattlePopUp);
        Assert.False(scene.endBattlePopUp.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void ThePlayerTakesControlOfAUnitInThirdAndFirstPersonAndGoesBackToTheBirdsView()
    {
        open();
        IAnimal commando = place(SandboxScene.COMMANDO_BO, 1, new Vector3(0f, 0f, 0f));
        // Ahead of the commando (units are placed facing -z), beyond the 30 m he shoots from; it searches his damage points.
        IAnimal piranha = place(UnitPrefabs.PIRANHA, 2, new Vector3(0f, 0f, -40f));
        startBattle();
        clickInBattle(pickPoint(commando));
        Assert.Equal(new[] { commando }, scene.unitSelector.getSelectedAnimals());
        AnimalPropsOverride props = commando.getPropsOverride();
        // Kept so the range can be checked again after control has zeroed it.
        float detection = props.getMaxDetectionRange();

        // F: third person, the camera docked behind the unit, the unit's AI idle and blind, the HUD shown.
        press("f");
        Assert.Equal(1, scene.fpsControl.getState());
        Assert.Same(scene.fpsDock, scene.player.transform.parent);
        Assert.Equal(new Vector3(2f, 2f, -5f), scene.player.transform.localPosition);
        Assert.Equal(((CommandoBo)commando).lowerSpineRigidBody.position, scene.fpsDock.position);
        Assert.True(scene.aimer.activeSelf && scene.fpsDashboard.activeSelf && scene.bulletPanel.activeSelf);
        Assert.False(scene.unitSelector.enabled || scene.cameraPanning.enabled || scene.cameraRotate.enabled);
        // Under control the AI is overridden (1) and detection is 0, so the unit picks no targets
        // of its own; both come back when control ends.
        Assert.Equal(1, props.getAIOverride());
        Assert.Equal(0f, props.getMaxDetectionRange());
        Assert.Equal("150/150", scene.fpsHealthBar.text);
        Assert.False(Cursor.visible);
        Assert.False(scene.scoreBG.activeSelf); // no maze coins on this map

        // W runs ahead, letting go stops.
        Input.SetKey("w", true);
        Engine.Step();
        Assert.Equal(AIMode.FORCE_RUN_TO_DESTINATION, commando.getCurrentAIMode());
        Input.SetKey("w", false);
        Engine.Step();
        Assert.Equal(commando.defaultIdleState, commando.getCurrentAIMode());

        // F again: first person, from the upper spine, the helmet no longer in sight.
        press("f");
        CommandoBoFPS fps = commando.GetComponent<CommandoBoFPS>();
        Assert.Equal(2, scene.fpsControl.getState());
        Assert.Equal(new Vector3(0f, 0.6f, 0.4f), scene.player.transform.localPosition);
        Assert.Equal(fps.upperSpine.position, scene.fpsDock.position);
        Assert.False(fps.helmetRenderer.enabled);

        // The mouse moves down until the aimer rests on the piranha; a click fires the gun once, and the piranha is hurt.
        float health = piranha.getDamageProcessor().getHealth();
        Transform eye = scene.player.transform;
        Input.SetAxis("Mouse Y", -0.1f);
        // At most 100 frames, so an aim that never reaches the piranha ends in the health
        // assertion instead of a hang.
        for (int frame = 0; frame < 100; frame++)
        {
            // The ray runs along the camera's forward axis, masked by fps.hitLayer, up to 1500 m,
            // and stops on any part of the piranha.
            if (Physics.Raycast(eye.position, eye.forward, out RaycastHit hit, 1500f, fps.hitLayer) && hit.transform.IsChildOf(piranha.transform)) break;
            Engine.Step();
        }
        // Mouse Y back to 0 so the aim holds still for the shot.
        Input.SetAxis("Mouse Y", 0f);
        clickInBattle(pickPoint(piranha));
        Assert.True(piranha.getDamageProcessor().getHealth() < health);

        // F once more: back to the bird's view, the unit's AI as it was.
        press("f");
        Assert.Null(scene.player.transform.parent);
        Assert.False(scene.aimer.activeSelf || scene.fpsDashboard.activeSelf);
        Assert.True(scene.unitSelector.enabled && scene.cameraPanning.enabled && scene.cameraRotate.enabled);
        Assert.Equal(0, props.getAIOverride());
        Assert.Equal(detection, props.getMaxDetectionRange());
        Assert.True(fps.helmetRenderer.enabled);
        Engine.RunSeconds(2f); // the camera glides up and back
        Assert.Equal(0, scene.fpsControl.getState());
        Assert.Equal(24, scene.player.layer);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void AUnitWithoutControlsCantBeTakenOverButTheDragonIsRidden()
    {
        open();
        IAnimal piranha = place(UnitPrefabs.PIRANHA, 1, new Vector3(0f, 0f, 0f));
        IAnimal dragon = place(UnitPrefabs.DRAGON_RIDE, 1, new Vector3(10f, 0f, 0f));
        place(UnitPrefabs.PIRANHA, 2, new Vector3(150f, 0f, 0f));
        startBattle();
        clickInBattle(pickPoint(piranha));

        // The key is read from the settings, so the check follows whatever key is configured.
        press(GameSettings.getFPSKey());
        Assert.True(scene.cannotControlAnimPopUp.activeSelf);
        closePopUp(scene.cannotControlAnimPopUp);
        // Refused: the state stays 0 and the camera stays unparented.
        Assert.Equal(0, scene.fpsControl.getState());
        Assert.Null(scene.player.transform.parent);

        // The dragon's ride prefab carries a follow camera: the riding system puts the player's camera on it.
        clickInBattle(pickPoint(dragon));
        Assert.Equal(new[] { dragon }, scene.unitSelector.getSelectedAnimals());
        press(GameSettings.getFPSKey());
        Assert.Same(dragon.getFollowCamera().transform, scene.player.transform.parent);
        Assert.True(scene.player.transform.IsChildOf(dragon.transform));
        Assert.Equal(Vector3.zero, scene.player.transform.localPosition);
        Assert.Equal(27, scene.player.layer);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void HPBarsUnitPropertiesAndTeamColoursAreShownAndHiddenByTheirKeys()
    {
        open();
        IAnimal mine = place(UnitPrefabs.PIRANHA, 1, new Vector3(0f, 0f, 0f));
        IAnimal enemy = place(UnitPrefabs.PIRANHA, 2, new Vector3(0f, 0f, 30f));
        AnimalStats stats = enemy.animalStats;
        TeamColourSetter colours = enemy.teamColourSetter;
        Engine.Step();
        Assert.False(stats.healthBar.gameObject.activeSelf || stats.propsBar.gameObject.activeSelf);
        Assert.True(colours.red.activeSelf); // team 2 is red; team 1 has no marker
        Assert.False(mine.teamColourSetter.red.activeSelf);

        press("h");
        Assert.True(stats.healthBar.gameObject.activeSelf);
        enemy.getDamageProcessor().processDamageExtra(60f);
        Engine.RunSeconds(0.3f);
        Assert.Equal(0.75f, stats.green.localScale.x, 3);
        Assert.Equal(0.25f, stats.red.localScale.x, 3);
        press("h");
        Assert.False(stats.healthBar.gameObject.activeSelf);

        press("j");
        Assert.True(stats.propsBar.gameObject.activeSelf);
        Assert.Equal("Starting HP: 240", stats.initialHP.text);
        Assert.Equal("HP Multiplier: 1", stats.hpMultiplier.text);
        press("j");
        Assert.False(stats.propsBar.gameObject.activeSelf);

        press("c");
        Assert.False(colours.red.activeSelf);
        press("c");
        Assert.True(colours.red.activeSelf);
        Assert.Empty(exceptions);
    }
}
