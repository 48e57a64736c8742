/*
 * Plays staggered entrance animations with DOTween on list items: sliding them in from the right,
 * the left or the bottom, or popping them in by scale. The public overloads accept either list
 * type and pass the list's SetScrollable(false) and SetScrollable(true) calls as onStart and
 * onFinish to the private Do* routines. Each routine calls onStart, then moves or shrinks every
 * item and tweens it back to its resting position or to unit scale. The delay or the travel
 * distance grows with the item's index, and only the last item's tween calls onFinish. The two
 * methods ending in 2 animate a parent's children instead of a list.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;

public class ListAnimHandlerCore {

	#region Loop List

    /// <summary>
    /// The list's vertical flag only chooses the offset formula; vertical lists still slide
    /// sideways.
    /// </summary>
    public static void EnterFromRight(ListViewEx listView, List<RectTransform> tfs) {
        DoEnterFromRight(listView.IsVertical, tfs, () => { listView.SetScrollable(false); }, () => { listView.SetScrollable(true); });
    }
    public static void EnterFromRight(LoopScrollRect listView, List<RectTransform> tfs) {
        DoEnterFromRight(listView.vertical, tfs, () => { listView.SetScrollable(false); }, () => { listView.SetScrollable(true); });
    }

    public static void EnterFromLeft(ListViewEx listView, List<RectTransform> tfs) {
        DoEnterFromLeft(listView.IsVertical, tfs, () => { listView.SetScrollable(false); }, () => { listView.SetScrollable(true); });
    }
    public static void EnterFromLeft(LoopScrollRect listView, List<RectTransform> tfs) {
        DoEnterFromLeft(listView.vertical, tfs, () => { listView.SetScrollable(false); }, () => { listView.SetScrollable(true); });
    }

    /// <summary>
    /// This works like DoEnterFromLeft, but it walks the parent's children in hierarchy order and
    /// takes caller-supplied hooks instead of scroll toggles.
    /// </summary>
    public static void DoEnterFromLeft2(bool vertical, RectTransform parent, Action onStart, Action onFinish) {
        if (onStart != null) { onStart(); }
        if (parent.childCount == 0 && onFinish != null) { onFinish(); }
        for (var i = 0; i < parent.childCount; i++) {
            var tf = parent.GetChild(i) as RectTransform;
            if (vertical) {
                var tfLocalPos = tf.localPosition;
                // A vertical list uses a fixed 100 units per index, so child 0 does not move and
                // gets a zero-length tween; child 3 starts 300 to the left and takes 0.24 s.
                var intervalDistance = 100 * i;
                var posStartX = tfLocalPos.x - intervalDistance;
                tf.localPosition = new Vector2(posStartX, tfLocalPos.y);
                // The target is the localPosition read at call time, captured before the offset is
                // applied, so the item returns to wherever it stood when the call was made.
                var tweener = tf.DOLocalMove(tfLocalPos, 0.0008f * intervalDistance);
                // Only the last child reports completion, so onFinish relies on the last child
                // also taking the longest. With no children, onFinish runs right after onStart.
                if (i == parent.childCount - 1) {
                    tweener.OnComplete(() => {
                        if (onFinish != null) { onFinish(); }
                    });
                }
                tweener.Play();
            } else {
                var childWidth = tf.rect.width;
                var tfLocalPos = tf.localPosition;
                // Duration is 0.0008 s per unit, a constant 1250 units/s. With width 200, child 2
                // starts 400 + 400 = 800 units left and takes 0.64 s.
                var intervalDistance = 400f + childWidth * i;
                var posStartX = tfLocalPos.x - intervalDistance;
                tf.localPosition = new Vector2(posStartX, tfLocalPos.y);
                var tweener = tf.DOLocalMove(tfLocalPos, 0.0008f * intervalDistance);
                if (i == parent.childCount - 1) {
                    tweener.OnComplete(() => {
                        if (onFinish != null) { onFinish(); }
                    });
                }
                tweener.Play();
            }
        }
    }

    /// <summary>
    /// Horizontal lists return at once, with no animation and no SetScrollable calls.
    /// </summary>
    public static void EnterFormBottom(ListViewEx listView, List<RectTransform> tfs) {
        if (!listView.IsVertical) {
            return;
        }
        DoEnterFromBottom(tfs, () => { listView.SetScrollable(false); }, () => { listView.SetScrollable(true); });
    }
    public static void EnterFormBottom(LoopScrollRect listView, List<RectTransform> tfs) {
        if (!listView.vertical) {
            return;
        }
        DoEnterFromBottom(tfs, () => { listView.SetScrollable(false); }, () => { listView.SetScrollable(true); });
    }
    /// <summary>
    /// This is the parent-children version of DoEnterFromBottom, with the same offsets and timing.
    /// </summary>
    public static void EnterFromBottom2(RectTransform parent, Action onStart, Action onEnd) {
        if (onStart != null) { onStart(); }
        if (parent.childCount == 0 && onEnd != null) { onEnd(); }
        for (var i = 0; i < parent.childCount; i++) {
            var tf = parent.GetChild(i) as RectTransform;
            var childHeight = tf.rect.height;
            var tfLocalPos = tf.localPosition;
            // The offset is 450 plus one item height per index; with height 100, child 2 starts
            // 650 below and takes 0.0006 × 650 = 0.39 s.
            var posStartY = tfLocalPos.y - (childHeight * i + 450);
            tf.localPosition = new Vector2(tfLocalPos.x, posStartY);
            var tweener = tf.DOLocalMove(tfLocalPos, 0.0006f * (childHeight * i + 450));
            if (i == parent.childCount - 1) {
                tweener.OnComplete(() => {
                    if (onEnd != null) { onEnd(); }
                });
            }
            tweener.Play();
        }
    }
    #endregion

    #region Fixed List

    /// <summary>
    /// The long and short scale variants differ only in stagger and grow time; both go through the
    /// same scroll-locking hooks.
    /// </summary>
    public static void LongIntervalScale(ListViewEx listView, List<RectTransform> tfs) {
        DoLongIntervalScale(tfs, () => { listView.SetScrollable(false); }, () => { listView.SetScrollable(true); });
    }
    public static void LongIntervalScale(LoopScrollRect listView, List<RectTransform> tfs) {
        DoLongIntervalScale(tfs, () => { listView.SetScrollable(false); }, () => { listView.SetScrollable(true); });
    }
    
    public static void ShortIntervalScale(ListViewEx listView, List<RectTransform> tfs) {
        DoShortIntervalScale(tfs, () => { listView.SetScrollable(false); }, () => { listView.SetScrollable(true); });
    }
    public static void ShortIntervalScale(LoopScrollRect listView, List<RectTransform> tfs) {
        DoShortIntervalScale(tfs, () => { listView.SetScrollable(false); }, () => { listView.SetScrollable(true); });
    }
    
    #endregion

    
    /// <summary>
    /// Item i waits 0.01·i s, grows for 0.25 s and settles for 0.1 s; with five items, the last
    /// finishes after 0.04 + 0.35 = 0.39 s.
    /// </summary>
    private static void DoShortIntervalScale(List<RectTransform> tfs, Action onStart, Action onFinish) {
        if (onStart != null) { onStart(); }
        if (tfs.Count == 0 && onFinish != null) { onFinish(); }
        for (var i = 0; i < tfs.Count; i++) {
            var tf = tfs[i];
            Sequence seq = DOTween.Sequence();
            // The zero scale is applied as the sequence's first step, so the item shrinks and then
            // waits out its delay. It overshoots to 1.1 before settling at 1, while Z goes
            // straight from 0 to 1.
            seq.AppendCallback(() => { tf.localScale = new Vector3(0, 0, 0); })
               .AppendInterval(0.01f * i)
               .Append(tf.DOScale(new Vector3(1.1f, 1.1f, 1), 0.25f))
               .Append(tf.DOScale(new Vector3(1, 1, 1), 0.1f));
            // The last item has the largest delay and the same durations, so it finishes last.
            if (i == tfs.Count - 1) {
                seq.OnComplete(() => {
                    if (onFinish != null) { onFinish(); }
                });
            }
            seq.Play();
        }
    }

    #region Do functions For Loop List
    
    /// <summary>
    /// This mirrors DoEnterFromLeft except that the start offset is added, so items come in from
    /// the right.
    /// </summary>
    private static void DoEnterFromRight(bool vertical, List<RectTransform> tfs, Action onStart, Action onFinish) {
        if (onStart != null) { onStart(); }
        if (tfs.Count == 0 && onFinish != null) { onFinish(); }
        for (var i = 0; i < tfs.Count; i++) {
            var tf = tfs[i];
            if (vertical) {
                var tfLocalPos = tf.localPosition;
                var intervalDistance = 100 * i;
                var posStartX = tfLocalPos.x + intervalDistance;
                tf.localPosition = new Vector2(posStartX, tfLocalPos.y);
                var tweener = tf.DOLocalMove(tfLocalPos, 0.0008f * intervalDistance);
                // onFinish is attached only to the last tween; an empty tfs calls it at once.
                if (i == tfs.Count - 1) {
                    tweener.OnComplete(() => {
                        if (onFinish != null) { onFinish(); }
                    });
                }
                tweener.Play();
            } else {
                var childWidth = tf.rect.width;
                var tfLocalPos = tf.localPosition;
                var intervalDistance = 400f + childWidth * i;
                // The same speed applies; with width 150, item 1 starts 550 units right and takes
                // 0.44 s.
                var posStartX = tfLocalPos.x + intervalDistance; 
                tf.localPosition = new Vector2(posStartX, tfLocalPos.y);
                var tweener = tf.DOLocalMove(tfLocalPos, 0.0008f * intervalDistance);
                if (i == tfs.Count - 1) {
                    tweener.OnComplete(() => {
                        if (onFinish != null) { onFinish(); }
                    });
                }
                tweener.Play();
            }
        }
    }

    /// <summary>
    /// Items are offset to the left of their current localPosition and tweened back, using the same
    /// distances and speed as the right-hand version.
    /// </summary>
    private static void DoEnterFromLeft(bool vertical, List<RectTransform> tfs, Action onStart, Action onFinish) {
        if (onStart != null) { onStart(); }
        if (tfs.Count == 0 && onFinish != null) { onFinish(); }
        for (var i = 0; i < tfs.Count; i++) {
            var tf = tfs[i];
            if (vertical) {
                var tfLocalPos = tf.localPosition;
                var intervalDistance = 100 * i;
                var posStartX = tfLocalPos.x - intervalDistance;
                tf.localPosition = new Vector2(posStartX, tfLocalPos.y);
                var tweener = tf.DOLocalMove(tfLocalPos, 0.0008f * intervalDistance);
                if (i == tfs.Count - 1) {
                    tweener.OnComplete(() => {
                        if (onFinish != null) { onFinish(); }
                    });
                }
                tweener.Play();
            } else {
                var childWidth = tf.rect.width;
                var tfLocalPos = tf.localPosition;
                var intervalDistance = 400f + childWidth * i;
                var posStartX = tfLocalPos.x - intervalDistance;
                tf.localPosition = new Vector2(posStartX, tfLocalPos.y);
                var tweener = tf.DOLocalMove(tfLocalPos, 0.0008f * intervalDistance);
                if (i == tfs.Count - 1) {
                    tweener.OnComplete(() => {
                        if (onFinish != null) { onFinish(); }
                    });
                }
                tweener.Play();
            }
        }
    }
    
    #endregion

    #region Do functions For Fixed List
    
    /// <summary>
    /// The stagger is 0.05·i s with a 0.3 s grow; with five items, the last ends at 0.2 + 0.4 = 0.6
    /// s.
    /// </summary>
    private static void DoLongIntervalScale(List<RectTransform> tfs, Action onStart, Action onFinish) {
        if (onStart != null) { onStart(); }
        if (tfs.Count == 0 && onFinish != null) { onFinish(); }
        for (var i = 0; i < tfs.Count; i++) {
            var tf = tfs[i];
            Sequence seq = DOTween.Sequence();
            seq.AppendCallback(() => { tf.localScale = new Vector3(0, 0, 0); })
               .AppendInterval(0.05f * i)
               .Append(tf.DOScale(new Vector3(1.1f, 1.1f, 1), 0.3f))
               .Append(tf.DOScale(new Vector3(1, 1, 1), 0.1f));
            if (i == tfs.Count - 1) {
                seq.OnComplete(() => {
                    if (onFinish != null) { onFinish(); }
                });
            }
            seq.Play();
        }
    }
    
    /// <summary>
    /// The rate is 0.0006 s per unit, about 1667 units/s, so taller items and later indices take
    /// longer.
    /// </summary>
    private static void DoEnterFromBottom(List<RectTransform> tfs, Action onStart, Action onFinish) {
        if (onStart != null) { onStart(); }
        if (tfs.Count == 0 && onFinish != null) { onFinish(); }
        for (var i = 0; i < tfs.Count; i++) {
            var tf = tfs[i];
            var childHeight = tf.rect.height;
            var tfLocalPos = tf.localPosition;
            var posStartY = tfLocalPos.y - (childHeight * i + 450);
            tf.localPosition = new Vector2(tfLocalPos.x, posStartY);
            var tweener = tf.DOLocalMove(tfLocalPos, 0.0006f * (childHeight * i + 450));
            if (i == tfs.Count - 1) {
                tweener.OnComplete(() => {
                    if (onFinish != null) { onFinish(); }
                });
            }
            tweener.Play();
        }
    }

    #endregion
}
