/*
 * Pages through the children of one parent object one at a time, showing a 1-based "page/total"
 * label and playing a click sound on each turn. Start collects the pages, and it must run before
 * pageRight or pageLeft are used.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BookLet : MonoBehaviour
{
    public ButtonPingAtCam buttonPingAtCam;
    public Transform pagesObject;
    public Text pageInfo;

    private List<Transform> pages;

    int currentPage;
    // Start is called before the first frame update
    void Start()
    {
        currentPage = 0;
        pages = new List<Transform>();
        // Every child counts as a page, in hierarchy order, and all of them are hidden first.
        foreach (Transform child in pagesObject)
        {
            child.gameObject.SetActive(false);
            pages.Add(child);
        }
        // Needs at least one child under pagesObject; with none, indexing the empty list throws.
        pages[0].gameObject.SetActive(true);
        updatePageInfoText();
    }

    public void pageRight()
    {
        buttonPingAtCam.playClickSound();
        pages[currentPage].gameObject.SetActive(false);
        // At the last page the index stays put, so the same page is hidden and then shown again,
        // and the label does not change.
        if (currentPage < pages.Count - 1)
        {
            currentPage++;
        }
        pages[currentPage].gameObject.SetActive(true);
        updatePageInfoText();
    }

    public void pageLeft()
    {
        buttonPingAtCam.playClickSound();
        pages[currentPage].gameObject.SetActive(false);
        // At the first page the index stays at 0, so the page stays on screen.
        if (currentPage > 0)
        {
            currentPage--;
        }
        pages[currentPage].gameObject.SetActive(true);
        updatePageInfoText();
    }

    void updatePageInfoText()
    {
        // Shows the page as 1-based, so index 2 of 5 pages reads "3/5".
        pageInfo.text = (currentPage + 1) + "/" + pages.Count;
    }
}
