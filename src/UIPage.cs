/*
 * Acts as one tab in a UIPages group. It wraps a Toggle on the same object, keeps the owner's
 * SelectedPage in step with the toggle state, and recolors a child UIText when UseToggleTextColor
 * is set. It re-raises each change through its own onValueChanged. Init runs once, from Awake or
 * lazily from SetIsOn or SetDefault, so those can be called before Awake. Every state change goes
 * through the same steps: update the selection, refresh the label, notify.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIPage : MonoBehaviour {
    public UIPages Pages;
    /// <summary>
    /// Rises by one for each switch-on, including repeated on calls while already on, and resets to
    /// zero when switched off.
    /// </summary>
    [HideInInspector]
    public int SelCount = 0;

    /// <summary>
    /// IsSelected stays false until SetIsOn has been called at least once, even if a user click
    /// already stored a selection in isSelected.
    /// </summary>
    private bool isValueSet = false;
    private bool isSelected = false;

    public bool IsSelected
    {
        get
        {
            if (isValueSet)
            {
                return isSelected;
            }
            return false;
        }
    }

    public UIPage SelectedPage
    {
        get
        {
            return Pages.SelectedPage;
        }
    }

    public Text Label {
        get;
        private set;
    }

    private Toggle toggle;
    private UIText text;
    public bool UseToggleTextColor = false;
    public Toggle.ToggleEvent onValueChanged = new Toggle.ToggleEvent();

    void Awake()
    {
        this.Init();
    }

    private bool IsInited = false;
    /// <summary>
    /// Needs a Toggle on the same GameObject, because the listener is added without a null check.
    /// Label is the first Text in this object or its children; its UIText is optional.
    /// </summary>
    private void Init()
    {
        if (IsInited)
        {
            return;
        }
        IsInited = true;
        SelCount = 0;
        Label = GetComponentInChildren<Text>();
        if (Label != null)
        {
            text = Label.GetComponent<UIText>();
        }
        toggle = GetComponent<Toggle>();
        // Switching on makes this the owner's selected page. Switching off clears the selection
        // only if it still points here, so a page turned off after another took over does not
        // erase the new choice.
        toggle.onValueChanged.AddListener((actived) =>
        {
            isSelected = actived;

            if (actived)
            {
                SelCount += 1;
                Pages.SelectedPage = this;
            }
            else
            {
                SelCount = 0;
                if (Pages.SelectedPage == this)
                {
                    Pages.SelectedPage = null;
                }
            }
            RefreshLabel();
            onValueChanged.Invoke(actived);
        });
    }

    internal void SetIsOn(bool actived)
    {
        this.Init();
        isValueSet = true;
        isSelected = actived;
        // Giving the Toggle a different value makes it fire onValueChanged, which runs the
        // listener above. An equal value fires nothing, so the else branch repeats the same
        // bookkeeping and callers are notified either way.
        if (toggle.isOn != actived)
        {
            toggle.isOn = actived;           
        }
        else
        {
            if (actived)
            {
                SelCount += 1;
                Pages.SelectedPage = this;
            }
            else
            {
                SelCount = 0;
                if (Pages.SelectedPage == this)
                {
                    Pages.SelectedPage = null;
                }
            }
            RefreshLabel();
            onValueChanged.Invoke(actived);
        }
    }

    private void RefreshLabel()
    {
        // Does nothing without UseToggleTextColor or a UIText on the label; otherwise it drives
        // the UIText's ToggleOn-based color.
        if (UseToggleTextColor && text != null)
        {
            text.ToggleOn = IsSelected;
        }
    }

    /// <summary>
    /// 页面缺省激活
    /// </summary>
    public void SetDefault()
    {
        this.Init();
        // The owner switches this page on and every other registered page off.
        Pages.SetDefaultPage(this);
    }
}
