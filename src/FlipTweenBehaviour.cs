using UnityEngine;
using UnityEngine.UI;

using System;

using DG.Tweening;


/// <summary>
/// Component for tweening between front and back objects.
/// </summary>
[DisallowMultipleComponent]
public class FlipTweenBehaviour : UnityEngine.EventSystems.UIBehaviour
{
    /// <summary>
    /// The back sits at 180° so it faces the viewer once the card turns half a revolution. Each
    /// flip is two 90° turns of the card itself: +90 twice to the back, -90 twice to the front.
    /// </summary>
    private static UnityEngine.Vector3 m_FrontVector = new UnityEngine.Vector3(0.0f, 0.0f, 0.0f);
    private static UnityEngine.Vector3 m_BackVector = new UnityEngine.Vector3(0.0f, 180.0f, 0.0f);
    private static UnityEngine.Vector3 m_ToFrontVector = new UnityEngine.Vector3(0.0f, -90.0f, 0.0f);
    private static UnityEngine.Vector3 m_ToBackVector = new UnityEngine.Vector3(0.0f, 90.0f, 0.0f);

    [UnityEngine.SerializeField]
    private UnityEngine.RectTransform m_Front = null;
    [UnityEngine.SerializeField]
    private UnityEngine.RectTransform m_Back = null;

    [UnityEngine.SerializeField]
    private float m_Duration = 1.0f;
    [UnityEngine.SerializeField]
    private FlipTweenGroup m_Group = null;

    /// <summary>
    /// Recomputed in Awake and in the Duration setter. A new duration applies to the next flip, not
    /// to one already running.
    /// </summary>
    private float m_HalfDuration = 0.5f;
    private UnityEngine.RectTransform m_Rect = null;
    private Sequence m_Sequence = null;

    private bool m_IsAtFront = true;

    /// <summary>
    /// Returns whether a tween is currently in-progress.
    /// </summary>
    public bool IsTweening
    {
        get { return !ReferenceEquals(this.m_Sequence, null); }
    }

    public bool IsAtFront
    {
        get { return this.m_IsAtFront; }
        private set { this.m_IsAtFront = value; }
    }

    /// <summary>
    /// The duration of the entire flip.
    /// </summary>
    public float Duration
    {
        get { return this.m_Duration; }
        set
        {
            this.m_Duration = value;
            this.m_HalfDuration = value / 2.0f;
        }
    }

    /// <summary>
    /// The group this flip is registered with.
    /// </summary>
    public FlipTweenGroup Group
    {
        get { return this.m_Group; }
        set { this.SetGroup(value, true); }
    }

    protected override void Awake()
    {
        this.m_Rect = this.transform as UnityEngine.RectTransform;
        this.m_HalfDuration = this.m_Duration / 2.0f;

        // Each face must be assigned or be a direct child named Front or Back, since Awake uses
        // both straight away.
        if (this.m_Front == null)
        {
            this.m_Front = this.transform.Find("Front") as UnityEngine.RectTransform;
        }
        if (this.m_Back == null)
        {
            this.m_Back = this.transform.Find("Back") as UnityEngine.RectTransform;
        }

        this.m_Back.localEulerAngles = m_BackVector;
        this.m_Front.localEulerAngles = m_FrontVector;

        // Both faces are drawn and the last sibling covers the other, so sibling order decides
        // which side shows.
        if (this.IsAtFront)
        {
            this.m_Front.SetAsLastSibling();
        }
        else
        {
            this.m_Back.SetAsLastSibling();
        }
    }

    /// <summary>
    /// Performs the local Y rotation to flip to the back.
    /// </summary>
    public void ToBack()
    {
        this.ToBack(true, null);
    }

    /// <summary>
    /// Performs the local Y rotation to flip to the back.
    /// </summary>
    /// <param name="tween">Whether the flip should be animated.</param>
    public void ToBack(bool tween)
    {
        this.ToBack(tween, null);
    }

    /// <summary>
    /// Performs the local Y rotation to flip to the back.
    /// </summary>
    /// <param name="onFinish">Callback to be invoked when the flip has completed.</param>
    public void ToBack(Action onFinish)
    {
        this.ToBack(true, onFinish);
    }

