/*
 * A trigger that kills each living animal entering it, unless that animal's prefab index is on an
 * exclusion list.
 */
using UnityEngine;

public class DeathNet : MonoBehaviour {
	void OnTriggerEnter(Collider other) {
		IAnimalRigidBodyControl animalRigidBody = other.GetComponent<IAnimalRigidBodyControl> ();
		// The null checks on the rigid body control and its animal script come first, so colliders
		// without that component are ignored. Dead animals are skipped, so kill is not called
		// again. The excluded prefab indices are 68, 81, 129 through 151, and 153; 152 is not
		// excluded. The animal script is fetched anew for every comparison.
		if (animalRigidBody != null && animalRigidBody.getAnimalScript() != null && animalRigidBody.getAnimalScript ().isAlive ()
		    && animalRigidBody.getAnimalScript ().getPrefabIndex () != 68
		    && animalRigidBody.getAnimalScript ().getPrefabIndex () != 81
		    && animalRigidBody.getAnimalScript ().getPrefabIndex () != 129
		    && animalRigidBody.getAnimalScript ().getPrefabIndex () != 130
		    && animalRigidBody.getAnimalScript ().getPrefabIndex () != 131
		    && animalRigidBody.getAnimalScript ().getPrefabIndex () != 132
		    && animalRigidBody.getAnimalScript ().getPrefabIndex () != 133
		    && animalRigidBody.getAnimalScript ().getPrefabIndex () != 134
		    && animalRigidBody.getAnimalScript ().getPrefabIndex () != 135
		    && animalRigidBody.getAnimalScript ().getPrefabIndex () != 136
		    && animalRigidBody.getAnimalScript ().getPrefabIndex () != 137
		    && animalRigidBody.getAnimalScript ().getPrefabIndex () != 138
		    && animalRigidBody.getAnimalScript ().getPrefabIndex () != 139
		    && animalRigidBody.getAnimalScript ().getPrefabIndex () != 140
		    && animalRigidBody.getAnimalScript ().getPrefabIndex () != 141
		    && animalRigidBody.getAnimalScript ().getPrefabIndex () != 142
		    && animalRigidBody.getAnimalScript ().getPrefabIndex () != 143
		    && animalRigidBody.getAnimalScript ().getPrefabIndex () != 144
		    && animalRigidBody.getAnimalScript ().getPrefabIndex () != 145
		    && animalRigidBody.getAnimalScript ().getPrefabIndex () != 146
		    && animalRigidBody.getAnimalScript ().getPrefabIndex () != 147
		    && animalRigidBody.getAnimalScript ().getPrefabIndex () != 148
		    && animalRigidBody.getAnimalScript ().getPrefabIndex () != 149
		    && animalRigidBody.getAnimalScript ().getPrefabIndex () != 150
		    && animalRigidBody.getAnimalScript ().getPrefabIndex () != 151
		    && animalRigidBody.getAnimalScript ().getPrefabIndex () != 153 )
		{
			// Only reached when every check above passed.
			animalRigidBody.getAnimalScript ().kill ();
		}
	}
}
