/*
 * Starts the LegsRun state on the assigned Animator when the object starts.
 */
using UnityEngine;

public class TerrorTest : MonoBehaviour
{
	public Animator LegAnimator;

    void Start()
    {
		LegAnimator.Play("LegsRun");
    }

    void Update()
    {

    }
}
