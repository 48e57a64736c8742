// Stands in for the UniWebView plugin (UniWebView, UniWebViewTransitionEdge): keeps what the code sets; no page is shown.
using System;
using UnityEngine;

public enum UniWebViewTransitionEdge { None, Top, Left, Bottom, Right }

public partial class UniWebView : MonoBehaviour
{
    public string Url { get; private set; }
    public bool SkipEncoding { get; private set; }
    public bool BackButtonEnabled { get; private set; } = true;
    public bool ShowSpinnerWhileLoading { get; private set; } = true;
    public bool ToolbarShown { get; private set; }
    public bool ToolbarAnimated { get; private set; }
    public bool ToolbarOnTop { get; private set; }
    public bool ToolbarAdjustInset { get; private set; }
    public bool Shown { get; private set; }
    public bool ShowFade { get; private set; }
    public UniWebViewTransitionEdge ShowEdge { get; private set; }
    public float ShowDuration { get; private set; }

    public void Load(string url, bool skipEncoding = false)
    {
        Url = url;
        SkipEncoding = skipEncoding;
    }

    public void SetBackButtonEnabled(bool enabled)
    {
        BackButtonEnabled = enabled;
    }

    public void SetShowSpinnerWhileLoading(bool flag)
    {
        ShowSpinnerWhileLoading = flag;
    }

    public void SetShowToolbar(bool show, bool animated = false, bool onTop = true, bool adjustInset = false)
    {
        ToolbarShown = show;
        ToolbarAnimated = animated;
        ToolbarOnTop = onTop;
        ToolbarAdjustInset = adjustInset;
    }

    public bool Show(bool fade = false, UniWebViewTransitionEdge edge = UniWebViewTransitionEdge.None, float duration = 0.4f, Action completionHandler = null)
    {
        Shown = true;
        ShowFade = fade;
        ShowEdge = edge;
        ShowDuration = duration;
        if (completionHandler != null)
        {
            // The completion handler runs at once here, while UniWebView calls it only when the
            // show transition has finished.
            completionHandler();
        }
        return true;
    }
}
