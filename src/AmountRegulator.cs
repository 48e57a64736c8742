/*
 * Keeps an integer count between a minimum and a maximum and shows it in a child input field. Add
 * and sub buttons step the count by one, repeating while held when EnablePress is on, and an
 * optional max button jumps to the upper bound. InitThis finds the children by name and wires
 * their listeners once, from Awake. Changing MinValue or MaxValue re-clamps the current count, and
 * every change to the stored count goes through SetValue, which clamps it, redraws the text and
 * raises onValueChanged only when the value really differs. Typed text is accepted at end of edit
 * only if it parses and lies within bounds.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class AmountRegulator : MonoBehaviour
{
    private Button maxBtn;
    private Button addBtn;
    private Button subBtn;
    private LongPressEventTrigger addTrigger;
    private LongPressEventTrigger subTrigger;
    private InputField amountText;
    /// <summary>
    /// Guards InitThis so that children are looked up and listeners added only once.
    /// </summary>
    private bool inited = false;

    /// <summary>
    /// Receives the clamped value only when it differs from the previous one, so setting the same
    /// or an out-of-range value that clamps to the current one raises nothing.
    /// </summary>
    public Action<int> onValueChanged;

    [Tooltip("以（curr/max）显示")]
    public bool ShowWithMax = false;
    [Tooltip("长按快速调整数量")]
    public bool EnablePress = false;
    [Tooltip("显示最大按钮")]
    public bool ShowMaxButton = false;

    private int minValue = 0;
    private int maxValue = 0;
    private int currValue = 0;

    public int MinValue
    {
        get
        {
            return minValue;
        }
        set
        {
            // TrySetValue returns false for an unchanged bound, so re-clamping and redrawing are
            // skipped in that case.
            if (TrySetValue(ref minValue, value))
            {
                // Re-clamps the current value against the new bounds, e.g. a value of 8 becomes 5
                // when MaxValue drops to 5, and that raises onValueChanged; the redraw that
                // follows refreshes the "/max" part even when the value itself stays.
                SetValue(currValue);
                UpdateVisuals();
            }
        }
    }

    public int MaxValue
    {
        get
        {
            return maxValue;
        }
        set
        {
            if (TrySetValue(ref maxValue, value))
            {
                SetValue(currValue);
                UpdateVisuals();
            }
        }
    }

    public int Value
    {
        get
        {
            return currValue;
        }
        set
        {
            SetValue(value);
        }
    }

    void Awake()
    {
        InitThis();
    }

    private void InitThis()
    {
        if (inited)
            return;

        inited = true;

        // A child named "AmountInputer" with an InputField must exist; the Find result is used
        // without a null check.
        amountText = transform.Find("AmountInputer").GetComponent<InputField>();

        // EnablePress is read only here, so changing it after Awake does not rewire the buttons;
        // in this mode "AddBtn" and "SubBtn" must carry a LongPressEventTrigger instead of a
        // Button.
        if (EnablePress)
        {
            addTrigger = transform.Find("AddBtn").GetComponent<LongPressEventTrigger>();
            subTrigger = transform.Find("SubBtn").GetComponent<LongPressEventTrigger>();

            subTrigger.onPointerClick.AddListener(delegate (PointerEventData data) { OnClickSubBtn(); });
            addTrigger.onPointerClick.AddListener(delegate (PointerEventData data) { OnClickAddBtn(); });

            // A long press starts the repeating timer and its cancel stops it; plain clicks still
            // step by one.
            subTrigger.onLongPress.AddListener(delegate (PointerEventData data) { OnPressSubBtn(); });
            subTrigger.onLongPressCancel.AddListener(delegate (PointerEventData data) { OnPressSubCancel(); });

            addTrigger.onLongPress.AddListener(delegate (PointerEventData data) { OnPressAddBtn(); });
            addTrigger.onLongPressCancel.AddListener(delegate (PointerEventData data) { OnPressAddCancel(); });

        }
        else
        {
            addBtn = transform.Find("AddBtn").GetComponent<Button>();
            subBtn = transform.Find("SubBtn").GetComponent<Button>();

            addBtn.onClick.AddListener(
                    delegate ()
                    {
                        OnClickAddBtn();
                    }
                    );
            subBtn.onClick.AddListener(
                    delegate ()
                    {
                        OnClickSubBtn();
                    }
                    );

        }


        // The max button is optional, and ShowMaxButton is read only here to decide whether it is
        // shown.
        var maxBtnTrans = transform.Find("MaxBtn");
        if (maxBtnTrans != null)
        {
            maxBtn = maxBtnTrans.GetComponent<Button>();
            maxBtn.onClick.AddListener(OnClickMaxBtn);
            maxBtn.gameObject.SetActive(ShowMaxButton);
        }

        amountText.onEndEdit.AddListener(
                delegate (string eventData)
                {
                    int val;
                    // In the "curr/max" format, unedited text such as "3/10" does not parse, so it
                    // is simply redrawn.
                    bool parsed = int.TryParse(amountText.text, out val);

                    // Text that does not parse or falls outside the bounds is put back to the
                    // current value, in the display format.
                    if (!parsed || val < MinValue || val > MaxValue)
                    {
                        UpdateVisuals();
                    }
                    else
                    {
                        // The redraw after assigning also normalises the text, e.g. "007" becomes
                        // "7", because SetValue redraws only when the value changes.
                        Value = (val);
                        UpdateVisuals();
                    }
                }
            );
    }

    /// <summary>
    /// Bounds are set before the value so the value is clamped against the new range; e.g. from
    /// bounds 0..0, SetData(5, 10) keeps min 0, raises max to 10, then sets 5. The final redraw
    /// covers a changed showWithMax when nothing else changed.
    /// </summary>
    public void SetData(int initVal, int maxVal, int minVal = 0, bool showWithMax = false)
    {
        ShowWithMax = showWithMax;
        MinValue = minVal;
        MaxValue = maxVal;
        Value = initVal;
        UpdateVisuals();
    }

    public void Refresh()
    {
        UpdateVisuals();
    }

    /// <summary>
    /// Writes newVal into the referenced field and reports whether it differed.
    /// </summary>
    private bool TrySetValue(ref int currVal, int newVal)
    {
        if (currVal == newVal)
            return false;

        currVal = newVal;
        return true;
    }

    /// <summary>
    /// With bounds 1..10, 0 gives 1, 12 gives 10 and 4 stays 4.
    /// </summary>
    private int ClampValue(int input)
    {
        if (input < MinValue)
            return MinValue;

        if (input > MaxValue)
            return MaxValue;

        return input;
    }

    private void SetValue(int input)
    {
        int val = ClampValue(input);

        if (currValue != val)
        {
            currValue = val;
            UpdateVisuals();

            if (onValueChanged != null)
            {
                onValueChanged(currValue);
            }
        }
    }

    private void UpdateVisuals()
    {
        if (ShowWithMax)
        {
            amountText.text = string.Format("{0}/{1}", Value, MaxValue);
        }
        else
        {
            amountText.text = Value.ToString();
        }
    }

    private void OnClickAddBtn()
    {
        AddAmount();
    }

    private void OnPressAddBtn()
    {
        // The method is invoked by name, first immediately and then every 0.05 seconds (20 steps a
        // second) until OnPressAddCancel.
        InvokeRepeating("AddAmountTimer", 0f, 0.05f);
    }

    private void OnPressAddCancel()
    {
        CancelInvoke("AddAmountTimer");
    }

    private void AddAmountTimer()
    {
        AddAmount();
    }

    private void AddAmount()
    {
        // Stops at the maximum; a running timer keeps firing but changes nothing.
        if (Value >= MaxValue)
            return;

        Value++;
    }

    private void OnClickSubBtn()
    {
        SubAmount();
    }

    private void OnPressSubBtn()
    {
        InvokeRepeating("SubAmountTimer", 0f, 0.05f);
    }

    private void OnPressSubCancel()
    {
        CancelInvoke("SubAmountTimer");
    }

    private void SubAmountTimer()
    {
        SubAmount();
    }

    private void SubAmount()
    {
        // Stops at the minimum; a running timer keeps firing but changes nothing.
        if (Value <= MinValue)
            return;

        Value--;
    }

    private void OnClickMaxBtn()
    {
        // Goes through SetValue, so onValueChanged is raised only if the value was below the
        // maximum.
        Value = MaxValue;
    }
}
