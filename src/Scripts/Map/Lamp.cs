/*
 * On enable, sets the light range to normalRange times local x scale, so 5 at scale 2 gives 10.
 */
using UnityEngine;

public class Lamp: MonoBehaviour {
    
    public Light lightSource;
    public float normalRange;

	void OnEnable() {
        lightSource.range = normalRange * transform.localScale.x;
    }
}
