using UnityEngine;

/// <summary>
/// Follows reference every frame, raised by offset along world Y only; reference's rotation is
/// ignored.
/// </summary>
public class PositionerWithHeightOffset : MonoBehaviour
{
    public Transform reference;
    public float offset;
    // Update is called once per frame
    void Update()
    {
        transform.position = reference.position + new Vector3(0, offset, 0);
    }
}
