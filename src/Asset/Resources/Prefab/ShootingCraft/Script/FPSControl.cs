/*
 * Switches the player camera between a free overhead view and direct control of one animal, seen
 * from third or first person. In Update, the configured key moves the int state from 0 to 1 to 2
 * and then out. Leaving through switchBackToBirdsView(false) sets state 3, in which the camera
 * glides away until its velocity decays and state returns to 0. While in state 1 or 2, Update
 * keeps FPSDock on the animal's dock, forwards commands and refreshes the health, bullet, score
 * and coin text. FixedUpdate runs the animal's physics and the first-person look. EnterLogic and
 * EnterLogic1 enter the same mode from outside the key handler.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class FPSControl : MonoBehaviour {
    public Transform gameComponents;
    public TimeSpeedControl timeSpeedControl;
    public UnitSelector unitSelector;
    public CameraPanning cameraPanning;
    public CameraRotate cameraRotate;
    public CursorScript cursorScript;
    
    public GameObject player;
    public Transform FPSDock;
    public GameObject cannotControlAnimPopUp;
    public GameObject aimer;
    public GameObject FPSDashboard;
    public GameObject handsContainer;

    public Text healthBar;
    public Text bulletCount;

    public GameObject BulletPanel;

    /// <summary>
    /// The animal's view distance and AI override are saved on entry and written back on exit, but
    /// only while the animal is still alive.
    /// </summary>
    private int initViewDistance;//exit FPS view mode需要
    private int initAIOverride;

    /// <summary>
    /// State 3 is set by switchBackToBirdsView(false), and the key handler ignores presses while in
    /// it.
    /// </summary>
    private int state; //0: normal mode, not listen to key F | 1: fps mode, 3rd person | 2: fps mode, 1st person | 3: when press key Esc (going back to 3rd person)
    /// <summary>
    /// This is the animal-side dock transform that FPSDock copies its position from every frame:
    /// the third-person dock in state 1, the first-person dock in state 2.
    /// </summary>
    private Transform FPSDockRef;
    private IAnimal animal;
    private IFPSAnimControl animControl;
    private Vector3 camGoBackVelocity;

    /// <summary>
    /// Each Awake overwrites this, so the last FPSControl to wake is the one reachable here.
    /// </summary>
    public static FPSControl instance;
    public void Awake()
    {
        instance = this;
    }
    public Text ScoreText;
    public GameObject ScoreBG;
    public GameObject ScoreProgress;
	public Text MazeCoinText;
    void Update()
    {
        if (Input.GetKeyDown(GameSettings.getFPSKey()))
        {
            
           
                if (state == 0)
            {
                //go to state 1 fps (third person)
                if (unitSelector.getSelectedAnimals().Count == 1)
                {
                    animal = unitSelector.getSelectedAnimals()[0];
                    animControl = animal.gameObject.GetComponent<IFPSAnimControl>();
                    if (animControl != null)
                    {
                        state = 1;
                        timeSpeedControl.unpauseTime();
                        animal.forceAnimalToWalkToDestination(animal.animalInfo.transform.position);//keep the animal still

                        aimer.SetActive(true);
                        FPSDashboard.SetActive(true);
                        unitSelector.enabled = false;
                        cameraPanning.enabled = false;
                        cameraRotate.enabled = false;

                        player.layer = 27;//put player into obstacle layer so that CameraPanning does not automatically move up
                        player.transform.parent = FPSDock;
                        player.transform.localPosition = animControl.getThirdPersonDockOffset();
                        player.transform.localEulerAngles = new Vector3(0f, 0f, 0f);

                        // While under control, the view distance is set to 0 and the AI override
                        // to 1, after the old values are stored.
                        initViewDistance = animControl.getViewDistance();
                        initAIOverride = animControl.getAIOverride();
                        animControl.setViewDistance(0);
                        animControl.setAIOverride(1);

                        animControl.initFPS(FPSDock, player.transform);

                        // The bullet panel is shown only for animals whose control reports that it
                        // needs bullets.
                        BulletPanel.SetActive(animControl.isNeedBullet());

                        FPSDockRef = animControl.getThirdPersonDock();
                        FPSDock.position = FPSDockRef.position;
                        FPSDock.forward = animControl.getForwardDirection();

                        cursorScript.updateCursorState();

						// The score and maze-coin UI is shown only when mainScript.isFindCoin() is
						// true.
						var isF  = mainScript.isFindCoin();
                        ScoreBG.gameObject.SetActive(isF);
						MazeCoinText.transform.parent.gameObject.SetActive(isF);

                    }
                    else
                    {
                        cannotControlAnimPopUp.SetActive(true);
                    }
                }
            }
            else if(state == 1)
            {
                //go to state 2 fps (first person)
                if (animControl.getFirstPersonDock() != null)
                {
                    state = 2;
                    timeSpeedControl.unpauseTime();
                    player.transform.localPosition = animControl.getFirstPersonDockOffset();
                    player.transform.localEulerAngles = new Vector3(0f, 0f, 0f);

                    animControl.initFPS2();

                    FPSDockRef = animControl.getFirstPersonDock();
                    FPSDock.position = FPSDockRef.position;
                    FPSDock.forward = animControl.getForwardDirection();
                }
                else
                {
                    switchBackToBirdsView(false);
                }
            }
            else if (state == 2)
            {
                switchBackToBirdsView(false);
            }
            
        }

        if (state == 3)
        {
            // Each frame the camera moves by the velocity times deltaTime times 10, and the
            // velocity loses deltaTime times 4 of itself. At deltaTime 0.02 it keeps 92% per
            // frame, so a starting magnitude of about 3.16 falls below 0.1 after roughly 42
            // frames.
            player.transform.position +=  camGoBackVelocity * Time.deltaTime * 10;
            camGoBackVelocity -= camGoBackVelocity * Time.deltaTime * 4;
            if(camGoBackVelocity.magnitude < 0.1f)
            {
                // The layer changes back only once the glide has ended, so CameraPanning does not
                // lift the camera during it.
                player.layer = 24;//put player into animal layer so that CameraPanning will automatically move up
                state = 0;
            }
        }

        if (state == 1 || state == 2)
        {
            // A dead animal triggers the exit, and the remaining lines of this block still run
            // this frame.
            if (!animal.isAlive())
            {
                switchBackToBirdsView(false);
            }
            // The dock is re-snapped every frame because the animal's dock moves with it.
            FPSDock.position = FPSDockRef.position;
            animControl.processFPSCommands();
            // Health is rounded to a whole number; for example, 47.6 of 100 gives "48/100".
            healthBar.text = Mathf.RoundToInt(animal.getDamageProcessor().getHealth()) + "/" + animal.getDamageProcessor().getActualInitHealth();
            bulletCount.text = animControl.getBulletCount();

            if (state == 1)//third person
            {
                viewRotateThirdPerson();
            }

			ScoreText.text = " "+FPSMazeBattleManage.Instance.GetScore().ToString()+"/"+FPSMazeBattleManage.TotalScoreWithCrazySandbox;
			// The bar's x scale is score divided by TotalScoreWithCrazySandbox, so 30 of 120 gives
			// 0.25. It is updated only while TotalScore is nonzero.
			if(FPSMazeBattleManage.TotalScore!=0)
			{
				ScoreProgress.transform.localScale = new Vector3((float)FPSMazeBattleManage.Instance.GetScore() / FPSMazeBattleManage.TotalScoreWithCrazySandbox,1,1);
			}


			MazeCoinText.text = FPSMazeBattleManage.Instance.GetMazeCoin().ToString();
        }
    }

    //for smoother real time behavior
    void FixedUpdate()
    {
        if (state == 1 || state == 2)
        {
            animControl.processFPSPhysics();

            if (state == 2)
            {
                viewRotateFirstPerson();
            }
        }
    }

    /// <summary>
    /// With endBattle set to true, state goes straight to 0, with no glide and no call to exitFPS,
    /// and the saved animal settings are not restored. The player layer is then set to 24 after 0.1
    /// seconds by the coroutine. With false, the saved settings are restored and state 3 runs the
    /// glide.
    /// </summary>
    public void switchBackToBirdsView(bool endBattle)
    {
        if (endBattle)
        {
            state = 0;
            player.layer = 27;
            restorePlayerLayer();
        }
        else
        {
            state = 3;
            unitSelector.enabled = true;
            // The glide heads up and backward from where the animal faces; a forward of (0,0,1)
            // gives (0,1,-3).
            camGoBackVelocity = Vector3.up - animControl.getForwardDirection() * 3;
            if (animal.isAlive()) {
                animControl.setViewDistance(initViewDistance);
                animControl.setAIOverride(initAIOverride);
            }
            animControl.exitFPS();
        }

        cameraPanning.enabled = true;
        cameraRotate.enabled = true;

        aimer.SetActive(false);
        FPSDashboard.SetActive(false);
        handsContainer.SetActive(false);
        // Setting transform.parent keeps the camera's world position, so the state 3 glide starts
        // from where the camera was.
        player.transform.parent = gameComponents;



        cursorScript.updateCursorState();
    }

    /// <summary>
    /// The dock's pitch and yaw both change from mouse movement. Pitch stays within 85 degrees of
    /// level in either direction: values of 180 or more stand for looking up and are held at 275 or
    /// above, and lower values are held at 85 or below. For example, 80 with a mouse Y of -10 gives
    /// 90, which becomes 85.
    /// </summary>
    private void viewRotateThirdPerson()
    {
        float rotX = Input.GetAxis("Mouse X") * GameSettings.getCameraRotateSpeed() * 2;
        float rotY = Input.GetAxis("Mouse Y") * GameSettings.getCameraRotateSpeed() * 2;
        float doubledAngle = FPSDock.transform.eulerAngles.x - rotY;
        if (doubledAngle >= 180.0f)
        {
            if (doubledAngle < 275.0f)
            {
                doubledAngle = 275.0f;
            }
        }
        else
        {
            if(doubledAngle > 85.0f)
                doubledAngle = 85.0f;
        }

        float finalY = FPSDock.transform.eulerAngles.y + rotX;
        
        FPSDock.transform.eulerAngles = new Vector3(doubledAngle, finalY, 0f);
    }

    /// <summary>
    /// Pitch goes on the player's local x, so the dock stays level, while yaw goes on the dock. The
    /// animal is then spun about world up around its main rigidbody to match the new yaw.
    /// </summary>
    private void viewRotateFirstPerson()
    {
        float rotX = Input.GetAxis("Mouse X") * GameSettings.getCameraRotateSpeed() * 2;
        float rotY = Input.GetAxis("Mouse Y") * GameSettings.getCameraRotateSpeed() * 2;
        float doubledAngle = player.transform.localEulerAngles.x - rotY;
        if (doubledAngle >= 180.0f)
        {
            if (doubledAngle < 275.0f)
            {
                doubledAngle = 275.0f;
            }
        }
        else
        {
            if (doubledAngle > 85.0f)
                doubledAngle = 85.0f;
        }
        player.transform.localEulerAngles = new Vector3(doubledAngle, 0f, 0f);

        //get new angle y
        float finalY = FPSDock.transform.eulerAngles.y + rotX;
        FPSDock.transform.eulerAngles = new Vector3(0f, finalY, 0f);//for maintaining forward direction for processFPSCommands()

        //rotate animal to this angle
        float yDeg2Rotate = finalY - animControl.getMainRigidBody().transform.eulerAngles.y;
        animal.transform.RotateAround(animControl.getMainRigidBody().transform.position, new Vector3(0f, 1f, 0f), yDeg2Rotate);
    }
    
    //when someone get into fps mode and someone else want to do that a bit too fast, then the player will remain in layer 27, so this is to restore the player layer back to 24
    private void restorePlayerLayer()
    {
        // The layer change waits 0.1 seconds before it takes effect.
        StartCoroutine(restorePlayerLayer(0.1f));
    }

    IEnumerator restorePlayerLayer(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        player.layer = 24;
    }

    public int getState()
    {
        return state;
    }
    public SandboxMainScript mainScript;
	/// <summary>
	/// Does the same state 0 entry as the key handler, but leaves BulletPanel unchanged. In state 1
	/// it does nothing, and in state 2 it leaves control mode.
	/// </summary>
	public void EnterLogic()
	{
		if (state == 0)
		{
			//go to state 1 fps (third person)
			if (unitSelector.getSelectedAnimals().Count == 1)
			{
				animal = unitSelector.getSelectedAnimals()[0];
				animControl = animal.gameObject.GetComponent<IFPSAnimControl>();
				if (animControl != null)
				{
					state = 1;
					timeSpeedControl.unpauseTime();
					animal.forceAnimalToWalkToDestination(animal.animalInfo.transform.position);//keep the animal still

					aimer.SetActive(true);
					FPSDashboard.SetActive(true);
					unitSelector.enabled = false;
					cameraPanning.enabled = false;
					cameraRotate.enabled = false;

					player.layer = 27;//put player into obstacle layer so that CameraPanning does not automatically move up
					player.transform.parent = FPSDock;
					player.transform.localPosition = animControl.getThirdPersonDockOffset();
					player.transform.localEulerAngles = new Vector3(0f, 0f, 0f);

					initViewDistance = animControl.getViewDistance();
					initAIOverride = animControl.getAIOverride();
					animControl.setViewDistance(0);
					animControl.setAIOverride(1);

					animControl.initFPS(FPSDock, player.transform);

					FPSDockRef = animControl.getThirdPersonDock();
					FPSDock.position = FPSDockRef.position;
					FPSDock.forward = animControl.getForwardDirection();

					cursorScript.updateCursorState();
					var isF  = mainScript.isFindCoin();
                    ScoreBG.gameObject.SetActive(isF);
						MazeCoinText.transform.parent.gameObject.SetActive(isF);

				}
				else
				{
					cannotControlAnimPopUp.SetActive(true);
				}
			}
		}
		else if(state == 2)
		{
			switchBackToBirdsView(false);
		}
	}
	/// <summary>
	/// Enters third-person control of the given animal without checking the current state or the
	/// selection. The IAnimal comes from the same GameObject. ScoreBG is always shown, and the
	/// maze-coin text is left as it is.
	/// </summary>
	public void EnterLogic1(IFPSAnimControl fpsAnimalControl)
	{
		animal=fpsAnimalControl.GetComponent<IAnimal>();
		animControl = fpsAnimalControl;
		if (animControl != null)
		{
			state = 1;
			timeSpeedControl.unpauseTime();
			animal.forceAnimalToWalkToDestination(animal.animalInfo.transform.position);//keep the animal still

			aimer.SetActive(true);
			FPSDashboard.SetActive(true);
			unitSelector.enabled = false;
			cameraPanning.enabled = false;
			cameraRotate.enabled = false;

			player.layer = 27;//put player into obstacle layer so that CameraPanning does not automatically move up
			player.transform.parent = FPSDock;
			player.transform.localPosition = animControl.getThirdPersonDockOffset();
			player.transform.localEulerAngles = new Vector3(0f, 0f, 0f);

			initViewDistance = animControl.getViewDistance();
			initAIOverride = animControl.getAIOverride();
			animControl.setViewDistance(0);
			animControl.setAIOverride(1);

			animControl.initFPS(FPSDock, player.transform);

			FPSDockRef = animControl.getThirdPersonDock();
			FPSDock.position = FPSDockRef.position;
			FPSDock.forward = animControl.getForwardDirection();

			cursorScript.updateCursorState();

			ScoreBG.gameObject.SetActive(true);


		}
		else
		{
			cannotControlAnimPopUp.SetActive(true);
		}
	}
}
