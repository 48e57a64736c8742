/*
 * Static extension methods for Unity UI objects. They build a rectangle from a RectTransform's
 * local position, size, scale and pivot, and test two such rectangles for overlap. They show or
 * hide objects either by toggling the active flag only when it differs or by collapsing local
 * scale to zero and restoring it to one. Other helpers write strings into child Text components,
 * swap an Image's material between shader-based looks and the default, re-parent, clear children,
 * find world centres and force layout rebuilds. Most overloads forward a component's GameObject or
 * Transform to one core method per family, so behaviour changes belong in those cores.
 */
using System;
using UnityEngine.UI;

public static class RectTransformUtils
{

    /// <summary>
    /// Four-slot buffer shared by every GetCenterPosition overload so GetWorldCorners does not
    /// allocate per call; its contents are only valid until the next such call.
    /// </summary>
    private static readonly UnityEngine.Vector3[] m_Corners = new UnityEngine.Vector3[4];


    /// <summary>
    /// Both rectangles come from WorldRect, which works in each transform's parent space, so the
    /// comparison reflects on-screen overlap only when both transforms share the same coordinate
    /// frame.
    /// </summary>
    static public bool Overlaps(this UnityEngine.RectTransform a, UnityEngine.RectTransform b)
    {
        return a.WorldRect().Overlaps(b.WorldRect());
    }
    /// <summary>
    /// allowInverse is passed to Rect.Overlaps, letting it accept rectangles with negative width or
    /// height, such as those produced here by a negative localScale or sizeDelta.
    /// </summary>
    static public bool Overlaps(this UnityEngine.RectTransform a, UnityEngine.RectTransform b, bool allowInverse)
    {
        return a.WorldRect().Overlaps(b.WorldRect(), allowInverse);
    }
    /// <summary>
    /// Built from localPosition, so the result is in the parent's space, and sizeDelta matches the
    /// drawn size only when the anchors do not stretch. Example: sizeDelta (200,100), localScale
    /// (0.5,1), pivot (0.5,0.5), localPosition (10,20) gives width 100, height 100, x = 10 - 50 =
    /// -40, y = 20 - 50 = -30.
    /// </summary>
    static public UnityEngine.Rect WorldRect(this UnityEngine.RectTransform rectTransform)
    {
        UnityEngine.Vector2 sizeDelta = rectTransform.sizeDelta;
        // Only this transform's own localScale is applied; scales of parent transforms do not
        // enter the size.
        float rectTransformWidth = sizeDelta.x * rectTransform.localScale.x;
        float rectTransformHeight = sizeDelta.y * rectTransform.localScale.y;
        UnityEngine.Vector3 position = rectTransform.localPosition;
        return new UnityEngine.Rect(position.x - rectTransformWidth * rectTransform.pivot.x,
                                    position.y - rectTransformHeight * rectTransform.pivot.y,
                                    rectTransformWidth, rectTransformHeight);
    }




    #region SetActive2
    // isActive state
    static public void SetActive2(this UnityEngine.GameObject go, bool isActive)
    {
        // Compares activeSelf, which ignores parents, so an object whose own flag is already true
        // is left alone even if an inactive parent keeps it hidden.
        if (go.activeSelf != isActive)
        {
            go.SetActive(isActive);
        }
    }


    // make it easier to use

    static public void SetActive2(this UnityEngine.Transform trans, bool isActive)
    {
        // This and the overloads below pass the component's gameObject to the core method, so all
        // of them share its compare-then-set behaviour.
        SetActive2(trans.gameObject, isActive);
    }
    static public void SetActive2(this UnityEngine.RectTransform trans, bool isActive)
    {
        SetActive2(trans.gameObject, isActive);
    }

    static public void SetActive2(this UnityEngine.UI.Button trans, bool isActive)
    {
        SetActive2(trans.gameObject, isActive);
    }
    static public void SetActive2(this UnityEngine.UI.Text trans, bool isActive)
    {
        SetActive2(trans.gameObject, isActive);
    }
    static public void SetActive2(this UnityEngine.UI.Image trans, bool isActive)
    {
        SetActive2(trans.gameObject, isActive);
    }
    static public void SetActive2(this ListViewEx trans, bool isActive)
    {
        SetActive2(trans.gameObject, isActive);
    }

    static public void SetActive2(this UIPage trans, bool isActive)
    {
        SetActive2(trans.gameObject, isActive);
    }
    static public void SetActive2(this UIPages trans, bool isActive)
    {
        SetActive2(trans.gameObject, isActive);
    }

    static public void SetActive2(this FramePlayer trans, bool isActive)
    {
        SetActive2(trans.gameObject, isActive);
    }

