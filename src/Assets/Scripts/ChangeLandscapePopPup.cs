/*
 * Drives the landscape picker popup. Three tabs (empty, filled, sky) each show one panel and put
 * that tab's button animator in the selected state while the other two go back to the initial
 * state. The empty and filled panels each have their own four-page pager. Opening the popup resets
 * both pagers to page 1 and selects the empty tab.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeLandscapePopPup : MonoBehaviour {

	public Animator emptyLandscapesButton;
	public Animator filledLandscapesButton;
	public Animator skyLandscapesButton;
	public GameObject emptyLandscapes;
	public GameObject filledLandscapes;
	public GameObject skyPanel;

	public GameObject page1;
	public GameObject page2;
	public GameObject page3;
	public GameObject page4;

	public GameObject filledPage1;
	public GameObject filledPage2;
	public GameObject filledPage3;
	public GameObject filledPage4;

	public Text pageInfo;
	public Text filledPageInfo;
	/// <summary>
	/// Both page counters are static, so every instance shares them, and OnEnable resets them to 1
	/// each time the popup opens.
	/// </summary>
	static int page;
	static int filledPage;


	void OnEnable() {
		page = 1;
		filledPage = 1;
		showPage ();
		showFilledPage ();
		showEmptyLandscapes ();
	}

	public void showEmptyLandscapes() {
		emptyLandscapesButton.Play ("ButtonSelected");
		filledLandscapesButton.Play ("ButtonInit");
		skyLandscapesButton.Play ("ButtonInit");
		emptyLandscapes.SetActive (true);
		filledLandscapes.SetActive (false);
		skyPanel.SetActive (false);
	}

	public void showFilledLandscapes() {
		emptyLandscapesButton.Play ("ButtonInit");
		filledLandscapesButton.Play ("ButtonSelected");
		skyLandscapesButton.Play ("ButtonInit");
		emptyLandscapes.SetActive (false);
		filledLandscapes.SetActive (true);
		skyPanel.SetActive (false);
	}

	public void showSkyLandscapes() {
		emptyLandscapesButton.Play ("ButtonInit");
		filledLandscapesButton.Play ("ButtonInit");
		skyLandscapesButton.Play ("ButtonSelected");
		emptyLandscapes.SetActive (false);
		filledLandscapes.SetActive (false);
		skyPanel.SetActive (true);
	}

	/// <summary>
	/// Clamped at 4, so turning right on page 4 stays on page 4 and just redraws it.
	/// </summary>
	public void turnRightPage() {
		page++;
		if (page > 4) {
			page = 4;
		}
		showPage ();
	}

	/// <summary>
	/// Clamped at 1, so turning left on the first page leaves it shown.
	/// </summary>
	public void turnLeftPage() {
		page--;
		if (page < 1) {
			page = 1;
		}
		showPage ();
	}

	/// <summary>
	/// The filled pager uses the same 1 to 4 clamps, independent of the empty pager.
	/// </summary>
	public void turnRightFilledPage() {
		filledPage++;
		if (filledPage > 4) {
			filledPage = 4;
		}
		showFilledPage ();
	}

	public void turnLeftFilledPage() {
		filledPage--;
		if (filledPage < 1) {
			filledPage = 1;
		}
		showFilledPage ();
	}

	/// <summary>
	/// Hides all four pages before showing the one matching page; the clamps keep page in 1 to 4,
	/// so exactly one is visible.
	/// </summary>
	private void showPage() {
		page1.SetActive (false);
		page2.SetActive (false);
		page3.SetActive (false);
		page4.SetActive (false);
		if (page == 1) {
			page1.SetActive (true);
		} else if (page == 2) {
			page2.SetActive (true);
		} else if (page == 3) {
			page3.SetActive (true);
		} else if (page == 4) {
			page4.SetActive (true);
		}

		// The label reads like "2/4".
		pageInfo.text = "" + page + "/4";
	}

	private void showFilledPage() {
		filledPage1.SetActive (false);
		filledPage2.SetActive (false);
		filledPage3.SetActive (false);
		filledPage4.SetActive (false);
		if (filledPage == 1) {
			filledPage1.SetActive (true);
		} else if (filledPage == 2) {
			filledPage2.SetActive (true);
		} else if (filledPage == 3) {
			filledPage3.SetActive (true);
		} else if (filledPage == 4) {
			filledPage4.SetActive (true);
		}

		filledPageInfo.text = "" + filledPage + "/4";
	}
}
