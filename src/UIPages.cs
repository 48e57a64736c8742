/*
 * In Awake it collects the UIPage components on its direct children and holds the currently
 * selected page, which the pages themselves set and clear.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPages : MonoBehaviour {
    [HideInInspector]
    public List<UIPage> pages;

    [HideInInspector]
    public UIPage SelectedPage;

    void Awake()
    {
        pages = new List<UIPage>();
        foreach (Transform child in transform)
        {
            var page = child.GetComponent<UIPage>();
            if (page != null)
            {
                pages.Add(page);
            }
        }
    }

    /// <summary>
    /// Does nothing before Awake has built the list. The chosen page is switched on first, then
    /// every other registered page is switched off. A page that is not one of the children is still
    /// switched on.
    /// </summary>
    internal void SetDefaultPage(UIPage page)
    {
        if (pages == null)
        {
            return;
        }
        page.SetIsOn(true);
        foreach (var item in pages)
        {
            if (item != page)
            {
                item.SetIsOn(false);
            }
        }
    }
}
