/*
 * Tab button that asks the book to switch to its page and tab animator, then plays the click
 * sound.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BookPageSelect : MonoBehaviour, IPointerDownHandler
{
    public ButtonPingAtCam buttonPingAtCam;
    public Book bookScript;
    public Animator buttonAnimator;
    public GameObject page;

    public void OnPointerDown(PointerEventData eventData)
    {
        bookScript.changePage(page, buttonAnimator);
        buttonPingAtCam.playClickSound();
    }
}
