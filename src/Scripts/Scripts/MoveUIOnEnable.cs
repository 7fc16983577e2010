/*
 * Puts uiItem back at the set local position each time this object is enabled.
 */
using UnityEngine;

public class MoveUIOnEnable : MonoBehaviour
{
    public Transform uiItem;
    public Vector3 position;

    void OnEnable()
    {
        uiItem.localPosition = position;
    }


}
