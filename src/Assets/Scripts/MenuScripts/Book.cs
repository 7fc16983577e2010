/*
 * Tabbed book with one active page and one highlighted tab button, which page-select buttons swap
 * together.
 */
using UnityEngine;

public class Book : MonoBehaviour
{
    public Animator currentButtonAnimator;
    public GameObject currentPage;

    public void OnEnable()
    {
        // When the book is enabled again it re-applies the selected state to the current tab and
        // shows its page.
        currentButtonAnimator.Play("ButtonSelected");
        currentPage.SetActive(true);
    }

    public void changePage(GameObject newPage, Animator newButtonAnimator)
    {
        // Picking the page already shown does nothing, so its tab is not reset and then selected
        // again.
        if(currentPage != newPage)
        {
            // The old tab goes back to its initial animation and the old page is hidden before the
            // new pair is selected and shown.
            currentButtonAnimator.Play("ButtonInit");
            currentButtonAnimator = newButtonAnimator;
            currentButtonAnimator.Play("ButtonSelected");
            currentPage.SetActive(false);
            currentPage = newPage;
            currentPage.SetActive(true);
        }

    }
}