    static public void SetActive2(this ProgressBar trans, bool isActive)
    {
        SetActive2(trans.gameObject, isActive);
    }
    static public void SetActive2(this OutletInfosBehaviour trans, bool isActive)
    {
        SetActive2(trans.gameObject, isActive);
    }
    static public void SetActive2(this UnityEngine.UI.RawImage trans, bool isActive)
    {
        SetActive2(trans.gameObject, isActive);
    }

    static public void SetActive2(this UnityEngine.UI.InputField trans, bool isActive)
    {
        SetActive2(trans.gameObject, isActive);
    }

    static public void SetActive2(this AnimControl trans, bool isActive)
    {
        SetActive2(trans.gameObject, isActive);
    }

    static public void SetActive2(this LoopScrollRect trans, bool isActive)
    {
        SetActive2(trans.gameObject, isActive);
    }
    #endregion




    #region SetActive

    /// <summary>
    /// The SetActiveEx family hides by scaling to zero instead of deactivating, so the object stays
    /// active and its components keep running while nothing is drawn.
    /// </summary>
    static public void SetActiveEx(this AnimControl trans, bool isActive)
    {
        trans.transform.SetActiveEx(isActive);
    }

    static public void SetActiveEx(this UnityEngine.GameObject go, bool isActive)
    {
        go.transform.SetActiveEx(isActive);
    }

    static public void SetActiveEx(this UnityEngine.Transform trans, bool isActive)
    {
        // Showing always writes scale (1,1,1), so a custom scale such as (2,2,1) is lost after one
        // hide and show cycle.
        if (!isActive)
        {
            trans.localScale = new UnityEngine.Vector3(0.0f, 0.0f, 0.0f);
        }
        else
        {
            trans.localScale = new UnityEngine.Vector3(1.0f, 1.0f, 1.0f);
        }
    }
    /// <summary>
    /// Same body as the Transform overload; the compiler picks this one when the argument's static
    /// type is RectTransform.
    /// </summary>
    static public void SetActiveEx(this UnityEngine.RectTransform trans, bool isActive)
    {
        if (!isActive)
        {
            trans.localScale = new UnityEngine.Vector3(0.0f, 0.0f, 0.0f);
        }
        else
        {
            trans.localScale = new UnityEngine.Vector3(1.0f, 1.0f, 1.0f);
        }
    }

    /// <summary>
    /// The component overloads pass their transform, which resolves to the Transform overload
    /// above.
    /// </summary>
    static public void SetActiveEx(this UnityEngine.UI.Button trans, bool isActive)
    {
        trans.transform.SetActiveEx(isActive);
    }
    static public void SetActiveEx(this UnityEngine.UI.Text trans, bool isActive)
    {
        trans.transform.SetActiveEx(isActive);
    }
    static public void SetActiveEx(this UnityEngine.UI.Image trans, bool isActive)
    {
        trans.transform.SetActiveEx(isActive);
    }
    static public void SetActiveEx(this ListViewEx trans, bool isActive)
    {
        trans.transform.SetActiveEx(isActive);
    }

    static public void SetActiveEx(this UIPage trans, bool isActive)
    {
        trans.transform.SetActiveEx(isActive);
    }
    static public void SetActiveEx(this UIPages trans, bool isActive)
    {
        trans.transform.SetActiveEx(isActive);
    }

    static public void SetActiveEx(this FramePlayer trans, bool isActive)
    {
        trans.transform.SetActiveEx(isActive);
    }

    static public void SetActiveEx(this ProgressBar trans, bool isActive)
    {
        trans.transform.SetActiveEx(isActive);
    }
    static public void SetActiveEx(this OutletInfosBehaviour trans, bool isActive)
    {
        trans.transform.SetActiveEx(isActive);
    }
    static public void SetActiveEx(this UnityEngine.UI.RawImage trans, bool isActive)
    {
        trans.transform.SetActiveEx(isActive);
    }
    static public void SetActiveEx(this UnityEngine.UI.InputField trans, bool isActive)
    {
        trans.transform.SetActiveEx(isActive);
    }

    #endregion


    static public void SetText(this UnityEngine.UI.Text text, string txt)
    {
        text.text = txt;
    }

    static public void SetButtonText(this UnityEngine.UI.Button btn, string txt)
    {
        // GetComponentInChildren checks the button itself and then its descendants, skipping
        // inactive objects, so only the first active Text found gets the string; with none found
        // nothing changes.
        UnityEngine.UI.Text text = btn.GetComponentInChildren<UnityEngine.UI.Text>();
        if (text == null)
            return;

        text.text = txt;
    }
    static public void SetButtonChildsText(this UnityEngine.UI.Button btn, string txt)
    {
        // includeInactive is true, so every Text under the button, hidden ones included, receives
        // the same string; with no Text found the loop runs zero times.
        UnityEngine.UI.Text[] texts = btn.GetComponentsInChildren<UnityEngine.UI.Text>(true);
        if (texts == null)
            return;

        foreach (UnityEngine.UI.Text text in texts)
        {
            text.text = txt;
        }
    }

