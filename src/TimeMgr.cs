/*
 * Estimates the server's clock by adding the local time elapsed since the last sync to the last
 * server time, then applying DateMgr.Game's shift and time scale. The five-argument
 * SetServerTimeInfo must come first. It marks the manager initialized and creates DateMgr.Game
 * around GetTime and GetMicroSecond, and until then the one-argument overload is ignored.
 */
using System;
using Mars.Core;
using UnityEngine;

public class TimeMgr
{
    public static TimeMgr I = new TimeMgr();
    public static int DefaultDelay = 20;
    public static int MIN_GAP = 2;

    DateMgr LocalDateMgr = new DateMgr(DateMgr.Local.ZoneOffset);

    public const int ONE_SEC = 1000;

    private long serverStartTick;
    private long clientStartTick;

    private bool isInit;

    public TimeMgr()
    { 
    }

    public void Init()
    {
        // Clearing the flag makes the next five-argument sync create a new DateMgr.Game.
        this.isInit = false;
    }

    public long GetTime()
    {
        return this.GetMicroSecond() / ONE_SEC;
    }

    public long GetMicroSecond()
    {
        long now = LocalDateMgr.GetMicroSecond();
        long elapsed = now - clientStartTick;

        // ShiftTimeValue is multiplied by ONE_SEC before it is added to the elapsed-based
        // estimate.
        long serverTime = this.serverStartTick + elapsed + DateMgr.Game.ShiftTimeValue * ONE_SEC;
        // With a time scale above 1, time after the scale start runs faster. Example: start 100,
        // serverTime 110, scale 3 gives 100 + 10*3 = 130 (both in the same unit).
        if (DateMgr.Game.TimeScale <= 1)
            return serverTime;

        if (serverTime <= DateMgr.Game.StartTimeOfSetScale * ONE_SEC)
            return serverTime;


        return (serverTime - DateMgr.Game.StartTimeOfSetScale * ONE_SEC) * DateMgr.Game.TimeScale + DateMgr.Game.StartTimeOfSetScale * ONE_SEC;
    }

    public void SetServerTimeInfo(long time)
    {
        if (!this.isInit)
            return;

        long diff = Math.Abs(DateMgr.Game.GetMicroSecond() - time);
        // Readings closer than MIN_GAP to DateMgr.Game's current value leave the sync base
        // unchanged.
        if (diff < MIN_GAP)
            return;

        // DefaultDelay is added to every received time before it becomes the new base.
        this.serverStartTick = time + DefaultDelay;
        this.clientStartTick = LocalDateMgr.GetMicroSecond();
    }

    public void SetServerTimeInfo(long time, int zoneOffset, int timeScale, long timeScaleStart, int shiftTime)
    {
        if (!this.isInit)
        {
            this.isInit = true;
            DateMgr.Game = new DateMgr(zoneOffset, GetTime, GetMicroSecond);

        }
        this.serverStartTick = time + DefaultDelay;
        this.clientStartTick = LocalDateMgr.GetMicroSecond();

        DateMgr.Game.SetTimeScale(timeScale, timeScaleStart);
        DateMgr.Game.SetShiftTimeValue(shiftTime);
    }
}
