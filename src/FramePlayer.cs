/*
 * Shows a sprite sequence on the attached Image, advanced from Update after Play starts it. Each
 * sprite gets an equal slice of playTime, and OnFinish is called after the last slice ends.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// 逐帧播放
/// </summary>
[RequireComponent(typeof(Image))]
public class FramePlayer : MonoBehaviour
{
    public float playTime;
    public Sprite[] sprites;
    public Action OnFinish;

    private float deltaTime;
    private bool isPlaying;

    private Image display;
    private int currIndex = 0;
    private float timer = 0;

    /// <summary>
    /// 是否初始化
    /// </summary>
    private bool hasInit = false;

    public void Play()
    {
        if (!this.hasInit)
            Init();

        currIndex = 0;
        timer = 0;
        RefreshDisplayer();

        isPlaying = true;
    }


    private void Init()
    {
        display = this.GetComponent<Image>();
        // This is computed only on the first Play, so later changes to playTime or sprites do not
        // change the slice; playTime 1 with 4 sprites gives 0.25 seconds each.
        deltaTime = playTime / sprites.Length;

        this.hasInit = true;
    }

    void Update()
    {
        if (!isPlaying)
            return;

        // Unscaled time keeps the animation running while Time.timeScale is 0.
        timer += Time.unscaledDeltaTime;
        if (timer >= deltaTime)
        {
            currIndex++;
            // The last sprite stays shown; isPlaying clears before OnFinish runs, so calling Play
            // inside it restarts the animation.
            if (currIndex >= sprites.Length)
            {
                isPlaying = false;
                if (OnFinish != null)
                    OnFinish();

                return;
            }
            else
            {
                RefreshDisplayer();
                // Resetting to zero drops any overshoot past the slice, so each frame can last
                // slightly longer than deltaTime.
                timer = 0f;
            }
        }
    }

    /// <summary>
    /// 刷新显示器
    /// </summary>
    private void RefreshDisplayer()
    {
        display.sprite = sprites[currIndex];
    }
}