    public void ToBackNoTween()
    {
        this.ToBack(false, null);
    }

    public void ToBackNoTween(Action onFinish)
    {
        this.ToBack(false, onFinish);
    }

    public void ToBack(bool tween, Action onFinish)
    {
        // A call ignored here never invokes onFinish.
        if (this.IsTweening || !this.IsAtFront)
        { // Currently tweening, or already at back
            return;
        }

        this.m_Sequence = DOTween.Sequence()
            .Append(this.m_Rect.DOBlendableLocalRotateBy(m_ToBackVector, this.m_HalfDuration, RotateMode.Fast))
            .AppendCallback(() =>
            {
                // Swapped at the halfway point, when the card is edge-on at 90°, so the change is
                // not seen.
                this.m_Back.SetAsLastSibling();
            })
            .Append(this.m_Rect.DOBlendableLocalRotateBy(m_ToBackVector, this.m_HalfDuration, RotateMode.Fast))
            .OnComplete(() =>
            {
                // Cleared and IsAtFront updated before onFinish runs, so the callback can start
                // the reverse flip right away.
                this.m_Sequence = null;
                this.IsAtFront = false;
                if (!ReferenceEquals(onFinish, null))
                {
                    onFinish();
                }
            });

        if (!tween)
        {
            // Completing with callbacks runs the sibling swap and onFinish at once, before this
            // method returns.
            this.m_Sequence.Complete(true);
        }
    }

    /// <summary>
    /// Performs the local Y rotation to flip to the front.
    /// </summary>
    public void ToFront()
    {
        this.ToFront(true, null);
    }

    /// <summary>
    /// Performs the local Y rotation to flip to the front.
    /// </summary>
    /// <param name="tween">Whether the flip should be animated.</param>
    public void ToFront(bool tween)
    {
        this.ToFront(tween, null);
    }

    /// <summary>
    /// Performs the local Y rotation to flip to the front.
    /// </summary>
    /// <param name="onFinish">Callback to be invoked when the flip has completed.</param>
    public void ToFront(Action onFinish)
    {
        this.ToFront(true, onFinish);
    }

    public void ToFrontNoTween()
    {
        this.ToFront(false, null);
    }

    public void ToFrontNoTween(Action onFinish)
    {
        this.ToFront(false, onFinish);
    }

    public void ToFront(bool tween, Action onFinish)
    {
        if (this.IsTweening || this.IsAtFront)
        { // Currently tweening, or already at front
            return;
        }
        this.m_Sequence = DOTween.Sequence()
            .Append(this.m_Rect.DOBlendableLocalRotateBy(m_ToFrontVector, this.m_HalfDuration, RotateMode.Fast))
            .AppendCallback(() =>
            {
                this.m_Front.SetAsLastSibling();
            })
            .Append(this.m_Rect.DOBlendableLocalRotateBy(m_ToFrontVector, this.m_HalfDuration, RotateMode.Fast))
            .OnComplete(() =>
            {
                this.m_Sequence = null;
                this.IsAtFront = true;
                if (!ReferenceEquals(onFinish, null))
                {
                    onFinish();
                }
            });

        if (!tween)
        {
            this.m_Sequence.Complete(true);
        }
    }

    /// <summary>
    /// Instantly completes the flip.
    /// </summary>
    public void Complete()
    {
        if (this.m_Sequence != null)
        {
            this.m_Sequence.Complete(true);
        }
    }

    protected override void OnEnable()
    {
        this.SetGroup(this.m_Group, false);
    }

    protected override void OnDisable()
    {
        this.SetGroup(null, false);
    }

    /// <summary>
    /// Always leaves the current group first, so a change never keeps the component in two groups.
    /// With set false, as from OnEnable and OnDisable, m_Group is kept so re-enabling registers
    /// again.
    /// </summary>
    private void SetGroup(FlipTweenGroup group, bool set)
    {
        if (this.m_Group != null)
        {
            this.m_Group.Unregister(this);
        }
        if (set)
        {
            this.m_Group = group;
        }
        // While inactive or disabled the group is only stored, and OnEnable registers it later.
        if (group != null && this.isActiveAndEnabled)
        {
            group.Register(this);
        }
    }
}
