/*
 * Shows the logo and loads the main menu after four seconds, or at once on any key after starting
 * the Dark animation.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class LogoScene : MonoBehaviour
{
	public Animator logoAnimator;

	void Start()
	{
		StartCoroutine(moveToMainMenu(4));
	}

	// Update is called once per frame
	void Update()
	{
		if (Input.anyKeyDown)
		{
			logoAnimator.Play("Dark");
			SceneManager.LoadScene("MainMenu");
		}
	}

	IEnumerator moveToMainMenu(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);

		SceneManager.LoadScene("MainMenu");
	}
}
