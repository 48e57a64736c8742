/*
 * Checks two GameMain-side services after an EngineLoop reset. BezierCurve moves a transform along
 * two quadratic legs over a peak before calling back, and StartBuyly fills in BuglyAgent's version
 * and AppId depending on Application.platform.
 */
using System.Collections.Generic;
using Mars.Core;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class GameMainTests
{
    [Fact]
    public void BezierMovesOverPeakToEndThenCallsBack()
    {
        EngineLoop.Reset();
        var obj = new GameObject("coin").transform;
        int calls = 0;
        BezierCurve.Create(obj, Vector3.zero, new Vector3(100, 0, 0), new Vector3(50, 80, 0), 0.5f, 0.5f, () => calls++);

        // Half of the first leg: rate 0.5 on the curve (0,0) -> (0,80) -> (50,80).
        EngineLoop.Tick(0.125f);
        EngineLoop.Tick(0.125f);
        // After 0.25 s the first leg (0.5 s long) is at rate 0.5: x = 0.25 * 50 = 12.5 and y = 0.5
        // * 80 + 0.25 * 80 = 60.
        Assert.Equal(12.5f, obj.localPosition.x, 3);
        Assert.Equal(60f, obj.localPosition.y, 3);

        // Half of the second leg: (50,80) -> (100,80) -> (100,0).
        EngineLoop.Tick(0.25f);
        EngineLoop.Tick(0.125f);
        EngineLoop.Tick(0.125f);
        // At 0.75 s the second leg is at rate 0.5: x = 0.25 * 50 + 0.5 * 100 + 0.25 * 100 = 87.5
        // and y = 0.25 * 80 + 0.5 * 80 = 60.
        Assert.Equal(87.5f, obj.localPosition.x, 3);
        Assert.Equal(60f, obj.localPosition.y, 3);
        Assert.Equal(0, calls);

        for (int i = 0; i < 4; i++)
        {
            EngineLoop.Tick(0.125f);
        }
        // Four more ticks reach 1.25 s, past the 1 s total. The end point is set exactly, and the
        // callback runs only once.
        Assert.Equal(new Vector3(100, 0, 0), obj.localPosition);
        Assert.Equal(1, calls);
    }

    [Fact]
    public void StartBuylyConfiguresCrashReporting()
    {
        EngineLoop.Reset();
        // The "bugly" entry in GlobalData becomes the AppId on the iPhone branch.
        GlobalData.Data.Set("bugly", "app-1");
        GameMain.I.StartBuyly("1.2", "1.2");
        Assert.Equal("1.2", BuglyAgent.Version);
        Assert.False(BuglyAgent.DebugMode);
        Assert.True(BuglyAgent.ExceptionHandlerEnabled);
        Assert.Null(BuglyAgent.AppId);

        Application.platform = RuntimePlatform.IPhonePlayer;
        GameMain.I.StartBuyly("1.2", "5");
        // On IPhonePlayer the version joins both arguments with a dot, and the AppId is filled in.
        Assert.Equal("1.2.5", BuglyAgent.Version);
        Assert.Equal("app-1", BuglyAgent.AppId);
    }
}
