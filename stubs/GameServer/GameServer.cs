// Stands in for the game's server: a TCP server on 127.0.0.1 speaking RpcConnection's framing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

/// <summary>
/// Frames are a uint32 little-endian length of the rest, an int32 cookie, a uint16 message id and
/// the body. Each request is answered with its cookie, id and body unless Answer is false.
/// </summary>
public partial class GameServer : IDisposable
{
    public bool Answer = true;
    TcpListener listener;
    List<TcpClient> clients = new List<TcpClient>();

    /// <summary>
    /// Port 0 picks a free port; Port tells which.
    /// </summary>
    public GameServer(int port)
    {
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        new Thread(AcceptLoop) { IsBackground = true, Name = "GameServer" }.Start();
    }

    public int Port
    {
        get { return ((IPEndPoint)listener.LocalEndpoint).Port; }
    }

    public int Clients
    {
        get { lock (clients) return clients.Count; }
    }

    /// <summary>
    /// Sends a message with cookie 0 to every connected client.
    /// </summary>
    public void Push(ushort msgID, byte[] body)
    {
        foreach (TcpClient c in Snapshot())
            Send(c, 0, msgID, body);
    }

    /// <summary>
    /// Closes every client connection; the server goes on listening.
    /// </summary>
    public void Drop()
    {
        foreach (TcpClient c in Snapshot())
            c.Close();
        lock (clients)
            clients.Clear();
    }

    public void Dispose()
    {
        listener.Stop();
        Drop();
    }

    TcpClient[] Snapshot()
    {
        lock (clients)
            return clients.ToArray();
    }

    void AcceptLoop()
    {
        try
        {
            while (true)
            {
                TcpClient c = listener.AcceptTcpClient();
                c.NoDelay = true;
                lock (clients)
                    clients.Add(c);
                new Thread(() => Serve(c)) { IsBackground = true, Name = "GameServer client" }.Start();
            }
        }
        catch (Exception)
        {
            // The listener was stopped.
        }
    }

    void Serve(TcpClient c)
    {
        try
        {
            Stream s = c.GetStream();
            byte[] head = new byte[4];
            while (ReadFull(s, head))
            {
                byte[] frame = new byte[BitConverter.ToUInt32(head, 0)];
                if (frame.Length < 6 || !ReadFull(s, frame))
                    break;
                if (Answer)
                    Send(c, BitConverter.ToInt32(frame, 0), BitConverter.ToUInt16(frame, 4), frame[6..]);
            }
        }
        catch (Exception)
        {
            // The connection was dropped.
        }
        lock (clients)
            clients.Remove(c);
        c.Close();
    }

    static bool ReadFull(Stream s, byte[] buffer)
    {
        for (int got = 0, n; got < buffer.Length; got += n)
        {
            n = s.Read(buffer, got, buffer.Length - got);
            if (n == 0)
                return false;
        }
        return true;
    }

    static void Send(TcpClient c, int cookie, ushort msgID, byte[] body)
    {
        byte[] frame = new byte[10 + body.Length];
        BitConverter.TryWriteBytes(frame.AsSpan(0), 6 + body.Length);
        BitConverter.TryWriteBytes(frame.AsSpan(4), cookie);
        BitConverter.TryWriteBytes(frame.AsSpan(8), msgID);
        body.CopyTo(frame, 10);
        try
        {
            lock (c)
                c.GetStream().Write(frame, 0, frame.Length);
        }
        catch (Exception)
        {
            // The connection was dropped.
        }
    }
}
