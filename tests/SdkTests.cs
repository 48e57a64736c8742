/*
 * Checks the game's wrappers over the purchasing, social, web view, video and analytics APIs by
 * driving each against the engine the tests run on. The store tests build an IapHelper, hook its
 * failure or processing callbacks before InitStore, then make purchases and read back the products
 * and the store's pending list. The social, web view and video tests reset EngineLoop first and
 * step it with Tick, so answers queued for a later frame get delivered. The "Engine" collection
 * keeps these tests from running in parallel with other tests that share the engine's static
 * state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Purchasing;
using UnityEngine.SocialPlatforms;
using UnityEngine.Video;
using Xunit;

[Collection("Engine")]
public class SdkTests
{
    [Fact]
    public void StoreStartsAndAnswersPurchaseUnpaid()
    {
        var iap = new IapHelper();
        var failed = new List<PurchaseFailureReason>();
        // Only the reason is recorded. A purchase with no payment behind it is expected to fail
        // once with PaymentDeclined and leave the product without a receipt.
        iap.OnPurchaseFailedHandler = (p, r) => failed.Add(r);
        iap.InitStore(new[] { "gem_60", "gem_300" });

        Assert.True(iap.IsInitialized);
        var product = iap.GetProduct("gem_300");
        Assert.Equal("gem_300", product.definition.id);
        // An id that was not passed to InitStore gives null rather than throwing.
        Assert.Null(iap.GetProduct("gem_999"));

        iap.Purchase(product);
        Assert.Equal(new[] { PurchaseFailureReason.PaymentDeclined }, failed);
        Assert.False(product.hasReceipt);
    }

    [Fact]
    public void PaidPurchaseStaysPendingUntilFinished()
    {
        var iap = new IapHelper();
        Product bought = null;
        // Returning Pending leaves the purchase open until PurchaseFinish confirms it, which is
        // what the asserts after it check.
        iap.ProcessPurchaseHandler = e => { bought = e.purchasedProduct; return PurchaseProcessingResult.Pending; };
        iap.InitStore(new[] { "gem_60" });

        // Pay feeds a paid transaction for gem_60 into the store. The handler then receives the
        // same Product instance that GetProduct returns.
        UnityPurchasing.Store.Pay("gem_60", "t1", "receipt");
        Assert.Same(iap.GetProduct("gem_60"), bought);
        Assert.Contains(bought, UnityPurchasing.Store.PendingPurchases);

        iap.PurchaseFinish(bought);
        Assert.Empty(UnityPurchasing.Store.PendingPurchases);
    }

    [Fact]
    public void StoreWithoutProductsReportsFailure()
    {
        var iap = new IapHelper();
        var reasons = new List<InitializationFailureReason>();
        iap.OnInitializeFailedHandler = r => reasons.Add(r);
        // An empty id list leaves the helper uninitialised and reports NoProductsAvailable exactly
        // once.
        iap.InitStore(new string[0]);

        Assert.False(iap.IsInitialized);
        Assert.Equal(new[] { InitializationFailureReason.NoProductsAvailable }, reasons);
    }

    [Fact]
    public void AuthenticateAnswersOnceAndDropsRepeatedCall()
    {
        EngineLoop.Reset();
        Social.Active = new Local();
        var answers = new List<string>();
        SocialUtility.Authenticate((ok, msg) => answers.Add("first " + ok));
        // This second call comes while the first is still unanswered. The test expects it to be
        // dropped, so its callback never runs.
        SocialUtility.Authenticate((ok, msg) => answers.Add("second " + ok));
        // Nothing is answered synchronously; answers only arrive as the loop ticks.
        Assert.Empty(answers);

        EngineLoop.Tick(0.1f);
        // After two ticks only the first answer has arrived, and it is a failure because the local
        // user has not been told to sign in.
        EngineLoop.Tick(0.1f);
        Assert.Equal(new[] { "first False" }, answers);
        Assert.False(SocialUtility.Authenticated);
        Assert.Same(Social.Active, SocialUtility.SocialPlatform);

        ((LocalUser)SocialUtility.LocalUser).SignsIn = true;
        // With SignsIn set, a new call made after the first has been answered is accepted. It
        // reports success on the next tick and sets Authenticated.
        SocialUtility.Authenticate((ok, msg) => answers.Add("third " + ok));
        EngineLoop.Tick(0.1f);
        Assert.Equal("third True", answers[1]);
        Assert.True(SocialUtility.Authenticated);
    }

    [Fact]
    public void AuthenticateRetriedFromTheFailureCallbackIsAnsweredOnALaterFrame()
    {
        EngineLoop.Reset();
        Social.Active = new Local();
        var answers = new List<string>();
        SocialUtility.Authenticate((ok, msg) =>
        {
            answers.Add("first " + ok);
            // A call made from inside the failure callback is not dropped. It is answered one tick
            // later, which adds the "retry" entry.
            SocialUtility.Authenticate((retried, m) => answers.Add("retry " + retried));
        });
        EngineLoop.Tick(0.1f);
        Assert.Equal(new[] { "first False" }, answers);
        EngineLoop.Tick(0.1f);
        Assert.Equal(new[] { "first False", "retry False" }, answers);
        // Once the retry has been answered, a further call is accepted again. It fails as well,
        // because SignsIn is never set in this test.
        SocialUtility.Authenticate((ok, msg) => answers.Add("later " + ok));
        EngineLoop.Tick(0.1f);
        Assert.Equal("later False", answers[2]);
    }

    [Fact]
    public void SocialIsAvailableOnlyOnDevices()
    {
        EngineLoop.Reset();
        // After Reset the platform is neither Android nor iPhone, so Available is false; those two
        // device platforms each turn it on.
        Assert.False(SocialUtility.Available);
        Application.platform = RuntimePlatform.Android;
        Assert.True(SocialUtility.Available);
        Application.platform = RuntimePlatform.IPhonePlayer;
        Assert.True(SocialUtility.Available);
    }

    [Fact]
    public void WebViewExtensionsFillDefaults()
    {
        EngineLoop.Reset();
        var web = new GameObject("web").AddComponent<UniWebView>();
        // The ...2 extension methods fill in the arguments the caller leaves out. The asserts read
        // back those defaults: no skip-encoding, a toolbar on top that is neither animated nor
        // inset-adjusting, and a show with no fade, no edge and a duration of 0.4 s.
        web.Load2("http://127.0.0.1/notice");
        web.SetBackButtonEnabled2(false);
        web.SetShowSpinnerWhileLoading2(false);
        web.SetShowToolbar2(true);
        web.Show2();

        Assert.Equal("http://127.0.0.1/notice", web.Url);
        Assert.False(web.SkipEncoding);
        Assert.False(web.BackButtonEnabled);
        Assert.False(web.ShowSpinnerWhileLoading);
        Assert.True(web.ToolbarShown && web.ToolbarOnTop);
        Assert.False(web.ToolbarAnimated || web.ToolbarAdjustInset);
        Assert.True(web.Shown);
        Assert.False(web.ShowFade);
        Assert.Equal(UniWebViewTransitionEdge.None, web.ShowEdge);
        Assert.Equal(0.4f, web.ShowDuration);
    }

    [Fact]
    public void FullScreenMovieReachesDevice()
    {
        // The modes are passed as ints, and Handheld must see the same enum values once the binder
        // casts them back.
        VideoPlayerBinder.PlayFullScreenMovie("intro.mp4", new Color(0, 0, 0, 1), (int)FullScreenMovieControlMode.CancelOnInput, (int)FullScreenMovieScalingMode.AspectFill);

        Assert.Equal("intro.mp4", Handheld.MoviePath);
        Assert.Equal(FullScreenMovieControlMode.CancelOnInput, Handheld.MovieControlMode);
        Assert.Equal(FullScreenMovieScalingMode.AspectFill, Handheld.MovieScalingMode);
    }

    [Fact]
    public void VideoBinderAttachesAndDetachesEightEvents()
    {
        EngineLoop.Reset();
        var video = new GameObject("video").AddComponent<VideoPlayer>();
        var fired = new List<string>();
        // Five of the handlers share the plain EventHandler shape. The error, frame-ready and
        // clock-resync handlers each have their own delegate type, which makes eight in all.
        VideoPlayer.EventHandler prepare = s => fired.Add("prepareCompleted"), loop = s => fired.Add("loopPointReached"),
            start = s => fired.Add("started"), drop = s => fired.Add("frameDropped"), seek = s => fired.Add("seekCompleted");
        VideoPlayer.ErrorEventHandler error = (s, m) => fired.Add("error " + m);
        VideoPlayer.FrameReadyEventHandler frame = (s, f) => fired.Add("frame " + f);
        VideoPlayer.TimeEventHandler clock = (s, t) => fired.Add("clock " + t);
        var plain = new[] { "prepareCompleted", "loopPointReached", "started", "frameDropped", "seekCompleted" };
        // Raises every event once in a fixed order, so the fired list can be compared exactly.
        void RaiseAll()
        {
            foreach (var name in plain)
            {
                video.RaiseEvent(name);
            }
            video.RaiseErrorReceived("bad");
            video.RaiseFrameReady(7);
            video.RaiseClockResyncOccurred(1.5);
        }

        video.AddVideoPlayerEventOfPrepareCompleted(prepare);
        video.AddVideoPlayerEventOfLoopPointReached(loop);
        video.AddVideoPlayerEventOfStarted(start);
        video.AddVideoPlayerEventOfFrameDropped(drop);
        video.AddVideoPlayerEventOfSeekCompleted(seek);
        video.AddVideoPlayerEventOfErrorReceived(error);
        video.AddVideoPlayerEventOfFrameReady(frame);
        video.AddVideoPlayerEventOfClockResyncOccurred(clock);
        RaiseAll();
        // Each handler must fire once, in the order raised, and receive the error message, frame
        // index and resync time.
        Assert.Equal(new List<string>(plain) { "error bad", "frame 7", "clock 1.5" }, fired);

        fired.Clear();
        // Removing the same delegate instances must detach all eight, so raising the events again
        // adds nothing.
        video.RemoveVideoPlayerEventOfPrepareCompleted(prepare);
        video.RemoveVideoPlayerEventOfLoopPointReached(loop);
        video.RemoveVideoPlayerEventOfStarted(start);
        video.RemoveVideoPlayerEventOfFrameDropped(drop);
        video.RemoveVideoPlayerEventOfSeekCompleted(seek);
        video.RemoveVideoPlayerEventOfErrorReceived(error);
        video.RemoveVideoPlayerEventOfFrameReady(frame);
        video.RemoveVideoPlayerEventOfClockResyncOccurred(clock);
        RaiseAll();
        Assert.Empty(fired);
    }

    [Fact]
    public void DisableAnalyticsTurnsReportingOff()
    {
        // A single call must clear every Analytics flag below and PerformanceReporting as well.
        RuntimeInitializeUtils.DisableAnalytics();

        Assert.False(Analytics.enabled);
        Assert.False(Analytics.deviceStatsEnabled);
        Assert.False(Analytics.initializeOnStartup);
        Assert.False(Analytics.limitUserTracking);
        Assert.False(PerformanceReporting.enabled);
    }
}
