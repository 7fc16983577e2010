/*
 * Moves a CharacterController-driven camera from keyboard input, with optional inertia. Each
 * Update first checks Tab, which flips between two movement modes and sets the static
 * CameraRotate.isCameraLocked to match, then sums one vector per key axis, ramps speedFactor up or
 * down, and moves along the last nonzero direction. The static flags are shared by every instance
 * and are read by other code. All timing goes through timeDelta, so panning speed does not depend
 * on Time.timeScale.
 */
using UnityEngine;

public class CameraPanning : MonoBehaviour
{
    /// <summary>
    /// True: forward and up follow the camera's tilted axes. False: forward is flattened to the
    /// horizontal plane and up is world Y. Tab sets CameraRotate.isCameraLocked to the opposite of
    /// this value.
    /// </summary>
    public static bool motionRelativeToCamAxis = true;
    public static bool cameraPanningEnabled = true;
    public CharacterController charCont;
    public CursorScript cursorScript;
    /// <summary>
    /// Stays between 0 and 20 because increaseSpeedFactor and decreaseSpeedFactor clamp it.
    /// </summary>
    private float speedFactor;
    /// <summary>
    /// Keeps the last nonzero pan vector, so the camera keeps gliding along it while speedFactor
    /// decays after every key is released.
    /// </summary>
    private Vector3 direction;

    private void Start()
    {
        speedFactor = 0;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Tab))
        {
            if (!motionRelativeToCamAxis)
            {
                motionRelativeToCamAxis = true;
                CameraRotate.isCameraLocked = false;
            }
            else
            {
                motionRelativeToCamAxis = false;
                CameraRotate.isCameraLocked = true;
            }
            // Called after both flags have changed, so the cursor update sees the new mode.
            cursorScript.updateCursorState();
        }
        if (cameraPanningEnabled)
        {   
            Vector3 panMotionSummed = new Vector3(0, 0, 0);

            // Forward wins when forward and back are both held because the check is an if/else.
            // Right/left and up/down behave the same way.
            if (Input.GetKey(GameSettings.getForwardPanningKey()) || Input.GetKey(KeyCode.UpArrow))
            {
                if (motionRelativeToCamAxis)
                {
                    panMotionSummed = panMotionSummed + charCont.transform.forward;
                }
                else
                {
                    // The flattened vector is not renormalised, so steeper pitch means slower
                    // horizontal panning. Forward (0, -0.6, 0.8) gives (0, 0, 0.8).
                    panMotionSummed = panMotionSummed + new Vector3(charCont.transform.forward.x, 0, charCont.transform.forward.z);
                }
            }
            else if (Input.GetKey(GameSettings.getBackPanningKey()) || Input.GetKey(KeyCode.DownArrow))
            {
                if (motionRelativeToCamAxis)
                {
                    panMotionSummed = panMotionSummed - charCont.transform.forward;
                }
                else
                {
                    panMotionSummed = panMotionSummed - new Vector3(charCont.transform.forward.x, 0, charCont.transform.forward.z);
                }
            }

            if (Input.GetKey(GameSettings.getRightPanningKey()) || Input.GetKey(KeyCode.RightArrow))
            {
                panMotionSummed = panMotionSummed + charCont.transform.right;
            }
            else if(Input.GetKey(GameSettings.getLeftPanningKey()) || Input.GetKey(KeyCode.LeftArrow))
            {
                panMotionSummed = panMotionSummed - charCont.transform.right;
            }

            if (Input.GetKey(GameSettings.getUpPanningKey()))
            {
                if (motionRelativeToCamAxis)
                {
                    panMotionSummed = panMotionSummed + charCont.transform.up;
                }
                else
                {
                    panMotionSummed = panMotionSummed + new Vector3(0, 1, 0);   
                }
            }
            else if (Input.GetKey(GameSettings.getDownPanningKey()))
            {
                if (motionRelativeToCamAxis)
                {
                    panMotionSummed = panMotionSummed - charCont.transform.up;
                }
                else
                {
                    panMotionSummed = panMotionSummed - new Vector3(0, 1, 0);
                }
            }

            // The sum is not normalised either, so forward plus right moves about 1.41 times
            // faster than a single key.
            if (Mathf.Abs(panMotionSummed.x) > 0 || Mathf.Abs(panMotionSummed.y) > 0 || Mathf.Abs(panMotionSummed.z) > 0) // if panning vector has any nonzero component, increase speed acceleration
            {
                increaseSpeedFactor();
                direction = panMotionSummed;
            }
            else // else decrease it (inertia effect)
            {
                decreaseSpeedFactor();
            }
            // While speedFactor is above zero the camera keeps moving even with no key held, which
            // gives the glide-out.
            if (speedFactor > 0) // if velocity is > 0, (is moving)
            {
                int speedIncrease = 1;
                if (Input.GetKey(KeyCode.Space))
                {
                    // Holding Space multiplies the final speed by 4.
                    speedIncrease = 4;
                }
                // timeDelta cancels timeScale, so this displacement stays the same in slow motion
                // or while paused.
                charCont.Move(direction * speedFactor * speedIncrease * GameSettings.getCameraPanningSpeed() * timeDelta());
            }
        }
    }

    /// <summary>
    /// With inertia on, speed rises 60 per real second and hits the cap of 20 after 1/3 s, about 20
    /// frames at 60 fps (+1 per frame). Without inertia it jumps straight to 20.
    /// </summary>
    private void increaseSpeedFactor()
    {
        if (GameSettings.isCameraInertiaOn())
        {
            if (speedFactor < 20)
            {
                speedFactor = speedFactor + timeDelta() * 60;
            }
            if (speedFactor > 20)
            {
                speedFactor = 20;
            }
        }
        else
        {
            speedFactor = 20;
        }
    }

    /// <summary>
    /// Mirrors increaseSpeedFactor: with inertia it falls 60 per second and is clamped at 0;
    /// without inertia it stops at once.
    /// </summary>
    private void decreaseSpeedFactor()
    {
        if (GameSettings.isCameraInertiaOn())
        {
            if (speedFactor > 0)
            {
                speedFactor = speedFactor - timeDelta() * 60;
            }
            if (speedFactor < 0)
            {
                speedFactor = 0;
            }
        }  
        else
        {
            speedFactor = 0;
        }
    }

    /// <summary>
    /// Returns real elapsed frame time. With timeScale 0.5 and deltaTime 0.008 it returns 0.016.
    /// When timeScale is 0, deltaTime is also 0, so unscaledDeltaTime is used, which lets the
    /// camera keep moving while the game is paused.
    /// </summary>
    private float timeDelta()
    {
        if (Time.timeScale > 0)
        {
            return Time.deltaTime / Time.timeScale;
        }
        else
        {
            return Time.unscaledDeltaTime;
        }
    }
}
