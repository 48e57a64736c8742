/*
 * Drives the NetworkMgr singleton through connect, request and reply, timeout, server push and
 * server drop, pumping engine frames with Frames until a condition holds or time runs out. The
 * constructor builds a canvas and a GameRootBehaviour and ticks once. Dispose clears the
 * singleton's two callbacks and disposes it and the server, since every test gets the same
 * instance.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using FootBall.Connect;
using Mars.Core;
using NetLib;
using UnityEngine;
using Xunit;

// NetworkMgr as GameRoot starts it, against the GameServer stand-in on 127.0.0.1; frames through
// the engine stand-in, so GameRootBehaviour.Update runs MainLooper.OnFrame and NetworkMgr.OnUpdate.
[Collection("Engine")]
public class NetworkMgrTests : IDisposable
{
    /// <summary>
    /// Port 0 lets the OS pick a free port, read back through server.Port.
    /// </summary>
    GameServer server = new GameServer(0);
    NetworkMgr mgr = NetworkMgr.I;
    RpcConnection conn;

    public NetworkMgrTests()
    {
        EngineLoop.Reset();
        new GameObject("UILowestCanvas").AddComponent<Canvas>();
        new GameObject("GameRootBehaviour").AddComponent<GameRootBehaviour>();
        EngineLoop.Tick(0.02f);
    }

    public void Dispose()
    {
        mgr.OnConnectionLost = null;
        mgr.OnMsgArrival = null;
        mgr.Dispose();
        server.Dispose();
        Frames(() => false, 50);
    }

    /// <summary>
    /// Each pass ticks 0.02 s of engine time and sleeps 5 ms; the final until() is returned so a
    /// timeout shows up as false.
    /// </summary>
    static bool Frames(Func<bool> until, int ms = 5000)
    {
        var sw = Stopwatch.StartNew();
        while (!until() && sw.ElapsedMilliseconds < ms)
        {
            EngineLoop.Tick(0.02f);
            Thread.Sleep(5);
        }
        return until();
    }

    NetClient Connect()
    {
        NetClient client = mgr.Connnect(new NetClient("127.0.0.1", server.Port), (ok, c, err) => conn = c);
        // Connected means the callback has handed over the connection and the server counts one
        // client.
        Assert.True(Frames(() => conn != null && server.Clients == 1));
        return client;
    }

    [Fact]
    public void ConnectSucceedsOrReportsARefusedPort()
    {
        Connect();
        // A listener opened on port 0 and stopped at once leaves a port nothing listens on.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int refused = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        string error = null;
        RpcConnection none = null;
        mgr.Connnect(new NetClient("127.0.0.1", refused), (ok, c, err) => { error = err; none = c; });
        Assert.True(Frames(() => error != null));
        Assert.Null(none);
    }

    [Fact]
    public void EachRequestGetsTheReplyForItsCookie()
    {
        NetClient client = Connect();
        var replies = new List<string>();
        mgr.SendAsyn(client, 3, new Dbase("n", 1), r => replies.Add("first " + r));
        mgr.SendAsyn(client, 4, new Dbase("n", 2), r => replies.Add("second " + r));
        Assert.True(Frames(() => replies.Count == 2));
        // The server answers with the request's own body, and each reply reaches the callback of
        // its own request, in send order.
        Assert.Equal(new[] { "first {n: 1}", "second {n: 2}" }, replies);
    }

    [Fact]
    public void UnansweredRequestTimesOut()
    {
        NetClient client = Connect();
        server.Answer = false;
        Dbase reply = null;
        // With Answer off nothing comes back, so within 3000 ms the callback gets a record whose
        // errType is TIMEOUT and whose errDesc is the localized text for that key.
        mgr.SendAsyn(client, 3, new Dbase("n", 1), r => reply = r, 0);
        Assert.True(Frames(() => reply != null, 3000));
        Assert.Equal(ErrType.TIMEOUT, reply["errType"]);
        Assert.Equal(Localize.GetString("请求超时"), reply["errDesc"]);
    }

    [Fact]
    public void ServerPushReachesOnMsgArrival()
    {
        Connect();
        string got = null;
        mgr.OnMsgArrival = (c, id, args) => got = id + " " + args;
        var body = new PacketWriter();
        body.WriteDbase(new Dbase("k", "v"));
        server.Push(42, body.ToArray());
        Assert.True(Frames(() => got != null));
        Assert.Equal("42 {k: \"v\"}", got);
    }

    [Fact]
    public void ServerDropIsReportedOnceAndPassive()
    {
        Connect();
        var lost = new List<bool>();
        // Only this test's connection is recorded; the extra 200 ms of frames shows the loss is
        // reported once, with passive true.
        mgr.OnConnectionLost = (c, passive, desc) => { if (c == conn) lost.Add(passive); };
        server.Drop();
        Assert.True(Frames(() => lost.Count > 0));
        Frames(() => false, 200);
        Assert.Equal(new[] { true }, lost);
    }
}
