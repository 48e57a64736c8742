/*
 * Drives a fill Image and a Text child from a game clock, showing a countdown that either loops
 * every Duration or ends once. SetData sets the timing, SetTimeFormat picks the label style, and
 * StartWork hands control to Update. Each frame, Update finds the current cycle start, the time
 * left and the remaining fraction, and passes them through both _SetProgress overloads. While
 * started, SetProgress refuses manual values.
 */
using System;
using Mars.Core;
using UnityEngine;
using UnityEngine.UI;

public class ProgressBar : MonoBehaviour
{
    private bool cached;
    private Image Bar;
    private Text ShowText;
    private long StartTime;
    private long Duration;
    private bool Repeated;
    public bool IsReverse;
    private bool IsStarted;
    private int LastStarting;
    private Action Callback;

    /// <summary>
    /// -1 shows a percentage through FormatDesc, 0 uses GetFormatTime2 and any other value uses
    /// GetFormatTime; the field defaults to 0.
    /// </summary>
    private int TimeFormat;//-1百分比
    private string FormatDesc;

    void Awake()
    {
        InitThis();
    }

    void InitThis()
    {
        if (cached)
        {
            return;
        }
        cached = true;
        Bar = transform.Find("Bar").GetComponent<Image>();
        ShowText = transform.Find("Text").GetComponent<Text>();
    }

    public void SetTimeFormat(int format, string formatDesc = null)
    {
        TimeFormat = format;
        FormatDesc = formatDesc;
        if (FormatDesc == null)
        {
            FormatDesc = "{0:F1}%";
        }
    }

    public void SetData(long startTime, int duration, bool repeated = true, bool isReverse = false)
    {
        InitThis();
        // Both values are scaled by 1000 to the clock's units, and GetSecond divides them back.
        StartTime = startTime * 1000L;
        Duration = duration * 1000L;
        Repeated = repeated;
        IsReverse = isReverse;
    }

    //刷新进度
    public void StartWork(Action callback)
    {
        //注意只能开始一次
        if (IsStarted)
        {
            return;
        }
        LastStarting = 0;
        Callback = callback;
        IsStarted = true;
        if (!Repeated)
        {
            // A one-shot bar whose end has already passed fires its callback and stops at once.
            CheckStop();
        }
    }

    public void StopWork(bool dontReset = false)
    {
        if (!IsStarted)
        {
            return;
        }
        IsStarted = false;
        if (!dontReset)
        {
            _SetProgress(1, 0L);
        }
        Callback = null;
    }

    public void SetProgress(float percent, string showText = "")
    {
        if (IsStarted)
        {
            LogMgr.I.Warning("Start之后无法调整进度，由该模块自动控制显示");
            return;
        }
        _SetProgress(percent, showText);
    }

    void _SetProgress(float progress, long leftTime)
    {
        switch (TimeFormat)
        {
            case -1:
                // The percent text follows the fill, so a reversed bar reports 1 - progress.
                _SetProgress(progress, string.Format(FormatDesc, 100 * (IsReverse ? 1 - progress : progress)));
                break;
            case 0:
                // Adding one second rounds up, so 0 to 999 units left shows as 1 second.
                _SetProgress(progress, FormatStatic.GetFormatTime2((int) (leftTime / 1000L) + 1));
                break;
            default:
                _SetProgress(progress, FormatStatic.GetFormatTime((int) (leftTime / 1000L) + 1));
                break;
        }
    }

    void _SetProgress(float percent, string showText)
    {
        if (Bar == null || ShowText == null)
        {
            InitThis();
        }
        percent = Mathf.Max(0, percent);
        percent = Mathf.Min(1, percent);
        Bar.fillAmount = IsReverse ? 1 - percent : percent;
        ShowText.text = showText;
    }

    int GetSecond(long x)
    {
        return (int) (x / 1000L);
    }

    void CheckStop()
    {
        if (Repeated)
        {
            return;
        }
        var now = DateMgr.Game.GetMicroSecond();
        if(StartTime + Duration <= now)
        {
            if (Callback != null)
            {
                // This runs before StopWork, which clears Callback.
                Callback();
            }
            StopWork();
        }
    }
    // Update is called once per frame
    void Update()
    {
        if (!IsStarted)
        {
            return;
        }
        var now = DateMgr.Game.GetMicroSecond();
        long lastStart;
        if (now >= StartTime)
        {
            // Duration must be non-zero here. With StartTime 10000, Duration 5000 and now 17000,
            // (7000/5000)*5000 = 5000, so the cycle began at 15000.
            lastStart = StartTime + ((now - StartTime)/Duration)*Duration;
        }
        else
        {
            // Division truncates toward zero, so one more Duration is subtracted: now 8000 gives
            // 10000 + 0 - 5000 = 5000, leftTime 2000 and percent 0.4.
            lastStart = StartTime + ((now - StartTime)/Duration) * Duration - Duration;
        }
        var leftTime = Duration - (now - lastStart);
        var percent = 1f*leftTime/Duration;

        if (TimeFormat == 0)
        {
            _SetProgress(percent, leftTime);
        }
        else
        {
            _SetProgress(percent, leftTime);
        }


        var nowT = GetSecond(now);
        var lastT = GetSecond(lastStart);
        if (Repeated)
        {
            // This fires only within the first whole second of a cycle, and LastStarting keeps it
            // to once per cycle: lastStart 15000 and now 15400 both give 15.
            if (lastT == nowT)
            {
                if (LastStarting == lastT)
                {
                    return;
                }
                LastStarting = lastT;

                if (Callback != null)
                {
                    Callback();
                }
            }
        }
        else
        {
            CheckStop();
        }
    }
}
