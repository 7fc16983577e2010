/*
 * While enabled, the hammer weighs 150 and the main body gets drag 10. Disabling it sets the
 * hammer to 1 and the drag to 0.
 */
using UnityEngine;

public class HammerMassScript : MonoBehaviour
{
    public Rigidbody hammerRigidbody;
    public Rigidbody animalMainRigidBody;

    private void OnDisable()
    {
        hammerRigidbody.mass = 1;
        animalMainRigidBody.drag = 0;
    }

    private void OnEnable()
    {
        hammerRigidbody.mass = 150;
        animalMainRigidBody.drag = 10;
    }
}
