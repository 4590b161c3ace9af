using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// Shows its children as pages, one at a time from the first; a click turns the page, and a click
/// on the last page invokes comicFinished.
/// </summary>
public class ComicController : MonoBehaviour, IPointerClickHandler
{
    public UnityEvent comicFinished = new UnityEvent();

    int page;

    void OnEnable()
    {
        ShowPage(0);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (page + 1 < transform.childCount)
            ShowPage(page + 1);
        else
            comicFinished.Invoke();
    }

    void ShowPage(int n)
    {
        page = n;
        for (int i = 0; i < transform.childCount; i++)
            transform.GetChild(i).gameObject.SetActive(i == n);
    }
}
