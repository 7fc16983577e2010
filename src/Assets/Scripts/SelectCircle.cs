/*
 * Keeps a selection circle placed under a unit. Every frame it takes the main reference's x and z,
 * and sets its height to the lowest y among the main reference and the four height references,
 * plus addToMinHeight. Its renderer shows only while this component is enabled, and the position
 * is also set right away on enable.
 */
using UnityEngine;

public class SelectCircle : MonoBehaviour
{
    private float minY = 10;

    public Transform mainRef;
    public Transform heightRef1;
    public Transform heightRef2;
    public Transform heightRef3;
    public Transform heightRef4;
    public float addToMinHeight;
    public Renderer circleRenderer;

    private void OnEnable()
    {
        circleRenderer.enabled = true;
        positionSet();
    }

    private void OnDisable()
    {
        circleRenderer.enabled = false;
    }

    void Update()
    {
        positionSet();
    }

    private void positionSet()
    {
        // Starting at 10000 lets any reference lower than that win the comparison; all five
        // transforms must be assigned.
        minY = 10000;
        if (mainRef.position.y < minY)
        {
            minY = mainRef.position.y;
        }
        if (heightRef1.position.y < minY)
        {
            minY = heightRef1.position.y;
        }
        if (heightRef2.position.y < minY)
        {
            minY = heightRef2.position.y;
        }
        if (heightRef3.position.y < minY)
        {
            minY = heightRef3.position.y;
        }
        if (heightRef4.position.y < minY)
        {
            minY = heightRef4.position.y;
        }

        transform.position = new Vector3(mainRef.position.x, minY + addToMinHeight, mainRef.position.z);
    }
}