    static public void SetButtonText2(this UnityEngine.UI.Button btn, string txt)
    {
        // Find looks only at direct children named exactly "Text", not deeper descendants; if that
        // child or its Text component is absent the label is left untouched.
        UnityEngine.Transform child = btn.transform.Find("Text");
        UnityEngine.UI.Text text = child != null ? child.GetComponent<UnityEngine.UI.Text>() : null;
        if (text == null)
            return;

        text.text = txt;
    }

    static public void SetPageText(this UIPage btn, string txt)
    {
        // Same first-active-Text lookup as SetButtonText, repeated for the other component types
        // below.
        UnityEngine.UI.Text text = btn.GetComponentInChildren<UnityEngine.UI.Text>();
        if (text == null)
            return;

        text.text = txt;
    }

    static public void SetToggleText(this UnityEngine.UI.Toggle btn, string txt)
    {
        UnityEngine.UI.Text text = btn.GetComponentInChildren<UnityEngine.UI.Text>();
        if (text == null)
            return;

        text.text = txt;
    }

    static public void SetImageText(this UnityEngine.UI.Image btn, string txt)
    {
        UnityEngine.UI.Text text = btn.GetComponentInChildren<UnityEngine.UI.Text>();
        if (text == null)
            return;

        text.text = txt;
    }
    static public void SetTransformChildText(this UnityEngine.Transform btn, string txt)
    {
        UnityEngine.UI.Text text = btn.GetComponentInChildren<UnityEngine.UI.Text>();
        if (text == null)
            return;

        text.text = txt;
    }
    static public void SetGameObjectChildText(this UnityEngine.UI.Image btn, string txt)
    {
        UnityEngine.UI.Text text = btn.GetComponentInChildren<UnityEngine.UI.Text>();
        if (text == null)
            return;

        text.text = txt;
    }

    static public void SetImageGray(this UnityEngine.Transform image)
    {
        // Looks up the Image on the same object and delegates to the Image overload.
        image.GetComponent<UnityEngine.UI.Image>().SetImageGray();
    }

    static public void SetImageBlack(this UnityEngine.Transform image)
    {
        image.GetComponent<UnityEngine.UI.Image>().SetImageBlack();
    }
    static public void SetImageRaw(this UnityEngine.Transform image)
    {
        image.GetComponent<UnityEngine.UI.Image>().SetImageRaw();
    }
    static public void SetImageGray(this UnityEngine.UI.Button image)
    {
        // Button.image is the button's target graphic as an Image, so the look is applied to that
        // graphic.
        image.image.SetImageGray();
    }

    static public void SetImageBlack(this UnityEngine.UI.Button image)
    {
        image.image.SetImageBlack();
    }
    static public void SetImageRaw(this UnityEngine.UI.Button image)
    {
        image.image.SetImageRaw();
    }

    /// <summary>
    /// Returns early when the current material already uses the grey shader, so repeated calls do
    /// not create a new Material each time; if the shader cannot be found the image keeps its
    /// current material.
    /// </summary>
    static public void SetImageGray(this UnityEngine.UI.Image image)
    {
        UnityEngine.Material mat = image.material;
        if (mat != null && mat.shader.name == "UI/SetImageGray")
            return;

        // This shader name must match the string compared above, or every call would build a new
        // material.
        UnityEngine.Shader shader = ResourceEx.FindShader("UI/SetImageGray");
        if (shader == null)
            return;

        // Each Image that changes state gets its own new Material instance rather than a shared
        // one.
        mat = new UnityEngine.Material(shader);
        image.material = mat;
    }

    static public void SetImageBlack(this UnityEngine.UI.Image image)
    {
        UnityEngine.Material mat = image.material;
        if (mat != null && mat.shader.name == "UI/SetImageBlack")
            return;

        // The black look follows the same check, lookup and assign steps as the grey one, using
        // its own shader name.
        UnityEngine.Shader shader = ResourceEx.FindShader("UI/SetImageBlack");
        if (shader == null)
            return;

        mat = new UnityEngine.Material(shader);
        image.material = mat;
    }
    static public void SetImageRaw(this UnityEngine.UI.Image image)
    {
        if (image.material == null)
            return;

        // Assigning null makes the Image fall back to its default UI material, undoing
        // SetImageGray or SetImageBlack.
        image.material = null;
    }

    static public void SetImageSize(this UnityEngine.UI.Image image, UnityEngine.Vector2 size)
    {
        UnityEngine.RectTransform tran = image.GetComponent<UnityEngine.RectTransform>();

        // Both components must be exactly equal as floats for the assignment to be skipped.
        UnityEngine.Vector2 oldSize = tran.sizeDelta;

        // same size
        if (oldSize.x == size.x && oldSize.y == size.y)
            return;

        tran.sizeDelta = size;
    }

