/*
 * Tests NetClient and RpcConnection without NetworkMgr, plus the packet writer and reader and the
 * MsgDesUtils codecs. The constructor routes scheduler posts to MainLooper and subscribes to
 * RpcConnection's static reply, push and loss events; Dispose must remove them, or handlers from
 * finished tests would keep firing. Record keeps only events for connections this test opened, and
 * OffMain appends a marker when a handler runs on another thread, so expected strings without it
 * show delivery on the test thread.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using FootBall.Connect;
using Mars.Core;
using Xunit;

// The socket layer under NetworkMgr, against the GameServer stand-in on 127.0.0.1; frames are run
// by calling MainLooper.OnFrame() as GameRootBehaviour.Update does.
[Collection("Engine")]
public class NetworkTests : IDisposable
{
    GameServer server = new GameServer(0);
    List<string> events = new List<string>();
    List<RpcConnection> conns = new List<RpcConnection>();
    Action<RpcConnection, int, Dbase> onReply;
    Action<RpcConnection, int, ushort, Dbase> onMsg;
    Action<RpcConnection, bool, object> onLost;

    public NetworkTests()
    {
        // Set before any connect, so callbacks wait for MainLooper.OnFrame, as the connect test
        // checks.
        Mars.Core.Network.Scheduler.I = new MainLooper.Schedulerex();
        // Captured on the test thread, the one that calls OnFrame.
        int main = Thread.CurrentThread.ManagedThreadId;
        onReply = (c, cookie, args) => Record(c, "reply " + cookie + " " + args + OffMain(main));
        onMsg = (c, cookie, id, args) => Record(c, "msg " + cookie + " " + id + " " + args + OffMain(main));
        onLost = (c, passive, desc) => Record(c, "lost " + passive + OffMain(main));
        RpcConnection.OnResponseArrived += onReply;
        RpcConnection.OnMsgArrived += onMsg;
        RpcConnection.OnConnectionLost += onLost;
    }

    public void Dispose()
    {
        RpcConnection.OnResponseArrived -= onReply;
        RpcConnection.OnMsgArrived -= onMsg;
        RpcConnection.OnConnectionLost -= onLost;
        server.Dispose();
        Frames(() => false, 50);
    }

    /// <summary>
    /// The events are static, so without this check connections from other code would add entries.
    /// </summary>
    void Record(RpcConnection c, string e)
    {
        if (conns.Contains(c))
            events.Add(e);
    }

    static string OffMain(int main)
    {
        return Thread.CurrentThread.ManagedThreadId == main ? "" : " off the main thread";
    }

    static bool Frames(Func<bool> until, int ms = 5000)
    {
        var sw = Stopwatch.StartNew();
        while (!until() && sw.ElapsedMilliseconds < ms)
        {
            MainLooper.OnFrame();
            Thread.Sleep(5);
        }
        return until();
    }

    NetClient Connect()
    {
        var client = new NetClient("127.0.0.1", server.Port);
        RpcConnection conn = null;
        client.ConnectAsyn((ok, c, err, state) => conn = c, null);
        Assert.True(Frames(() => conn != null && server.Clients == 1));
        // Added to conns so this connection's events are recorded.
        conns.Add(conn);
        return client;
    }

    [Fact]
    public void ConnectCallsBackOnTheMainLoopWithStateOrError()
    {
        var results = new List<string>();
        // The state object, "s1" here and 2 below, comes back unchanged; a null error prints as
        // nothing, giving "True True  s1" with two spaces.
        new NetClient("127.0.0.1", server.Port).ConnectAsyn((ok, c, err, state) => results.Add(ok + " " + (c != null && c.IsConnected) + " " + err + " " + state), "s1");
        var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        probe.Start();
        int refused = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        // For the refused port ok is False, the connection prints empty and only the presence of
        // an error is shown: "False  True 2".
        new NetClient("127.0.0.1", refused).ConnectAsyn((ok, c, err, state) => results.Add(ok + " " + c + " " + (err != null) + " " + state), 2);
        Thread.Sleep(200);
        // Nothing has run after 200 ms without frames, so both callbacks wait for OnFrame.
        Assert.Empty(results);
        Assert.True(Frames(() => results.Count == 2));
        Assert.Contains("True True  s1", results);
        Assert.Contains("False  True 2", results);
    }

    [Fact]
    public void RepliesCarryTheirCookiesAndPushesTheirId()
    {
        var client = Connect();
        // SendMessage takes cookie, message id and body; the server echoes the body under the same
        // cookie.
        client.SendMessage(7, 3, new Dbase { { "a", 1 }, { "b", "x" } });
        client.SendMessage(8, 3, new Dbase { { "a", 2 } });
        Assert.True(Frames(() => events.Count == 2));
        var body = new PacketWriter();
        body.WriteDbase(new Dbase("k", 5));
        // A server push arrives as a msg event with cookie 0 and its own id, 99.
        server.Push(99, body.ToArray());
        Assert.True(Frames(() => events.Count == 3));
        Assert.Equal(new[] { "reply 7 {a: 1, b: \"x\"}", "reply 8 {a: 2}", "msg 0 99 {k: 5}" }, events);
    }

    [Fact]
    public void RegisteredCodecsWriteAndReadTheirMessageIds()
    {
        var client = Connect();
        // With a codec at id 5, the body is written by the serializer and the echoed reply read by
        // the matching deserializer, so x and y come back as 100 and 1000.
        client.Serializers[5] = MsgDesUtils.CMD_START_MOVE_SER;
        client.Deserializers[5] = MsgDesUtils.CMD_START_MOVE_DESER;
        client.SendMessage(4, 5, new Dbase { { "x", 100 }, { "y", 1000 } });
        Assert.True(Frames(() => events.Count == 1));
        Assert.Equal("reply 4 {x: 100, y: 1000}", events[0]);
    }

    [Fact]
    public void LossIsReportedOncePassiveWhenTheServerDrops()
    {
        var client = Connect();
        server.Drop();
        Assert.True(Frames(() => events.Count > 0));
        Frames(() => false, 200);
        Assert.Equal(new[] { "lost True" }, events);
        Assert.False(client.Connection.IsConnected);
        // Sending on the lost connection and closing it again raise no second loss event and no
        // exception.
        client.SendMessage(1, 1, new Dbase());
        client.Connection.Close();
        Frames(() => false, 200);
        Assert.Single(events);
    }

    [Fact]
    public void ClosingFromTheClientIsNotPassive()
    {
        var client = Connect();
        client.Connection.Close();
        Assert.True(Frames(() => events.Count > 0));
        Frames(() => false, 200);
        // A close from the client side is reported as not passive.
        Assert.Equal(new[] { "lost False" }, events);
    }

    [Fact]
    public void MainLooperRunsPostsOnlyOnFrameAndLaterPostsNextFrame()
    {
        var ran = new List<int>();
        var worker = new Thread(() => Mars.Core.Network.Scheduler.I.Post(() =>
        {
            ran.Add(Thread.CurrentThread.ManagedThreadId);
            // This post is made while a frame runs, and runs only in the next frame.
            Mars.Core.Network.Scheduler.I.Post(() => ran.Add(-1));
        }));
        worker.Start();
        worker.Join();
        // Posting from the worker runs nothing until OnFrame, which then runs it on the calling
        // thread.
        Assert.Empty(ran);
        MainLooper.OnFrame();
        Assert.Equal(new[] { Thread.CurrentThread.ManagedThreadId }, ran);
        MainLooper.OnFrame();
        Assert.Equal(-1, ran[1]);
    }

    [Fact]
    public void VarLenNumbersRoundTripAtEachWidthsEdges()
    {
        // The sizes mark the ranges: 0 to 63 in 1 byte, 64 to 16383 in 2, 16384 to 2^30 - 1 in 4
        // and up to 2^62 - 1 in 8, each two bits short of its width.
        ulong[] values = { 0, 63, 64, 100, 1000, 16383, 16384, (1UL << 30) - 1, 1UL << 30, (1UL << 62) - 1 };
        int[] sizes = { 1, 1, 2, 2, 2, 2, 4, 4, 8, 8 };
        for (int i = 0; i < values.Length; i++)
        {
            var w = new PacketWriter();
            w.WriteVarLenUint64(values[i]);
            byte[] bytes = w.ToArray();
            Assert.Equal(sizes[i], bytes.Length);
            Assert.Equal(values[i], new PacketReader(bytes).ReadVarLenUint64());
        }
        var n = new PacketWriter();
        // Signed values round-trip through their own var-length calls, here -5 and 2^40.
        n.WriteVarLenInt32(-5);
        n.WriteVarLenInt64(1L << 40);
        var r = new PacketReader(n.ToArray());
        Assert.Equal(-5, r.ReadVarLenInt32());
        Assert.Equal(1L << 40, r.ReadVarLenInt64());
        // 2^62 fits no width and is rejected.
        Assert.Throws<ArgumentOutOfRangeException>(() => new PacketWriter().WriteVarLenUint64(1UL << 62));
    }

    [Fact]
    public void WriterMirrorsEveryRead()
    {
        var w = new PacketWriter();
        w.WriteBool(true);
        w.WriteInt8(-2);
        w.WriteInt16(-300);
        w.WriteInt32(-70000);
        w.WriteInt64(-5000000000);
        w.WriteUint8(200);
        w.WriteUint16(60000);
        w.WriteUint32(4000000000);
        w.WriteUint64(ulong.MaxValue);
        w.WriteDouble(2.5);
        w.WriteString("héllo");
        // 300 characters need the 2-byte length prefix; the 1-byte form in WriteString rejects 256
        // bytes below.
        w.WriteString2(new string('a', 300));
        w.WriteString4("four");
        w.WriteVarLenString("var");
        w.WriteVarLenBuffer(new byte[] { 1, 2 });
        // WriteBuffer writes the bytes with no length prefix, so the single 9 reads back as a
        // plain byte.
        w.WriteBuffer(new byte[] { 9 });
        // The long value is not written: the record reads back with only n and s.
        w.WriteDbase(new Dbase { { "n", 1 }, { "s", "t" }, { "skipped", 2L } });
        var r = new PacketReader(w.ToArray());
        Assert.True(r.ReadBool());
        Assert.Equal(-2, r.ReadInt8());
        Assert.Equal(-300, r.ReadInt16());
        Assert.Equal(-70000, r.ReadInt32());
        Assert.Equal(-5000000000, r.ReadInt64());
        Assert.Equal(200, r.ReadUint8());
        Assert.Equal(60000, r.ReadUint16());
        Assert.Equal(4000000000, r.ReadUint32());
        Assert.Equal(ulong.MaxValue, r.ReadUint64());
        Assert.Equal(2.5, r.ReadDouble());
        Assert.Equal("héllo", r.ReadString());
        Assert.Equal(300, r.ReadString2().Length);
        Assert.Equal("four", r.ReadString4());
        Assert.Equal("var", r.ReadVarLenString());
        Assert.Equal(new byte[] { 1, 2 }, r.ReadVarLenBuffer());
        Assert.Equal(9, r.ReadUint8());
        Assert.Equal("{n: 1, s: \"t\"}", r.ReadDbase().ToString());
        Assert.Equal(r.Length, r.Seek);
        // ReadDouble takes bytes in the order BitConverter produces on this machine.
        Assert.Equal(-0.1, new PacketReader(BitConverter.GetBytes(-0.1)).ReadDouble());
        Assert.Throws<ArgumentException>(() => new PacketWriter().WriteString(new string('a', 256)));
    }

    [Fact]
    public void EachCommandSerializerIsReadBackByItsDeserializer()
    {
        var path = new List<int> { 5, 100, 20000 };
        // The int path list and the 2^40 time survive CMD_MOVE unchanged.
        var move = MsgDesUtils.CMD_MOVE_DESER(new PacketReader(MsgDesUtils.CMD_MOVE_SER(new PacketWriter(), new Dbase { { "p", path }, { "t", 1L << 40 } })));
        Assert.Equal(path, move["p"]);
        Assert.Equal(1L << 40, move["t"]);
        var start = MsgDesUtils.CMD_START_MOVE_DESER(new PacketReader(MsgDesUtils.CMD_START_MOVE_SER(new PacketWriter(), new Dbase { { "x", 64 }, { "y", 3 } })));
        Assert.Equal("{x: 64, y: 3}", start.ToString());
        var end = MsgDesUtils.CMD_END_MOVE_DESER(new PacketReader(MsgDesUtils.CMD_END_MOVE_SER(new PacketWriter(), new Dbase { { "x", 1 }, { "y", 2 } })));
        Assert.Equal("{x: 1, y: 2}", end.ToString());
        var change = MsgDesUtils.CMD_CHANGE_MOVE_DESER(new PacketReader(MsgDesUtils.CMD_CHANGE_MOVE_SER(new PacketWriter(), new Dbase { { "x", 1 }, { "y", 2 }, { "p", path }, { "t", 7L } })));
        Assert.Equal(path, change["p"]);
        Assert.Equal(7L, change["t"]);
        // END_MOVE also carries a path and time in place of x and y.
        var endPath = MsgDesUtils.CMD_END_MOVE_DESER(new PacketReader(MsgDesUtils.CMD_END_MOVE_SER(new PacketWriter(), new Dbase { { "p", path }, { "t", 9L } })));
        Assert.Equal(path, endPath["p"]);
        // A null writer and body give null rather than an exception.
        Assert.Null(MsgDesUtils.CMD_START_MOVE_SER(null, null));
    }

    [Fact]
    public void AppearAndMoveMessagesAreDecoded()
    {
        // MSG_APPEAR layout: guid, 1-byte type, var-length x and y, a bool, var-length tx and ty,
        // name, 1-byte gender, 2-byte level and title, title name and a followPet bool; decoded
        // keys keep this order, and the first bool is not among them.
        var w = new PacketWriter();
        w.WriteString("g1");
        w.WriteInt8(1);
        w.WriteVarLenInt32(100);
        w.WriteVarLenInt32(1000);
        w.WriteBool(true);
        w.WriteVarLenInt32(70);
        w.WriteVarLenInt32(80);
        w.WriteString("ann");
        w.WriteInt8(1);
        w.WriteInt16(30);
        w.WriteInt16(2);
        w.WriteString("hero");
        w.WriteBool(false);
        Assert.Equal("{guid: \"g1\", type: 1, x: 100, y: 1000, tx: 70, ty: 80, name: \"ann\", gender: 1, level: 30, title: 2, title_name: \"hero\", followPet: False}",
            MsgDesUtils.MSG_APPEAR_DESER(new PacketReader(w.ToArray())).ToString());
        var m = new PacketWriter();
        m.WriteString("g2");
        // MSG_MOVE is a guid and var-length x and y; 16384 and 63 sit at width edges.
        m.WriteVarLenInt32(16384);
        m.WriteVarLenInt32(63);
        Assert.Equal("{guid: \"g2\", x: 16384, y: 63}", MsgDesUtils.MSG_MOVE_DESER(new PacketReader(m.ToArray())).ToString());
        // An empty buffer gives null instead of an exception.
        Assert.Null(MsgDesUtils.MSG_MOVE_DESER(new PacketReader(new byte[0])));
    }
}
