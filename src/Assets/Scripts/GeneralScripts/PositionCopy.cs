using UnityEngine;

/// <summary>
/// Keeps this object at a fixed world-space offset from refObject. Only position is followed;
/// refObject's rotation never turns the offset.
/// </summary>
public class PositionCopy : MonoBehaviour
{
    public Transform refObject;
    public float xOffset;
    public float yOffset;
    public float zOffset;
    public bool keepCurrentOffset;

    Vector3 offset;
    // Start is called before the first frame update
    void Start()
    {
        // The offset is fixed once in Start. With keepCurrentOffset, the scene placement wins and
        // x/y/zOffset are ignored: ref at (0,0,0) and this at (1,2,0) keep (1,2,0).
        if(keepCurrentOffset)
        {
            offset = transform.position - refObject.position;
        }
        else
        {
            offset = new Vector3(xOffset, yOffset, zOffset);
        }
    }

    // Update is called once per frame
    void Update()
    {
        transform.position = refObject.position + offset;
    }
}