    static public void BindImageButtonCallback(this UnityEngine.UI.Image image, System.Action callback)
    {
        // With no Button on the same object the callback is silently not bound.
        Button btn = image.GetComponent<UnityEngine.UI.Button>();
        if (btn == null)
            return;

        // Each call adds another listener, so binding twice runs the callback twice per click, and
        // because callback is wrapped in a lambda, RemoveListener cannot detach it individually;
        // only RemoveAllListeners can.
        btn.onClick.AddListener(
            () =>
            {
                callback();
            }
        );
    }

    static public void BindButtonCallback(this UnityEngine.UI.Button btn, System.Action callback)
    {
        btn.onClick.AddListener(
            () =>
            {
                callback();
            }
        );
    }

    // 建立父子关系
    static public void SetParent(this UnityEngine.GameObject go, UnityEngine.Transform parent, bool worldPositionStays)
    {
        // With worldPositionStays true, Unity adjusts local values to keep the world position,
        // rotation and scale; with false, local values are kept and the world placement changes.
        go.transform.SetParent(parent, worldPositionStays);
    }

    static public void SetParent(this UnityEngine.GameObject go, UnityEngine.GameObject parent, bool worldPositionStays)
    {
        go.transform.SetParent(parent.transform, worldPositionStays);
    }
    static public void SetParent(this UnityEngine.Transform go, UnityEngine.GameObject parent, bool worldPositionStays)
    {
        go.SetParent(parent.transform, worldPositionStays);
    }

    // 删除所有子对象
    static public void RemoveAllChild(this UnityEngine.Transform parent)
    {
        // Walks from the last index down to zero; Destroy is deferred to the end of the frame, so
        // the children still appear in the hierarchy and in childCount until then.
        int cnt = parent.childCount - 1;
        for (int n = cnt; n >= 0; --n)
        {
            UnityEngine.GameObject o = parent.GetChild(n).gameObject;
            if (o != null)
            {
                UnityEngine.Object.Destroy(o);
            }
        }
    }

    static public void RemoveAllChild(this UnityEngine.Transform parent, string tag)
    {
        int cnt = parent.childCount - 1;
        for (int n = cnt; n >= 0; --n)
        {
            UnityEngine.GameObject o = parent.GetChild(n).gameObject;
            if (o != null)
            {
                // Only children whose tag equals the given string exactly are destroyed; the
                // others stay.
                if (o.tag == tag)
                    UnityEngine.Object.Destroy(o);
            }
        }
    }

    static public UnityEngine.Vector3 GetCenterPosition(this UnityEngine.RectTransform rectTransform)
    {
        // Corners come back as bottom-left, top-left, top-right and bottom-right, so the midpoint
        // of corners 0 and 2 is the world-space centre, including rotation and scale. Example:
        // (0,0,0) and (100,50,0) give (50,25,0).
        rectTransform.GetWorldCorners(m_Corners);
        return UnityEngine.Vector3.Lerp(m_Corners[0], m_Corners[2], 0.5f);
    }

    static public UnityEngine.Vector3 GetCenterPosition(this UnityEngine.Transform transform)
    {
        // The as cast yields null for a plain Transform, so this overload works only on objects
        // that carry a RectTransform.
        UnityEngine.RectTransform rect = transform as UnityEngine.RectTransform;
        rect.GetWorldCorners(m_Corners);
        return UnityEngine.Vector3.Lerp(m_Corners[0], m_Corners[2], 0.5f);
    }

    static public UnityEngine.Vector3 GetCenterPosition(this UnityEngine.GameObject go)
    {

        // Same cast and corner midpoint as above, reached through the GameObject's transform.
        UnityEngine.RectTransform rect = go.transform as UnityEngine.RectTransform;
        rect.GetWorldCorners(m_Corners);
        return UnityEngine.Vector3.Lerp(m_Corners[0], m_Corners[2], 0.5f);
    }


    static public void ForceRebuildLayoutImmediateChilds(this UnityEngine.RectTransform trans)
    {
        // Enumerating a Transform visits its direct children only, so grandchildren are rebuilt
        // only through their own parent's rebuild.
        foreach (UnityEngine.Transform tran in trans)
        {
            UnityEngine.RectTransform rectTran = tran as UnityEngine.RectTransform;
            // Children whose own active flag is off are skipped.
            if (!rectTran.gameObject.activeSelf)
                continue;

            UnityEngine.UI.LayoutRebuilder.ForceRebuildLayoutImmediate(rectTran);
        }

        // The parent is rebuilt last, so its layout is calculated after each active child has
        // already been laid out.
        UnityEngine.UI.LayoutRebuilder.ForceRebuildLayoutImmediate(trans);
    }





}
