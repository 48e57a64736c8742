/*
 * Flips a registered set of flip behaviours together, all to the front or all to the back.
 * Register and Unregister add and remove members and keep the list free of duplicates. Every
 * ToFront and ToBack overload funnels into a two-argument form, which finishes any running tween
 * with Complete before flipping. When an animated flip carries a completion callback, that
 * callback is handed to one member that actually has to turn, not to every member.
 */
using UnityEngine;
using UnityEngine.EventSystems;

using System;
using System.Collections.Generic;

/// <summary>
/// 翻转Tween组合组件
/// 同时控制多个翻转动画的正反
/// </summary>
public class FlipTweenGroup : UIBehaviour
{
    private List<FlipTweenBehaviour> m_FlipTweens = new List<FlipTweenBehaviour>();                 //翻转组件集合

    public int Count { get { return m_FlipTweens.Count; } }

    /// <summary>
    /// 翻转元素到正面
    /// </summary>
    public void ToFront()
    {
        ToFront(true, null);
    }

    public void ToFront(Action onFinish)
    {
        ToFront(true, onFinish);
    }

    public void ToFrontNoTween()
    {
        ToFront(false, null);
    }

    public void ToFrontNoTween(Action onFinish)
    {
        ToFront(false, onFinish);
    }

    public void ToFront(bool tween, Action onFinish)
    {
        // Only an animated flip with a callback takes this branch. An animated flip without one
        // falls through to the loop below, which passes true to each member.
        if (tween && onFinish != null)
        {
            // The first loop finishes running tweens and keeps the last member still showing its
            // back; for members [A front, B back, C back] the target is C.
            FlipTweenBehaviour target = null;
            foreach (FlipTweenBehaviour tweenBehaviour in m_FlipTweens)
            {
                if (tweenBehaviour.IsTweening)
                {
                    tweenBehaviour.Complete();
                }

                if (tweenBehaviour.IsAtFront)
                    continue;

                target = tweenBehaviour;
            }
            // No member needs to turn, so the callback runs at once instead of being tied to a
            // tween.
            if (target == null)
            {
                onFinish();
                return;
            }
            // Every member flips, but only the target receives onFinish, so the callback goes to
            // one behaviour rather than one per member.
            foreach (FlipTweenBehaviour tweenBehaviour in m_FlipTweens)
            {
                if (tweenBehaviour == target)
                {
                    tweenBehaviour.ToFront(onFinish);
                }
                else
                {
                    tweenBehaviour.ToFront();
                }
            }
            return;
        }
        //直接翻转
        foreach (FlipTweenBehaviour tweenBehaviour in m_FlipTweens)
        {
            if (tweenBehaviour != null)
            {
                if (tweenBehaviour.IsTweening)
                {
                    tweenBehaviour.Complete();
                }
                tweenBehaviour.ToFront(tween);
            }
        }
        // Here onFinish runs as soon as the flip calls return, even when tween is true.
        if (onFinish != null)
        {
            onFinish();
        }
    }

    /// <summary>
    /// 翻转元素到反面
    /// </summary>
    public void ToBack()
    {
        ToBack(true, null);
    }

    public void ToBack(Action onFinish)
    {
        ToBack(true, onFinish);
    }

    public void ToBackNoTween()
    {
        ToBack(false, null);
    }

    public void ToBackNoTween(Action onFinish)
    {
        ToBack(false, onFinish);
    }

    public void ToBack(bool tween, Action onFinish)
    {
        if (tween && onFinish != null)
        {
            // This mirrors ToFront: the target is the last member still at front, one that must
            // turn to the back.
            FlipTweenBehaviour target = null;
            foreach (FlipTweenBehaviour tweenBehaviour in m_FlipTweens)
            {
                if (tweenBehaviour.IsTweening)
                {
                    tweenBehaviour.Complete();
                }

                if (!tweenBehaviour.IsAtFront)
                    continue;

                target = tweenBehaviour;
            }
            if (target == null)
            {
                onFinish();
                return;
            }
            foreach (FlipTweenBehaviour tweenBehaviour in m_FlipTweens)
            {
                if (tweenBehaviour == target)
                {
                    tweenBehaviour.ToBack(onFinish);
                }
                else
                {
                    tweenBehaviour.ToBack();
                }
            }
            return;
        }
        //直接翻转
        foreach (FlipTweenBehaviour tweenBehaviour in m_FlipTweens)
        {
            if (tweenBehaviour != null)
            {
                if (tweenBehaviour.IsTweening)
                {
                    tweenBehaviour.Complete();
                }
                tweenBehaviour.ToBack(tween);
            }
        }
        if (onFinish != null)
        {
            onFinish();
        }
    }

    /// <summary>
    /// Registering the same behaviour twice leaves one entry, so each group call flips it only
    /// once.
    /// </summary>
    public void Register(FlipTweenBehaviour flipTween)
    {
        if (!m_FlipTweens.Contains(flipTween))
        {
            m_FlipTweens.Add(flipTween);
        }
    }

    public void Unregister(FlipTweenBehaviour flipTween)
    {
        if (m_FlipTweens.Contains(flipTween))
        {
            m_FlipTweens.Remove(flipTween);
        }
    }
}
