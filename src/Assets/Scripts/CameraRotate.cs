/*
 * Turns the camera's transform from mouse movement every frame unless CameraPanning has set the
 * static isCameraLocked. Start reads the invert settings once into ±3 multipliers. Each frame's X
 * and Y deltas are eased toward the new mouse input when inertia is on. Pitch is clamped so the
 * camera cannot flip over, and roll is always forced to 0.
 */
using UnityEngine;

public class CameraRotate : MonoBehaviour
{
    public static bool isCameraLocked = false;
    private float xDelta;
    private float yDelta;
    /// <summary>
    /// magX and magY are set only in Start, so changing an invert setting later has no effect until
    /// this component starts again.
    /// </summary>
    private float magX;
    private float magY;

    void Start()
    {
        if (GameSettings.isCameraXInvertOn())
        {
            magX = -3;
        }
        else
        {
            magX = 3;
        }
        if (GameSettings.isCameraYInvertOn())
        {
            magY = -3;
        }
        else
        {
            magY = 3;
        }
    }

    void Update()
    {
        if (!isCameraLocked)
        {
            updateXDelta();
            updateYDelta();
	        // eulerAngles.x lies in 0–360, and looking up gives values near 360. The clamp holds
	        // pitch in 275–360 or 0–85, which is ±85°. For example, 270 becomes 275 and 90 becomes
	        // 85.
	        float cosXAngle = transform.eulerAngles.x - yDelta;
            if (cosXAngle >= 180)
            {
                if (cosXAngle < 275)
                {
                    cosXAngle = 275;
                }
            }
            else
            {
                if (cosXAngle > 85)
                {
                    cosXAngle = 85;
                }
            }
            
            float sinXAngle = transform.eulerAngles.y + xDelta;
	        transform.eulerAngles = new Vector3(cosXAngle, sinXAngle, 0);
        }    
    }

    private void updateXDelta()
    {
        float currentXDelta = Input.GetAxis("Mouse X") * GameSettings.getCameraRotateSpeed() * magX;
        // The delta snaps to the new input when input grows, is within 0.5, when 15·dt exceeds 1
        // (below 15 fps), or when inertia is off. Otherwise it moves 15·dt of the way toward it:
        // with delta 6, input 0 and dt 0.02, it becomes 4.2.
        if (Mathf.Abs(currentXDelta) > Mathf.Abs(xDelta) || (Mathf.Abs(currentXDelta - xDelta) < 0.5f) || (timeDelta() * 15 > 1) || !GameSettings.isCameraInertiaOn())
        {
            xDelta = currentXDelta;
        }
        else 
        {
            xDelta = xDelta + (timeDelta() * 15) * (currentXDelta - xDelta);
        }
    }

    private void updateYDelta()
    {
        float currentYDelta = Input.GetAxis("Mouse Y") * GameSettings.getCameraRotateSpeed() * magY;
        // Same easing rule as updateXDelta, applied to vertical mouse motion.
        if (Mathf.Abs(currentYDelta) > Mathf.Abs(yDelta) || (Mathf.Abs(currentYDelta - yDelta) < 0.5f) || (timeDelta() * 15 > 1) || !GameSettings.isCameraInertiaOn())
        {
            yDelta = currentYDelta;
        }
        else 
        {
            yDelta = yDelta + (timeDelta() * 15) * (currentYDelta - yDelta);
        }
    }
    /// <summary>
    /// Same real-time step as CameraPanning.timeDelta, with unscaled time used while paused.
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
