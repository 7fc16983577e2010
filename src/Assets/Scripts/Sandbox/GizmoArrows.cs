/*
 * Lets the player drag the object given to setObjectToMove along one of three arrows with the left
 * mouse button. On a press, a raycast on arrowsLayer picks the arrow, and the drag axis is this
 * gizmo's own right, up or forward. While the button is held, Update moves the object by how far
 * the mouse ray's nearest point on that axis has shifted since the press. The gizmo follows the
 * object every frame.
 */
using UnityEngine;

public class GizmoArrows : MonoBehaviour
{
    public Transform arrowX;
    public Transform arrowY;
    public Transform arrowZ;
    public LayerMask arrowsLayer;

    Transform objectToMove;
    bool dragging;
    Vector3 dragAxis;
    Vector3 dragStartPosition;
    float dragStartParam;

    public void setObjectToMove(Transform objectToMove)
    {
        this.objectToMove = objectToMove;
        dragging = false;
    }

    void Update()
    {
        if (objectToMove == null)
        {
            return;
        }

        if (Input.GetMouseButtonDown(0))
        {
            RaycastHit hit;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hit, 1000, arrowsLayer))
            {
                dragging = true;
                if (isArrow(hit.transform, arrowX))
                {
                    dragAxis = transform.right;
                }
                else if (isArrow(hit.transform, arrowY))
                {
                    dragAxis = transform.up;
                }
                else if (isArrow(hit.transform, arrowZ))
                {
                    dragAxis = transform.forward;
                }
                else
                {
                    // A hit on the arrow layer that belongs to none of the three arrows starts no
                    // drag.
                    dragging = false;
                }
                dragStartPosition = objectToMove.position;
                dragStartParam = paramOnAxis(ray, dragStartParam);
            }
        }

        if (!Input.GetMouseButton(0))
        {
            dragging = false;
        }

        if (dragging)
        {
            float param = paramOnAxis(Camera.main.ScreenPointToRay(Input.mousePosition), dragStartParam);
            // Moving by the change in the parameter keeps the grab point under the mouse: for
            // example, a start of 2.0 and a current value of 3.5 move the object 1.5 units along
            // the axis.
            objectToMove.position = dragStartPosition + dragAxis * (param - dragStartParam);
        }

        // This runs even when no drag is under way, so the gizmo keeps up with the object if
        // something else moves it.
        transform.position = objectToMove.position;
    }

    //where the mouse ray passes closest to the dragged axis (through the drag's start position), as a distance along the axis
    float paramOnAxis(Ray ray, float previous)
    {
        Vector3 w = dragStartPosition - ray.origin;
        float b = Vector3.Dot(dragAxis, ray.direction);
        // Both directions are unit length, so this is the squared sine of the angle between them;
        // near zero the lines are parallel, no single nearest point exists, and the last value is
        // kept.
        float denom = 1f - b * b;
        if (denom < 0.000001f)
        {
            return previous;
        }
        return (b * Vector3.Dot(ray.direction, w) - Vector3.Dot(dragAxis, w)) / denom;
    }

    bool isArrow(Transform hitTransform, Transform arrow)
    {
        // IsChildOf also lets a hit on an arrow's child mesh count as that arrow.
        return arrow != null && (hitTransform == arrow || hitTransform.IsChildOf(arrow));
    }
}
