/*
 * Runs the download classes against a real socket. A background thread plays the server through
 * Serve, while the test thread ticks frames with Frames until the request reports IsDone. xUnit
 * builds a new instance for each test, so the listener, the 3 MiB body and the closedByClient flag
 * belong to one test, and Dispose stops the listener. The cases are a chunked body, a slow body
 * under a short timeout, a save through a temporary file, a refused connection, a 404 status and a
 * stalled server.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

// HttpGetBytes and HttpGetFile against a one-request HTTP server on 127.0.0.1, frames ticked
// through the engine stand-in.
[Collection("Engine")]
public class HttpTests : IDisposable
{
    /// <summary>
    /// Port 0 lets the system pick a free port, which Url reads back through LocalEndpoint.
    /// </summary>
    TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
    byte[] body;
    /// <summary>
    /// Written by the server thread and read by the test only after Join, which orders the write
    /// before the read.
    /// </summary>
    bool closedByClient;

    public HttpTests()
    {
        EngineLoop.Reset();
        listener.Start();
        // 3 << 20 = 3,145,728 bytes, and the seeded Random gives the same content on every run.
        body = new byte[3 << 20];
        new System.Random(1).NextBytes(body);
    }

    public void Dispose()
    {
        listener.Stop();
    }

    string Url
    {
        get { return "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/f"; }
    }

    /// <summary>
    /// Binds a free port and releases it at once, so a connection to that port is expected to be
    /// refused.
    /// </summary>
    static string RefusedUrl()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return "http://127.0.0.1:" + port + "/f";
    }

    /// <summary>
    /// Answers one request with the status and Content-Length of the whole body, sending `sent`
    /// bytes of it in `pieces` writes apart in time; when that is short of the body it waits for
    /// the client to close.
    /// </summary>
    Thread Serve(int sent, int pieces, string status = "200 OK")
    {
        var t = new Thread(() =>
        {
            try
            {
                using (TcpClient c = listener.AcceptTcpClient())
                {
                    NetworkStream s = c.GetStream();
                    var head = new StringBuilder();
                    // Reads the request one byte at a time until the blank line that ends the
                    // headers. The request itself is not inspected.
                    while (!head.ToString().EndsWith("\r\n\r\n"))
                        head.Append((char)s.ReadByte());
                    // Content-Length is always the full body length, so a short send leaves the
                    // client waiting for more.
                    byte[] h = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
                    s.Write(h, 0, h.Length);
                    for (int i = 0; i < pieces; i++)
                    {
                        // Piece i runs from sent * i / pieces to sent * (i + 1) / pieces, so
                        // rounding never drops or repeats a byte. With 3,145,728 bytes in 4
                        // pieces, each piece is 786,432 bytes.
                        s.Write(body, sent * i / pieces, sent * (i + 1) / pieces - sent * i / pieces);
                        s.Flush();
                        Thread.Sleep(30);
                    }
                    if (sent < body.Length)
                    {
                        // A read that returns 0 means the client closed its end. The 10 s timeout
                        // bounds the wait if the client never closes.
                        c.ReceiveTimeout = 10000;
                        closedByClient = s.Read(new byte[1], 0, 1) == 0;
                    }
                }
            }
            catch (Exception)
            {
                // The client went away, or the test ended first.
            }
        });
        t.Start();
        return t;
    }

    static void Frames(Func<bool> until)
    {
        var sw = Stopwatch.StartNew();
        // Ticks 0.01 s of engine time per 10 ms of real time and gives up after 10 s, so a hung
        // download fails the asserts instead of hanging the run.
        while (!until() && sw.ElapsedMilliseconds < 10000)
        {
            EngineLoop.Tick(0.01f);
            Thread.Sleep(10);
        }
    }

    [Fact]
    public void BytesArriveWholeFromSeveralChunks()
    {
        Thread server = Serve(body.Length, 4);
        var get = new HttpGetBytes(Url);
        Frames(() => get.IsDone);
        Assert.Null(get.Error);
        Assert.Equal(body, get.Bytes);
        // Progress reaches exactly 1 once all the bytes have arrived.
        Assert.Equal(1f, get.Progress);
        server.Join(5000);
    }

    [Fact]
    public void ADownloadLongerThanTheTimeoutEndsWholeWhileDataFlows()
    {
        // 100 pieces with 30 ms sleeps take about 3 s, longer than the 1 s timeout. The download
        // still succeeds, so the timeout must count from the last data received rather than from
        // the start.
        Thread server = Serve(body.Length, 100);
        var get = new HttpGetBytes(Url, 1);
        Frames(() => get.IsDone);
        Assert.Null(get.Error);
        Assert.Equal(body, get.Bytes);
        server.Join(5000);
    }

    [Fact]
    public void FileLandsWholeAndTheTemporaryFileIsGone()
    {
        string dir = Directory.CreateTempSubdirectory().FullName;
        string save = Path.Combine(dir, "f.bin"), tmp = Path.Combine(dir, "f.tmp");
        Thread server = Serve(body.Length, 8);
        var get = new HttpGetFile(Url, save, tmp);
        Frames(() => get.IsDone);
        Assert.Null(get.Error);
        Assert.Equal(body, File.ReadAllBytes(save));
        // After the download completes, the temporary file no longer exists.
        Assert.False(File.Exists(tmp));
        server.Join(5000);
        Directory.Delete(dir, true);
    }

    [Fact]
    public void RefusedPortSetsError()
    {
        string dir = Directory.CreateTempSubdirectory().FullName;
        var bytes = new HttpGetBytes(RefusedUrl());
        var file = new HttpGetFile(RefusedUrl(), Path.Combine(dir, "f.bin"), Path.Combine(dir, "f.tmp"));
        // The two requests use separate refused ports and are polled in one loop.
        Frames(() => bytes.IsDone && file.IsDone);
        Assert.NotNull(bytes.Error);
        Assert.Null(bytes.Bytes);
        Assert.NotNull(file.Error);
        // Neither a temporary file nor a save file is left behind.
        Assert.Empty(Directory.GetFiles(dir));
        Directory.Delete(dir, true);
    }

    [Fact]
    public void ErrorStatusIsAnErrorAndNothingIsSaved()
    {
        string dir = Directory.CreateTempSubdirectory().FullName;
        Thread server = Serve(body.Length, 1, "404 Not Found");
        var bytes = new HttpGetBytes(Url);
        Frames(() => bytes.IsDone);
        // Joins the first server thread before the next Serve, because both accept on the same
        // listener.
        server.Join(5000);
        server = Serve(body.Length, 1, "404 Not Found");
        var file = new HttpGetFile(Url, Path.Combine(dir, "f.bin"), Path.Combine(dir, "f.tmp"));
        Frames(() => file.IsDone);
        Assert.Contains("404", bytes.Error.Message);
        Assert.Null(bytes.Bytes);
        Assert.Contains("404", file.Error.Message);
        Assert.Empty(Directory.GetFiles(dir));
        server.Join(5000);
        Directory.Delete(dir, true);
    }

    [Fact]
    public void StalledServerTimesOutAndTheDownloadStops()
    {
        // Only 1000 bytes of the body are sent, and then the server waits for the client to close.
        Thread server = Serve(1000, 1);
        var get = new HttpGetBytes(Url, 1);
        // Waits for some data to arrive first, so the timeout applies to a stalled stream rather
        // than to a failed connect.
        Frames(() => get.Progress > 0);
        Assert.False(get.IsDone);
        Frames(() => get.IsDone);
        Assert.True(get.IsDone);
        Assert.IsType<TimeoutException>(get.Error);
        Assert.Null(get.Bytes);
        Assert.True(server.Join(5000));
        // The client closed the connection after timing out, which is what ended the server's
        // wait.
        Assert.True(closedByClient);

        string dir = Directory.CreateTempSubdirectory().FullName;
        server = Serve(1000, 1);
        var file = new HttpGetFile(Url, Path.Combine(dir, "f.bin"), Path.Combine(dir, "f.tmp"), 1);
        Frames(() => file.IsDone);
        Assert.IsType<TimeoutException>(file.Error);
        Assert.Empty(Directory.GetFiles(dir));
        Assert.True(server.Join(5000));
        Directory.Delete(dir, true);
    }
}
